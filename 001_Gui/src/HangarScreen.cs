/*
 * Placeholder IMGUI screen: a 300×200 box centred on screen whose Exit button logs the player out.
 */
using UnityEngine;
public class HangarScreen : MonoBehaviour {

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200));
        
        GUILayout.Box("Hangar Screen!!!");

        if (GUILayout.Button("Exit"))
        {
            Game.DoLogout();
        }
        GUILayout.EndArea();
    }

}
