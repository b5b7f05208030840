/*
 * Runs once per scene load. If no level has been chosen, it destroys itself at start. Otherwise,
 * on its first LateUpdate, it reports the load and sets the level's time limit.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour
{
  bool didSet = false;
  void Start()
  {
    if (!Menu_LevelSelect.has_selected_one_level)
    {
      Destroy(gameObject); // incase people load the scene and it's been cached.
    }
  }

  void LateUpdate()
  {
    // Runs on the first LateUpdate only, after every object's Start has run.
    if (!didSet)
    {
      didSet = true;
      Menu_LevelSelect.RegisterLevelDidLoad();

      // Level IDs 1..Length map to indices 0..Length-1. Any other ID keeps the current
      // timeAllowed.
      if( (Menu_LevelSelect.currentLevelID > 0) &&
          (Menu_LevelSelect.currentLevelID <= Motorcycle_Controller.timeArray.Length) )
      {
        Motorcycle_Controller.timeAllowed = Motorcycle_Controller.timeArray[
                                              Menu_LevelSelect.currentLevelID - 1];
      }
      Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;
    }
  }
}
