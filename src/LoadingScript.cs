/*
 * Counts app launches in PlayerPrefs and sends the count to analytics on wake. It then loads scene
 * 1 once, on the first LateUpdate.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour
{
  bool calledLoad = false;

  void Awake()
  {
    int numLoads = PlayerPrefs.GetInt("numLoads", 0);
    numLoads ++;
    PlayerPrefs.SetInt("numLoads", numLoads);

    GoogleAnalytics.recordEvent("Times Loaded: " + numLoads);
  }

  void LateUpdate()
  {

    if (!calledLoad)
    {
      calledLoad = true;
      Debug.Log("here goes...");
      Application.LoadLevel(1);
    }
  }
}
