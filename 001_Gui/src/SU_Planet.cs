using System.Collections.Generic; //For List Data Structure
using UnityEngine;

/*
 * Component to attach to the root GameObject that has the planet mesh child in it.
 * 
 * Add to the public planetRotation Vector3 the rotation of the planet in each axis.
 * Example: Y rotation is applied ~1deg/Second for each second passed (Time.deltaTime), to make it rotate on it's Y axis slowly.
 * */
public class SU_Planet : MonoBehaviour
{
    public Vector3 planetRotation;

    private Transform _cacheTransform;

	// Use this for initialization
	void Start ()
	{
	    _cacheTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

	    if (_cacheTransform != null)
	    {
	        // Scaling by deltaTime makes planetRotation degrees per second per axis, e.g. (0,1,0)
	        // turns 1 degree a second about local Y independent of frame rate.
	        _cacheTransform.Rotate(planetRotation * Time.deltaTime);
	    }
	}
}
