/*
 * Gets the editor object linked to a GameObject as T; the result is null if the object, its
 * EditorRootScript or a matching type is absent.
 */
using UnityEngine;

namespace BsgoEditor
{
    public class EditorHelper
    {
		public static T GetObject<T>(GameObject gameObject) where T : class
		{
			T result;

			if (gameObject == null)
			{
				result = null;
			}
			else
			{
				EditorRootScript root = gameObject.GetComponent<EditorRootScript>();
				result = root == null ? null : root.EditorObject as T;
			}

			return result;
		}
    }
}
