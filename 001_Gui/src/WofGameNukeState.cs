/*
 * Shows one of three child objects (active, default or used) for a single indicator beside the
 * draw board, and each setter turns on exactly one of them. Awake picks active or default from
 * isActiveOnStart, and the game panel switches states as targets are selected, fired or reset.
 */
using UnityEngine;

public class WofGameNukeState : MonoBehaviour
{
    public GameObject activeState;
    public GameObject defaultState;
    public GameObject usedState;

    public bool isActiveOnStart = false;

    public void Awake()
    {
        if (isActiveOnStart)
            SetActive();
        else
            SetDefault();
    }

    public void SetActive()
    {
        activeState.SetActive(true);
        defaultState.SetActive(false);
        usedState.SetActive(false);
    }

    public void SetDefault()
    {
        activeState.SetActive(false);
        defaultState.SetActive(true);
        usedState.SetActive(false);
    }

    public void SetUsed()
    {
        activeState.SetActive(false);
        defaultState.SetActive(false);
        usedState.SetActive(true);
    }
}
