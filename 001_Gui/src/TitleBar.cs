using UnityEngine;

// The title strip of a content window; the window sets its caption.
public class TitleBar : MonoBehaviour
{
    [SerializeField] public UILabel TitleLabel;
}
