/*
 * Abstract MonoBehaviour base whose subclasses apply scheme colors to themselves in Colorize.
 */
using UnityEngine;

public abstract class FactionColoredWidget : MonoBehaviour
{
    public abstract void Colorize();
}
