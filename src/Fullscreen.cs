/*
 * Stretches this object's GUITexture, if it has one, over the full screen once at start.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour
{
  void Start()
  {
    if (GetComponent<GUITexture>() != null)
    {
      GetComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
    }
  }

  void Update()
  {
  }
}
