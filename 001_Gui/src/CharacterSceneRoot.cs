using UnityEngine;

// Root of the character scene that CharacterMediator loads on top of the room. The menu stays
// hidden until the server has said which character services are offered; showing it lets it
// register itself (RegisterCharacterMenu).
public class CharacterSceneRoot : MonoBehaviour
{
    public CharacterMenu characterMenu;
    public CharacterModification characterModification;

    private void Awake()
    {
        if (characterMenu != null)
        {
            characterMenu.gameObject.SetActive(false);
        }
    }

    public void OnCharacterServiceInfoReceived()
    {
        if (characterMenu != null)
        {
            characterMenu.gameObject.SetActive(true);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
