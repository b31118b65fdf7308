/*
 * An abstract MonoBehaviour that requires subclasses to supply a Model GameObject.
 */
using UnityEngine;

public abstract class RootScriptBase : MonoBehaviour
{
	public abstract GameObject Model
	{
		get;
	}
}
