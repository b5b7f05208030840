/*
 * Registers each fire with the radar and with a shared static list. clearList destroys every
 * listed fire that still exists and then starts a new, empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fire : MonoBehaviour
{
  public static List<Fire> fireList = new List<Fire>();

  void Start()
  {
    MeshRadar.registerTarget(this.gameObject);

    fireList.Add(this);
  }

  void Update()
  {
  }

  public static void clearList()
  {
    for (int i = fireList.Count - 1; i >= 0; i--)
    {
      if (fireList[i] != null)
      {
        Destroy(fireList[i].gameObject);
      }
    }

    fireList = new List<Fire>();
  }
}
