/*
 * Static helpers for a Unity game. They cover flat angle and vector maths on the XZ plane,
 * collision impulse estimates, scene hierarchy searches for components and named children,
 * in-place list cleanup, and jittered 2D sample generation. They also snap a CharacterController
 * to the ground, parse "$tab/section/row" spreadsheet references and format short durations.
 * Nearly all methods are independent and keep no state; the exceptions are the cached version
 * check and EvenDistribution, which owns a sample buffer that MultiJitter refills each time its
 * values run out. Hierarchy searches walk transforms depth-first, either with an explicit stack or
 * by recursion, and stop at the first match when a single result is wanted.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Text.RegularExpressions;

public class HelperUtil
{
    /// <summary>
    /// Compared against squared magnitudes, so vectors shorter than 0.1 units count as zero.
    /// </summary>
    private const float EPSILON = 0.01f;

    /// <summary>
    /// Separators accepted between the tab, section and row parts of a spreadsheet reference;
    /// ExtractExcelNames splits on any of them.
    /// </summary>
    public static readonly char[] s_ExcelSplitters = new char[] { '$', '/', '\\' };

    /// <summary>
    /// Matches runs of whitespace; ExtractExcelNames deletes them before splitting.
    /// </summary>
    public static readonly Regex StripSpaces = new Regex(@"\s+");

    static private bool ms_isRunningUnity34 = false;

    static private bool ms_hasCheckedRunningUnity34 = false;

    /// <summary>
    /// Reads Application.unityVersion only on the first call; later calls return the answer cached
    /// in the two static flags.
    /// </summary>
    public static bool IsRunningUnity34()
    {
        if (!ms_hasCheckedRunningUnity34)
        {
            ms_isRunningUnity34 = Application.unityVersion.StartsWith("3.4");
            ms_hasCheckedRunningUnity34 = true;
        }

        return ms_isRunningUnity34;
    }

    /// <summary>
    /// Returns the unsigned angle from Vector3.Angle (0 to 180 degrees) with a sign taken from the
    /// Y of the cross product, so only rotation around the vertical axis decides the sign. Example:
    /// from (0,0,1) to (1,0,0) the cross product is (0,1,0), so 90 becomes -90. Near-zero vectors
    /// give 0.
    /// </summary>
    public static float GetAngleBetweenVectors(Vector3 fromVector,Vector3 toVector)
    {
        if (fromVector.sqrMagnitude < EPSILON || toVector.sqrMagnitude < EPSILON)
            return 0;

        float angle = Vector3.Angle(fromVector,toVector);

        if (Vector3.Cross(fromVector,toVector).y > 0f)
            angle *= -1f;

        return angle;
    }

    /// <summary>
    /// Heading of a vector in degrees on the XZ plane, measured from +Z toward +X via Atan2(x, z):
    /// (0,0,1) gives 0, (1,0,0) gives 90, (-1,0,0) gives -90. Y matters only in the length check.
    /// </summary>
    public static float GetAngleAlongVector(Vector3 vec)
    {
        if (vec.sqrMagnitude < 0.01)
        {
            return 0.0f;
        }

        float r = Mathf.Rad2Deg * Mathf.Atan2(vec.x, vec.z);

        return r;
    }

    /// <summary>
    /// Per-axis comparison with an inclusive tolerance rather than a distance check, so the
    /// accepted region is a cube of half-size e around v2.
    /// </summary>
    public static bool AlmostEquals(Vector3 v1, Vector3 v2, float e)
    {
        if (Mathf.Abs(v1.x - v2.x) <= e &&
            Mathf.Abs(v1.y - v2.y) <= e &&
            Mathf.Abs(v1.z - v2.z) <= e)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same heading convention as GetAngleAlongVector, applied to the direction from eye to center,
    /// but without the near-zero guard.
    /// </summary>
    public static float GetLookAtAngle(Vector3 eye, Vector3 center)
    {
        return Mathf.Atan2(center.x - eye.x, center.z - eye.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Subtracts the component of v along up, leaving the part of v in the plane perpendicular to
    /// up.
    /// </summary>
    public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 up)
    {
        return (v - Vector3.Project(v,up));
    }

    /// <summary>
    /// Estimates a push for the receiver from both colliders' momenta. A Rigidbody contributes
    /// velocity times mass; a CharacterController contributes raw velocity, and when both are
    /// present the CharacterController value replaces the Rigidbody one. The result is (other minus
    /// receiver) scaled by defaultForce. When neither collider has either component, it falls back
    /// to the unit direction from other to receiver, scaled by defaultForce.
    /// </summary>
    public static Vector3 GetForceFromCollision(Collider receiver,Collider other, float defaultForce)
    {
        // Stays true only if no Rigidbody or CharacterController is found on either collider.
        bool  somethingisWrong = true;

        Vector3 receiverImpulse = new Vector3(0,0,0);

        Rigidbody rigid_body = receiver.GetComponent<Rigidbody>();
        CharacterController char_body = receiver.GetComponent<CharacterController>();
        
        if(rigid_body)
        {
            receiverImpulse = rigid_body.velocity * rigid_body.mass;
            somethingisWrong = false;
        }
        
        if(char_body)
        {
            receiverImpulse = char_body.velocity;
            somethingisWrong = false;
        }
        

        Vector3 otherImpulse = new Vector3(0,0,0);

        rigid_body = other.GetComponent<Rigidbody>();
        char_body = other.GetComponent<CharacterController>();

        if(rigid_body)
        {
            otherImpulse = rigid_body.velocity * rigid_body.mass;
            somethingisWrong = false;
        }
        
        if(char_body)
        {
            otherImpulse = char_body.velocity;
            somethingisWrong = false;
        }

        Vector3 impulse;

        if(somethingisWrong == true)
        {
            impulse = (receiver.transform.position - other.transform.position).normalized * defaultForce;
        }
        else 
        {
            impulse = (otherImpulse - receiverImpulse) * defaultForce;
        }      

        return impulse;
    }

    /// <summary>
    /// Each component is uniform in [-1, 1], so the vector lies inside a cube, not on a unit
    /// sphere.
    /// </summary>
    public static Vector3 GetRandomVector()
    {
        return new Vector3(UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1);
    }

    /// <summary>
    /// Without a parent, the new object gets identity placement in world space; with one, it is
    /// parented and reset to local identity.
    /// </summary>
    public static GameObject NewGameObjectAtOrigin(string objName, Transform parentTransform)
    {
        GameObject ret = new GameObject(objName);

        if (parentTransform == null)
        {
            ret.transform.position = Vector3.zero;
            ret.transform.rotation = Quaternion.identity;
            ret.transform.localScale = Vector3.one;
        }
        else
        {
            AttachGameObjectToTransform(ret, parentTransform);
        }

        return ret;
    }

    /// <summary>
    /// Parents first, then resets the local transform, so the object sits exactly at the parent's
    /// pivot with the parent's orientation and scale.
    /// </summary>
    public static void AttachGameObjectToTransform(GameObject obj, Transform parentTransform)
    {
        obj.transform.parent = parentTransform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Tests every component on the object with "is", so T may be an interface or base class rather
    /// than a component type. Returns the first match in GetComponents order, or null.
    /// </summary>
    public static T GetInterface<T>(GameObject obj) where T : class
    {
        if (obj != null)
        {
            Component[] comps = obj.GetComponents<Component>();
            for (int i = 0; i < comps.Length; ++i)
            {
                if (comps[i] is T)
                {
                    return comps[i] as T;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Depth-first search that starts with obj itself. Children are pushed in index order, so the
    /// last child is searched first. Returns the first hit or null.
    /// </summary>
    public static T GetInterfaceInChildren<T>(GameObject obj) where T : class
    {
        if (obj != null)
        {
            Stack<GameObject> searchStack = new System.Collections.Generic.Stack<GameObject>();
            searchStack.Push(obj);

            while (searchStack.Count > 0)
            {
                GameObject curGameObj = searchStack.Pop();

                T ret = GetInterface<T>(curGameObj);

                if (ret != null)
                {
                    return ret;
                }

                Transform curTransform = curGameObj.transform;

                for (int i = 0; i < curTransform.childCount; ++i)
                {
                    searchStack.Push(curTransform.GetChild(i).gameObject);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same stack walk as GetInterfaceInChildren, but it collects every match in the whole subtree
    /// instead of stopping at the first.
    /// </summary>
    public static T[] GetInterfacesInChildren<T>(GameObject obj) where T : class
    {
        List<T> ret = new System.Collections.Generic.List<T>();

        if (obj != null)
        {
            Stack<GameObject> searchStack = new System.Collections.Generic.Stack<GameObject>();
            searchStack.Push(obj);

            while (searchStack.Count > 0)
            {
                GameObject curGameObj = searchStack.Pop();

                T[] returnInterfaces = GetInterfaces<T>(curGameObj);

                if (returnInterfaces != null)
                {
                    ret.AddRange(returnInterfaces);
                }

                Transform curTransform = curGameObj.transform;

                for (int i = 0; i < curTransform.childCount; ++i)
                {
                    searchStack.Push(curTransform.GetChild(i).gameObject);
                }
            }
        }

        return ret.ToArray();
    }

    /// <summary>
    /// Unlike GetInterface, this expects a non-null object; it returns an empty array when nothing
    /// matches.
    /// </summary>
    public static T[] GetInterfaces<T>(GameObject obj) where T : class
    {
        Component[] comps = obj.GetComponents<Component>();
        List<T> returnInterfaces = new List<T>();
        foreach (Component c in comps)
        {
            if (c is T)
            {
                returnInterfaces.Add(c as T);
            }
        }

        return returnInterfaces.ToArray();
    }

    public static List<T> FindComponentsInChildrenRecursively<T>(GameObject gameObj) where T : class
    {
        List<T> retList = new List<T>();

        FindComponentsInChildrenRecursivelyHelper(gameObj,retList);

        return retList;
    }

    /// <summary>
    /// GetComponentsInChildren already covers gameObj and its descendants. The Contains check keeps
    /// each component once and stops the recursion from re-adding what an inner call already
    /// collected.
    /// </summary>
    private static void FindComponentsInChildrenRecursivelyHelper<T>(GameObject gameObj,System.Collections.Generic.List<T> collectedComponentList) where T : class
    {
        Component[] comps = gameObj.GetComponentsInChildren(typeof(T));

        foreach (Component comp in comps)
        {
            T c = comp as T;
            if (!collectedComponentList.Contains(c))
            {
                collectedComponentList.Add(c);

                FindComponentsInChildrenRecursivelyHelper(comp.gameObject,collectedComponentList);
            }
        }
    }

    public static GameObject FindGameObjectInChildren(GameObject obj, string name)
    {
        return FindGameObjectInChildren(obj, name, false);

    }

    /// <summary>
    /// Depth-first, pre-order search of descendants only; obj itself is never tested. A child
    /// matches on an exact name or, when prefix is true, when the searched name appears anywhere in
    /// the child's name according to FindSubstring. The first match ends the search.
    /// </summary>
    public static GameObject FindGameObjectInChildren(
    GameObject obj,
    string name,
    bool prefix)
    {
        GameObject ret = null;
        int childCount = obj.transform.childCount;

        for (int i = 0; i < childCount; ++i)
        {
            Transform child = obj.transform.GetChild(i);

            bool isMatch = false;
            if (child.name == name)
            {
                isMatch = true;
            }
            else if (prefix && FindSubstring(child.name, name))
            {
                isMatch = true;
            }

            if (isMatch)
            {
                ret = child.gameObject;
                break;
            }
            else if (child.childCount > 0)
            {
                ret = FindGameObjectInChildren(
                    child.gameObject, name, prefix);
                if (ret != null)
                {
                    break;
                }
            }
        }

        return ret;

    }

    public static Transform FindTransformInChildren(Transform t, string name)
    {
        return FindTransformInChildren(t, name, false);

    }
  
    /// <summary>
    /// Thin wrapper over FindGameObjectInChildren, passing fuzzy as its prefix flag.
    /// </summary>
    public static Transform FindTransformInChildren(
        Transform t,
        string name,
        bool fuzzy)
    {
        GameObject go = FindGameObjectInChildren(t.gameObject, name, fuzzy);
        if (go != null)
        {
            return go.transform;
        }

        return null;

    }

    /// <summary>
    /// Reports whether string2 occurs anywhere in string1 by trying every start offset. Example:
    /// "Arm_L_Bone" searched for "L_B" fails at offsets 0 to 3 and matches at offset 4. An empty
    /// string2 always yields true.
    /// </summary>
    public static bool FindSubstring(string string1, string string2)
    {
        int l1 = string1.Length;
        int l2 = string2.Length;

        if (l1 < l2)
        {
            // The second string is longer than the first
            return false;
        }

        if (l1 == l2)
        {
            // Strings are the same length
            if (string1 == string2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        bool searching = false;

        for (int o = 0; o < (l1 - l2) + 1; ++o)
        {
            searching = true;

            for (int i = 0; i < l2; ++i)
            {
                if (string1[o + i] != string2[i])
                {
                    searching = false;
                    break;
                }
            }

            if (searching)
            {
                break;
            }
        }

        return searching;

    }

    /// <summary>
    /// Removes in constant time by moving the last element into the hole, so list order is not
    /// kept. Out-of-range indices are ignored.
    /// </summary>
    public static void SwapAndRemoveAtEnd<T>(List<T> theList,int indexToRemove)
    {
        if (indexToRemove >= 0 && indexToRemove < theList.Count)
        {
            if ((theList.Count-1) != indexToRemove)
            {
                theList[indexToRemove] = theList[theList.Count-1];
            }

            theList.RemoveAt(theList.Count-1);
        }
    }
    
    /// <summary>
    /// Walks backward so that an element swapped in from the end has already been checked. The
    /// Equals(null) test also drops objects that compare equal to null without being null
    /// references, as destroyed Unity objects do.
    /// </summary>
    public static void RemoveNull<T>(List<T> theList) where T : class
    {
        for (int i = theList.Count-1; i >= 0; --i)
        {
            if (theList[i] != null && !theList[i].Equals(null))
            {
                continue;
            }
            
            SwapAndRemoveAtEnd(theList,i);
        }
    }
    
    /// <summary>
    /// Quadratic scan using the default equality comparer. After a swap-remove, the element moved
    /// into slot j has not been compared yet, so j is decremented to test that slot again. The
    /// order of the survivors is not kept.
    /// </summary>
    public static void RemoveRepeats<T>(List<T> theList)
    {
        for (int i = 0; i < theList.Count; ++i)
        {
            for (int j = i+1; j < theList.Count; ++j)
            {
                if (EqualityComparer<T>.Default.Equals(theList[i],theList[j]))
                {
                    SwapAndRemoveAtEnd(theList,j);
                    --j;
                }
            }
        }
    }
    
    /// <summary>
    /// Nulls are removed first, so the repeat scan never compares null entries.
    /// </summary>
    public static void RemoveNullAndRepeats<T>(List<T> theList) where T : class
    {
        RemoveNull(theList);
        RemoveRepeats(theList);
    }

    /// <summary>
    /// Fills samples with multi-jittered points in the unit square, using j = floor(sqrt(Length))
    /// per side. The first pass places each sample in its own sub-cell; the second swaps x values
    /// within rows and y values within columns. Example with 9 samples: j = 3 and cellSize = 1/9,
    /// so sample (o=1, k=2) gets x in [5/9, 6/9) and y in [7/9, 8/9). When Length is not a perfect
    /// square, entries from j*j onward are left untouched.
    /// </summary>
    public static void MultiJitter(ref Vector2[] samples)
    {
        int j = (int)Mathf.Sqrt(samples.Length);
        float cellSize = 1.0f/samples.Length;
        int o=0;
        for (; o < j; ++o)
        {
            for (int k = 0; k < j; ++k)
            {
                samples[o*j+k].x = o*j*cellSize + k*cellSize + UnityEngine.Random.value*cellSize;
                samples[o*j+k].y = k*j*cellSize + o*cellSize + UnityEngine.Random.value*cellSize;
            }
        }

        o=0;
        for (; o < j; ++o)
        {
            for (int k = 0; k < j; ++k)
            {
                int n = k + (int)(UnityEngine.Random.value * (j-k-1));
                float t = samples[o*j+k].x;
                samples[o*j+k].x = samples[o*j+n].x;
                samples[o*j+n].x = t;
                n = k+(int)(UnityEngine.Random.value * (j-k-1));
                t = samples[k*j+o].y;
                samples[k*j+o].y = samples[n*j+o].y;
                samples[n*j+o].y = t;
            }
        }
    }

    /// <summary>
    /// Draws a row of debug labels for one clip at (x, y). The pct value is the clip time in
    /// hundredths of a second, wrapped by the clip length in the same units: time 2.5 with a 1.0
    /// second clip gives 250 % 100 = 50.
    /// </summary>
    public static void DrawAnimInfo(float x, float y, Animation animation, string clipName)
    {
        float pct = (int)(animation[clipName].time*100) % (int)(animation[clipName].clip.length*100);
        GUI.Label(new Rect(x, y, 100, 50), clipName + ": ");
        GUI.Label(new Rect(x+100, y, 100, 50), "  playing: " + animation.IsPlaying(clipName));
        GUI.Label(new Rect(x+200, y, 120, 50), "  spd: " + animation[clipName].speed);
        GUI.Label(new Rect(x+320, y, 120, 50), "  wt: " + animation[clipName].weight);
        GUI.Label(new Rect(x+440, y, 150, 50), "  t: " + animation[clipName].time+"/"+animation[clipName].length);
        GUI.Label(new Rect(x+590, y, 150, 50), "  pct: " + pct);
    }

    /// <summary>
    /// On a missing key, an empty list is created and stored, so the caller can add to the returned
    /// list directly.
    /// </summary>
    public static List<T> GetListAllocateIfNeeded<S,T>(Dictionary<S,List<T>> map, S key)
    {
        if (map.ContainsKey(key))
        {
            return map[key];
        }

        return (map[key] = new List<T>());
    }

    /// <summary>
    /// Same create-on-miss behaviour as GetListAllocateIfNeeded, for sets.
    /// </summary>
    public static HashSet<T> GetHashSetAllocateIfNeeded<S,T>(Dictionary<S,HashSet<T>> map, S key)
    {
        if (map.ContainsKey(key))
        {
            return map[key];
        }

        return (map[key] = new HashSet<T>());
    }

    /// <summary>
    /// True for NaN or either infinity.
    /// </summary>
    public static bool IsBadNumber(float t)
    {
        return float.IsInfinity(t) || float.IsNaN(t) || float.IsNegativeInfinity(t) || float.IsPositiveInfinity(t);
    }

    public static void SetLayerRecursive(GameObject obj, string name)
    {
        SetLayerRecursive(obj, LayerMask.NameToLayer(name));
    }

    /// <summary>
    /// Sets the layer on obj and then on every descendant, depth-first.
    /// </summary>
    public static void SetLayerRecursive(GameObject obj, int layer)
    {
        obj.layer = layer;

        Transform objTransform = obj.transform;
        int numChildren = objTransform.childCount;
        for (int i = 0; i < numChildren; ++i)
        {
            Transform curChild = objTransform.GetChild(i);

            SetLayerRecursive(curChild.gameObject, layer);
        }
    }

    /// <summary>
    /// Builds a slash-separated path from the root down; for example, an object named Hand under
    /// Arm under Root gives "Root/Arm/Hand".
    /// </summary>
    static string RecurseUpPath(GameObject gameObj)
    {
        if ( gameObj.transform.parent == null)
        {
            return gameObj.name;
        }

        return RecurseUpPath(gameObj.transform.parent.gameObject) + "/" + gameObj.name;
    }

    public static string GetGameObjectPath(GameObject gameObj)
    {
        return RecurseUpPath(gameObj);
    }

    /// <summary>
    /// Returns the object itself for a GameObject and the owning GameObject for a Component.
    /// Anything else gives null, including other Unity objects such as textures.
    /// </summary>
    public static GameObject ConvertObjectToGameObject(System.Object obj)
    {
        if (!(obj is UnityEngine.Object))
        {
            return null;
        }

        GameObject gObj;

        if (obj is GameObject)
        {
            gObj = obj as GameObject;
        }
        else if (obj is UnityEngine.Component)
        {
            gObj = (obj as Component).gameObject;
        }
        else
        {
            return null;
        }

        return gObj;
    }

    /// <summary>
    /// Same as TryGetGroundPosition, but logs an error on a miss and then returns pos unchanged.
    /// </summary>
    public static Vector3 GetGroundPosition(CharacterController cc, Vector3 pos, float skin_width)
    {
        Vector3 ground_pos;
        if (!TryGetGroundPosition(cc, pos, skin_width, out ground_pos))
        {
            BPDebug.LogError("Unable to find ground position below " + pos + " for " + cc.gameObject);
        }
        return ground_pos;
    }

    /// <summary>
    /// Casts a sphere of the controller's radius straight down from one radius above pos, so the
    /// sphere's bottom starts at pos. The hit distance is how far that bottom fell, so pos drops by
    /// that distance and rises by skin_width. Example: pos.y 10, hit distance 3 and skin_width 0.08
    /// give 7.08. A null controller or a missed cast returns pos unchanged with false.
    /// </summary>
    public static bool TryGetGroundPosition(CharacterController cc, Vector3 pos, float skin_width, out Vector3 ground_pos)
    {
        if (cc != null)
        {
            float cc_radius = cc.radius;
            Vector3 raycast_pos = pos;
            raycast_pos.y += cc_radius;
            RaycastHit hit;
            if (Physics.SphereCast(raycast_pos, cc_radius, Vector3.down, out hit))
            {
                pos.y += -hit.distance + skin_width;
                ground_pos = pos;
                return true;
            }
        }
        ground_pos = pos;
        return false;
    }

    /// <summary>
    /// A three-part spreadsheet reference whose ToString produces the "$tab/section/row" form that
    /// Create can read back.
    /// </summary>
    [System.Serializable]
    public class ExcelSettings
    {
        public string tab = string.Empty;
        public string section = string.Empty;
        public string row = string.Empty;

        public ExcelSettings(string t, string s, string r)
        {
            this.tab = t;
            this.section = s;
            this.row = r;
        }

        public override string ToString()
        {
            return "$" + this.tab + "/" + this.section + "/" + this.row;
        }

        /// <summary>
        /// Requires exactly three non-empty parts once whitespace is removed; otherwise returns
        /// null. Example: "$Weapons / Sword \ Damage" gives tab "Weapons", section "Sword" and row
        /// "Damage". Spaces inside a name are removed too, so "My Tab" becomes "MyTab".
        /// </summary>
        public static ExcelSettings Create(string oneLineReference)
        {
            string[] strings = HelperUtil.ExtractExcelNames(oneLineReference);
            if (strings.Length == 3)
            {
                return new ExcelSettings(strings[0], strings[1], strings[2]);
            }
            return null;
        }
    }

    /// <summary>
    /// Removes all whitespace, then splits on the splitter characters, dropping empty pieces such
    /// as the one before a leading "$". Null input gives null.
    /// </summary>
    public static string[] ExtractExcelNames(string to_parse)
    {
        if (to_parse != null)
        {
            to_parse = StripSpaces.Replace(to_parse, string.Empty);
            string[] items = to_parse.Split(s_ExcelSplitters, StringSplitOptions.RemoveEmptyEntries);
            return items;
        }
        return null;
    }

	/// <summary>
	/// Hands out jittered 2D points in the unit square one at a time, regenerating and reshuffling
	/// the whole batch each time it runs out.
	/// </summary>
	public class EvenDistribution
	{
		Vector2[] m_distribution;
        int m_index;

		/// <summary>
		/// The buffer size is the suggested size rounded up to a perfect square, with a minimum of
		/// 9: 10 becomes 16 (4 by 4), and 9 stays 9.
		/// </summary>
		public EvenDistribution(int suggested_size)
		{
            if (suggested_size < 9) suggested_size = 9;
            float sqrt_of = Mathf.Sqrt(suggested_size);
            int num = Mathf.CeilToInt(sqrt_of);

			m_distribution = new Vector2[num * num];
            // Starting at Length makes the first NextValue read generate the first batch.
            m_index = m_distribution.Length;
        }

        /// <summary>
        /// Each batch is refilled by MultiJitter and then shuffled as a whole, so consecutive
        /// values do not follow the grid's row order.
        /// </summary>
        public Vector2 NextValue
        {
            get
            {
                if (m_distribution.Length > 0)
                {
                    if (m_index >= m_distribution.Length)
                    {
                        m_index = 0;
                        HelperUtil.MultiJitter(ref m_distribution);

                        // shuffle
						float length = m_distribution.Length-1.0f;
						// Swaps each slot with a randomly chosen one; the index is Random.value
						// times (Length - 1), truncated.
						for (int o = 0; o < m_distribution.Length; ++o)
						{
							int n = (int)(UnityEngine.Random.value*length);
							Vector2 t = m_distribution[o];
							m_distribution[o] = m_distribution[n];
							m_distribution[n] = t;
						}
                    }
                    m_index++;
                    return m_distribution[(m_index - 1)];
                }
                else
                {
                    return Vector2.zero;
                }
            }
        }
	}

	/// <summary>
	/// Sets emit on every legacy ParticleEmitter in fx_obj and its children. It also turns off
	/// autodestruct on every ParticleAnimator, so the object is not destroyed when its particles
	/// run out. A null object does nothing.
	/// </summary>
	public static void TurnEmmittersOn(GameObject fx_obj, bool emit)
	{
		if(fx_obj != null)
		{
			ParticleEmitter[] emitters = fx_obj.GetComponentsInChildren<ParticleEmitter>();
			
			for(int i=0; i<emitters.Length; ++i)
			{
				emitters[i].emit = emit;
			}
			
			ParticleAnimator[] animators = fx_obj.GetComponentsInChildren<ParticleAnimator>();
			
			for(int i=0; i<animators.Length; ++i)
			{
				animators[i].autodestruct = false;
			}
		}
	}

	/// <summary>
	/// Formats whole seconds as hours with "H", minutes with "'" and seconds with a double quote,
	/// leaving out zero parts. Example: 3725 gives 1 hour, 2 minutes and 5 seconds, printed as
	/// 1H2'5 followed by a double quote. An input of 0 still prints 0 seconds, because an empty
	/// result always keeps the seconds part. Fractions are truncated.
	/// </summary>
	public static string MeasureTimeFormat(float secs)
	{
		int heures = (int)(secs / 3600.0f);
		int minutes = (int)((secs - heures * 3600) / 60.0f);
		int seconds = (int)(secs - (minutes*60) - (heures*3600));
		
		string ret = string.Empty;
		if (heures > 0)
		{
			ret += heures.ToString() + "H";
		}
		
		if (minutes > 0)
		{
			ret += minutes.ToString() + "'";
		}
		
		if (seconds > 0 || ret.Length == 0)
		{
			ret += seconds.ToString() + "\"";
		}
		
		return ret;
	}
}
