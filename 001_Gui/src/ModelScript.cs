using UnityEngine;

/// <summary>
/// Base class for scripts attached to the 3d models
/// </summary>
public class ModelScript : MonoBehaviour
{
    // model script can be fetched only once SpaceObject is injected
    private SpaceObject _spaceObject;
    public SpaceObject SpaceObject
    {
        get { return _spaceObject; }
        // Every assignment, even of the same object, fires OnSpaceObjectInjected again.
        set
        {
            _spaceObject = value;
            OnSpaceObjectInjected();
        }
    }

    /// <summary>
    /// (invoked after injecting the object)
    /// You can start your work here to avoid using Invokes, Coroutines, Update etc.
    /// </summary>
    protected virtual void OnSpaceObjectInjected()
    {}

    /// <summary>
    /// Called once on model assigment. You can't use Coroutines etc. here
    /// </summary>
    protected virtual void Awake()
    {}

    /// <summary>
    /// If you use Awake to add listeners to callbacks/delegates etc. then you should remove them here
    /// to avoid exceptions
    /// </summary>
    protected virtual void OnDestroy()
    {}

    /// <summary>
    /// Used to notify about model changes
    /// </summary>
    protected virtual void ModelSetOrSwitched()
    {}
}
