/*
 * Moves its object each frame by velocity, in world units per second.
 */
using UnityEngine;

public class FloatingSpaceObject: MonoBehaviour 
  {
  public Vector3 velocity;


  void Update()
    {
    this.transform.Translate(velocity*Time.deltaTime, Space.World);
    }
  }
