/*
 * Drives a numbered sequence of rings that the player must pass in order, using static counters
 * shared by every ring. currentId names the ring now expected. Each non-beacon ring compares it
 * with its own id every FixedUpdate and, on a change, restyles itself and updates its radar entry.
 * planeContact advances currentId when the expected ring is hit, or ends the level at the last
 * ring, or at a landing ring passed slowly. Beacon rings are only markers: they register on the
 * radar and are never activated or counted.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour
{
  public GameObject innerRing;
  public GameObject outerRing;

  /// <summary>
  /// Raised by each non-beacon ring's Start to the largest id seen. reset returns it to 0.
  /// </summary>
  public static int highestId;
  /// <summary>
  /// Shared by all rings; only the ring whose id equals this value is active.
  /// </summary>
  public static int currentId = 0;
  /// <summary>
  /// Must be called before a level's rings start, or the sequence continues from the previous
  /// level.
  /// </summary>
  public static void reset() { currentId = 0; did_get_all_loops = false; highestId = 0; }
  public int id;

  public bool isLast;
  
  public bool isLanding;

  public bool isBeacon;
  
  public bool hideUntilFirstRing;
  /// <summary>
  /// Starts true, so it only matters when hideUntilFirstRing sets it to false in Start. It becomes
  /// true again once the ring has been revealed.
  /// </summary>
  bool hideUntilFirstRingState = true;

  [HideInInspector]
  public bool isCurrent;

  public static bool did_get_all_loops;
  
  void Start()
  {
    // Hidden rings get no renderer or collider, so they cannot be hit until currentId passes 0.
    if (hideUntilFirstRing)
    {
        if (!isBeacon)
        {
            if (GetComponent<MeshRenderer>())  GetComponent<MeshRenderer>().enabled = false;
            if (GetComponent<BoxCollider>())  GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            innerRing.SetActive(false);
        }
        
        hideUntilFirstRingState = false;
    }
    
    
    
    if (isBeacon)
    {
      MeshRadar.registerTarget(this.gameObject);
    }
    else
    {
      MeshRadar.registerTarget(this.gameObject);

      // Only ring 0 begins lit; every other ring starts dimmed until currentId reaches it.
      if (id == 0)
      {
        activateMe();
      }
      else
      {
        deactivateMe();
      }

      if (id > highestId)
      {
        highestId = id;
      }
    }
  }
  
  public bool checkCurrent()
  {
    return (currentId == id);
  }
  
  float totalTime;
  float scaleVal = 1;
  bool lastCurrent;
  void FixedUpdate()
  {
    if (!isBeacon)
    {
      isCurrent = checkCurrent();
      // Compares with last frame's state, so the activation and radar changes happen once per
      // change, not every frame.
      if (isCurrent && !lastCurrent)
      {
        activateMe();
        MeshRadar.removeTarget(this.gameObject);
        MeshRadar.registerTarget(this.gameObject, true);
      }
      else if (lastCurrent && !isCurrent)
      {
        deactivateMe();
        MeshRadar.removeTarget(this.gameObject);
      }
      if (isCurrent && (outerRing != null))
      {
        totalTime += Time.fixedDeltaTime;
        // The outer ring pulses in scale between 1 and 1.2, repeating about every 1.57 s, and
        // spins at 30 degrees per second.
        scaleVal = 1 + Mathf.Abs(Mathf.Sin(totalTime * 2) * 0.2f);
        outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
        outerRing.transform.localEulerAngles = new Vector3(0,0, totalTime * 30);
      }
    }
    lastCurrent = isCurrent;
    
    // This reveal runs only once, on the first FixedUpdate after currentId leaves 0.
    if (hideUntilFirstRing && currentId > 0 && !hideUntilFirstRingState)
    {
        if (!isBeacon)
        {
            if (GetComponent<MeshRenderer>())  GetComponent<MeshRenderer>().enabled = true;
            if (GetComponent<BoxCollider>())  GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            innerRing.SetActive(true);
        }
        hideUntilFirstRingState = true;
    }
  }
  
  void activateMe()
  {
    if (outerRing)
    {
      outerRing.SetActive(true);
      if (outerRing.renderer && outerRing.renderer.material && LoopManager.self)
        outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
    }
    if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self)
    {
      innerRing.renderer.material = LoopManager.self.mat_loop_enabled;
      
      foreach (Transform child in innerRing.transform)
      {
        if (child.renderer && LoopManager.self)
          child.renderer.material = LoopManager.self.mat_loop_enabled;
      }
    }
  }
  
  void deactivateMe()
  {
    if (outerRing)
    {
      outerRing.SetActive(false);
      outerRing.renderer.material = LoopManager.self.mat_loop_disabled;
    }
    if (innerRing)
    {
      if (!isBeacon)
      {
        if (innerRing && innerRing.renderer && innerRing.renderer.material && (LoopManager.self != null))
        {
          innerRing.renderer.material = LoopManager.self.mat_loop_disabled;
          
          foreach (Transform child in innerRing.transform)
          {
            if (child.renderer && LoopManager.self)
              child.renderer.material = LoopManager.self.mat_loop_disabled;
          }
        }
      }
      else
      {
        // For beacons, each call multiplies the inner ring's scale by 0.2, so two calls leave 0.04
        // of the original size.
        innerRing.transform.localScale *= 0.2f;
      }

      // Emission is stopped after the material change, so passed rings stop giving off particles.
      if (innerRing.particleSystem)
        innerRing.particleSystem.enableEmission = false;
      if (innerRing.particleSystem)
        innerRing.particleSystem.Stop();
        if (innerRing.particleEmitter)
        innerRing.particleEmitter.enabled = false;
    }
  }

  bool shownReverseHint = false;
  void Update()
  {
    isCurrent = checkCurrent();
  }

  /// <summary>
  /// Called on contact with the player. Beacons ignore it.
  /// </summary>
  public void planeContact()
  {
    if (isBeacon) return;

    if (isLanding)
    {
      // Getting the last loop!
      bool slow_enough = false;

      float speed = Motorcycle_Controller.forwardSpeed;

      // Has to go through if it comes from either direction
      // So only send level compelte if it's going through at a slow speed

      if (Mathf.Abs(speed) < 0.1)
      {
        slow_enough = true;
      }
      else
      {
        slow_enough = false;
      }

      if (slow_enough)
      {
        // True only if this landing ring is the current one, meaning every earlier ring was passed
        // in order.
        did_get_all_loops = checkCurrent();

        Menu_LevelSelect.LevelComplete();
      }

      // Shown once per ring instance, on level 1 only, whether or not the level was completed.
      if (!shownReverseHint && (Menu_LevelSelect.currentLevelID == 1))
      {
        shownReverseHint = true;
        BatteryIndicator.flashArrowSwitch();
        Persistent.Toast("Use reverse if you overshoot.");
      }
    }
    else
    {
      // Hitting a ring that is not the current one does nothing, which stops players skipping
      // ahead.
      if (isCurrent && (Motorcycle_Controller.self != null))
      {
        SoundHandler.playClip(SoundHandler.self.clip_pop, true);

        deactivateMe();

        // On level 1, passing ring 4 shows this speed hint.
        if (id == 4 && (Menu_LevelSelect.currentLevelID == 1))
        {
          Persistent.Toast("Start reducing speed");
        }

        if (isLast)
        {
          Menu_LevelSelect.LevelComplete();
        }
        else
        {
          // This prevents a loop beyond the original ref zone being hit
          // and thus restarting the sequence
          currentId++;
        }
      }
    }
  }
  
}
