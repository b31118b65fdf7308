/*
 * Scans a GameObject hierarchy for transforms whose names mark special spots. For each match it
 * records the world position, rotation, name and type into objectPoints, and it writes that list
 * into the ObjectPoints path of the named content document. ApplyObject must run before
 * SaveToContentDB, since it rebuilds the list from scratch each time.
 */
using UnityEngine;
using System.Collections.Generic;
using BsgoEditor.GUI;
using Loaders;


public class ObjectPoints
{
    public string docName;

    public List<JObjectPoint> objectPoints = new List<JObjectPoint>();
    

    public ObjectPoints(string docName)
    {
        this.docName = docName;
    }

    
    private enum NamePositon
    {
        Prefix,
        Postfix,
        Any
    };

    private struct Pair
    {
        public NamePositon namePositon;

        public string filter;

        public string type;



        public Pair(string filter, string type, NamePositon namePositon)
        {
            this.filter = filter;
            this.type = type;
            this.namePositon = namePositon;
        }
    };

    /// <summary>
    /// Filters are checked in order and the first match wins. "Bullet_01" lowercases to
    /// "bullet_01", matches the first prefix and gets type "weapon". The elitebullet entry is
    /// needed because "elitebullet" does not start with "bullet".
    /// </summary>
    private static Pair[] filters = new []
    {
        new Pair("bullet", SpotType.Weapon.ToString().ToLower(), NamePositon.Prefix),
        new Pair("elitebullet", SpotType.Weapon.ToString().ToLower(), NamePositon.Prefix),
        new Pair("sticker", SpotType.Sticker.ToString().ToLower(), NamePositon.Prefix),
        new Pair("locator", SpotType.Mining.ToString().ToLower(), NamePositon.Postfix),
        new Pair("door", SpotType.Door.ToString().ToLower(), NamePositon.Prefix),
    };


    public void ApplyObject(GameObject gameObject)
    {
        objectPoints.Clear();
        // Passing true includes inactive children, and Unity's GetComponentsInChildren also
        // returns the root's own Transform, so the root can match too.
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (var transform in transforms)
        {
            string type;
            if (CheckName(transform.name, out type))
            {
                JObjectPoint point = new JObjectPoint();
                // World-space position and rotation are stored, not values local to the parent.
                point.position = transform.position;
                point.rotation = transform.rotation;
                point.name = transform.name;
                point.type = type;
                objectPoints.Add(point);
            }
        }
    }

    private bool CheckName(string name, out string type)
    {
        type = string.Empty;
        // Matching ignores case only because the name is lowercased here; the filters themselves
        // are already lowercase.
        string namePreprocessed = name.ToLower();
        
        foreach (var pair in filters)
        {
            switch (pair.namePositon)
            {
                    case NamePositon.Postfix:
                        if (namePreprocessed.EndsWith(pair.filter))
                        {
                            type = pair.type;
                            return true;
                        }
                        break;
                    case NamePositon.Prefix:
                        if (namePreprocessed.StartsWith(pair.filter))
                        {
                            type = pair.type;
                            return true;
                        }
                        break;
                    case NamePositon.Any:
                        if (namePreprocessed.Contains(pair.filter))
                        {
                            type = pair.type;
                            return true;
                        }
                        break;
            }
        }

        return false;
    }

    public void Log()
    {
        Debug.Log("Name: " + docName);
        foreach (var point in objectPoints)
        {
            Debug.Log(point.name + " " + point.type + " " + point.position + " " + point.rotation);
        }
    }

    public void SaveToContentDB()
    {
        // Replaces the "/ObjectPoints/" path of docName with the current list, then logs every
        // point.
        ContentDB.UpdateDocument(docName, "/ObjectPoints/", objectPoints);
        Log();
        Debug.Log("ObjectPoints.cs: " + docName + ".json saved");
    }
}
