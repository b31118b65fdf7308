using UnityEngine;

// The title strip of an NGUI dialog box; Init sets its caption from a text key.
public class DialogBoxTitleElement : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;

    public void Init(string titleKey)
    {
        titleLabel.text = Gui.BsgoLocalization.Get(titleKey);
    }
}
