/*
 * Component that links a scene object back to its editor data object.
 */
using UnityEngine;

public class EditorRootScript : MonoBehaviour
{
	public object EditorObject;
}
