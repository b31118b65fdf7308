using UnityEngine;

/// <summary>
/// The title strip of a content window; the window sets its caption.
/// </summary>
public class TitleBar : MonoBehaviour
{
    [SerializeField] public UILabel TitleLabel;
}
