/*
 * SetButtonDelegates wires the three serialized buttons to the handlers passed in, replacing any
 * earlier handlers. The buttons must be assigned on the component for this to work.
 */
using Gui;
using UnityEngine;

// The undo / apply / reset buttons under an options tab.
public class InputBindingFooterButtonBar : MonoBehaviour
{
    [SerializeField] private ButtonWidget undoButton;
    [SerializeField] private ButtonWidget applyButton;
    [SerializeField] private ButtonWidget resetButton;

    public void SetButtonDelegates(AnonymousDelegate undo, AnonymousDelegate apply, AnonymousDelegate reset)
    {
        undoButton.handleClick = undo;
        applyButton.handleClick = apply;
        resetButton.handleClick = reset;
    }
}
