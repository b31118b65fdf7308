using UnityEngine;

// The avatar change panel of the character scene; it stays in the scene and is only shown and
// hidden.
public class CharacterModification : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
