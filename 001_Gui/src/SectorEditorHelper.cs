/*
 * Static helpers for a sector editor: they detect an editor level, keep the default IP, port and
 * model-mode switch in PlayerPrefs, step an integer with scroll or arrow input, and in model mode
 * move a space object's first body mesh and materials onto its root before destroying the model.
 * The remaining members return fixed button heights and a warning text.
 */
using System;

using UnityEngine;

public class SectorEditorHelper
{
  public SectorEditorHelper()
  {
  }

  public static bool IsEditorLevel()
  {
    bool isEditor = false;
    // Outside the Unity editor this is false whatever the scene is called; inside, the loaded
    // scene name must contain "editorlevel" in any case.
    if (Application.isEditor)
    {
      isEditor = Application.loadedLevelName.ToLower().Contains("editorlevel");
    }
    return isEditor;
  }

  public static string HelperDefaultIP
  {
    get 
    {
      // Kept in PlayerPrefs so it persists between sessions.
      return PlayerPrefs.GetString("PlayerDefaultIPAddress");
    }
    set 
    {
      PlayerPrefs.SetString("PlayerDefaultIPAddress", value);
    }
  }

  public static string HelperDefaultPort
  {
    get
    {
      return PlayerPrefs.GetString("PlayerDefaultPort");
    }
    set
    {
      PlayerPrefs.SetString("PlayerDefaultPort", value);
    }
  }

    public static int MouseScrollArrowKeyAdjustValue(int mobType)
    {
        // Reads Event.current, so it is meant for GUI event handling. Up arrow or scroll up lowers
        // the value, down arrow or scroll down raises it; a value of 5 with scroll up returns 4.
        Event e = Event.current;
        if (e.type == EventType.scrollWheel || e.type == EventType.keyDown)
        {
            if (e.keyCode == KeyCode.UpArrow || e.delta.y < 0)
            {
                mobType--;
            }
            if (e.keyCode == KeyCode.DownArrow || e.delta.y > 0)
            {
                mobType++;
            }
        }
        return mobType;
    }

    public static void EditorModelMode(SpaceObject sObj)
    {
        if(!IsEditorLevel())
        {
            return;
        }
        GameObject tempModel = sObj.Root.gameObject;
        RootScript[] rootScriptArray = tempModel.GetComponents<RootScript>();

        GameObject model = sObj.Model;
        if (rootScriptArray != null && UseEditorModelMode)
        {
            // Uses the first renderer of the first Body found; with no body, renderer or mesh
            // filter it returns and leaves the object unchanged.
            Body[] bodyScripts = model.GetComponentsInChildren<Body>();
            if(bodyScripts.Length == 0)
            {
                return;
            }

            Renderer oldRenderer = bodyScripts[0].Renderers[0];
            if (null == oldRenderer)
            {
                // skip this NPC, something is wrong
                return;
            }

            MeshFilter oldMeshFilter = oldRenderer.gameObject.GetComponent<MeshFilter>();
            if (null == oldMeshFilter)
            {
                // skip this NPC, something is wrong
                return;
            }

            GizmoIcon oldGizmoIcon = model.GetComponent<GizmoIcon>();

            // Existing filter and renderer on the root are reused, so repeated calls add no
            // duplicate components.
            MeshFilter newMeshFilter = tempModel.GetComponent<MeshFilter>();
            if (newMeshFilter == null)
            {
                newMeshFilter = tempModel.AddComponent<MeshFilter>();
            }

            MeshRenderer newRenderer = tempModel.GetComponent<MeshRenderer>();
            if (newRenderer == null)
            {
                newRenderer = tempModel.AddComponent<MeshRenderer>();
            }

            // Mesh, materials and gizmo name move to the root before the model is destroyed, so
            // the root alone shows the mesh.
            newMeshFilter.mesh = oldMeshFilter.mesh;
            newRenderer.materials = oldRenderer.materials;

            if (null != oldGizmoIcon)
            {
                GizmoIcon gizmo = tempModel.GetComponent<GizmoIcon>();
                if (gizmo == null)
                {
                    gizmo = tempModel.AddComponent<GizmoIcon>();
                }
                gizmo.Name = oldGizmoIcon.Name;
            }
            GameObject.Destroy(model);

        }
    }

    public static string WarningMessage
    {
      get 
      {
        string warningMessage = "You should be in\nEditor Level Mode\nto use the editor.";
        return warningMessage;
      }
    }

    public static float BigButtonHeight
    {
      get
      {
        return 35f;
      }
    }

    public static float MeduimButtonHeight
    {
      get
      {
        return 25f;
      }
    }

    public static bool UseEditorModelMode
    {
        get
        {
            // Stored as 1 or 0; any other stored value reads as false.
            return PlayerPrefs.GetInt("UseEditorModelMode") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("UseEditorModelMode", (value == true) ? 1 : 0);
        }
    }
}
