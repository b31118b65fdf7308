/*
 * Base data for a named placed object, at the origin with identity rotation by default.
 */
using UnityEngine;
using Loaders;

namespace Loaders
{
	public class DescriptionBase
	{
        public string name = string.Empty;
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
    }
}
