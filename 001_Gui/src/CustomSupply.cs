/*
 * Passes a changed model to the optional Action callback once, then destroys this component.
 */
using System;
using UnityEngine;

public class CustomSupply : MonoBehaviour
{
    public Action<GameObject> Action;

    private void OnModelChanged(GameObject model)
    {
        if(this.Action != null)
        {
            this.Action(model);
        }

        Destroy(this);
    }
}
