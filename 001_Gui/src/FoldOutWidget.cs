using UnityEngine;

// A titled group whose content folds in and out when the title is clicked.
public class FoldOutWidget : MonoBehaviour
{
    public UILabel groupname;
    public GameObject foldOutContent;

    public virtual void OnClick()
    {
        foldOutContent.SetActive(!foldOutContent.activeSelf);
    }
}
