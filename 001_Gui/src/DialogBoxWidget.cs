using UnityEngine;

/// <summary>
/// The NGUI dialog box frame: it takes one content at a time below its title area, with the
/// backgrounds hidden when the content brings its own.
/// </summary>
public class DialogBoxWidget : NguiWidget
{
    [SerializeField]
    private GameObject contentArea;
    [SerializeField]
    private GameObject[] backgrounds = new GameObject[0];
    private GameObject content;
    private int yPadding;

    public bool IsOpen
    {
        get { return gameObject.activeSelf; }
    }

    public int YPadding
    {
        set { yPadding = value; }
    }

    public void AddContent(GameObject newContent, bool hideBackgrounds)
    {
        if (content != null)
        {
            Destroy(content);
        }
        content = newContent;
        Transform parent = contentArea != null ? contentArea.transform : transform;
        content.transform.parent = parent;
        content.transform.localPosition = new Vector3(0f, -yPadding, 0f);
        content.transform.localScale = Vector3.one;
        content.SetActive(true);
        foreach (GameObject background in backgrounds)
        {
            background.SetActive(!hideBackgrounds);
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        if (content != null)
        {
            Destroy(content);
            content = null;
        }
        gameObject.SetActive(false);
    }
}
