using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// uGUI button whose background takes hoverColor under the pointer and normalColor otherwise; a
/// click on an enabled button runs ClickHandler.
/// </summary>
public class CustomUguiButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image background;

    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Gui.AnonymousDelegate ClickHandler;

    private void Awake()
    {
        button.onClick.AddListener(OnClick);
        background.color = normalColor;
    }

    public bool Enabled
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    private void OnClick()
    {
        if (Enabled && ClickHandler != null)
        {
            ClickHandler();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        background.color = hoverColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        background.color = normalColor;
    }
}
