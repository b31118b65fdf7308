/*
 * Builds the credits page on Awake: it creates a layout child object on this object's layer, then
 * puts the credits prefab into the layout's first content area, throwing ArgumentNullException if
 * no instance comes back.
 */
using System;
using UnityEngine;

public class OptionsCreditContent : MonoBehaviour
{
    private OneButtonLayout layout;

    public void Awake()
    {
        InitContent();
    }

    private void InitContent()
    {
        var layoutGo = new GameObject("layout");
        layoutGo.layer = gameObject.layer;
        layout = layoutGo.AddComponent<OneButtonLayout>();
        PositionUtils.CorrectTransform(gameObject, layoutGo);


        var CreditPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/credits/Credits");
        var CreditsGo = NGUITools.AddChild(layout.ContentArea[0], CreditPfb);
        if (CreditsGo == null)
        {
            throw new ArgumentNullException("Settings general object failed to load");
        }
    }
}
