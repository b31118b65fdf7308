using UnityEngine;

// A titled group whose content folds in and out when the title is clicked; the table holding it,
// if any, is laid out again so the groups below move with it.
public class FoldOutWidget : MonoBehaviour
{
    public UILabel groupname;
    public GameObject foldOutContent;
    public UITable parentTable;

    public virtual void OnClick()
    {
        foldOutContent.SetActive(!foldOutContent.activeSelf);
        if (parentTable != null)
        {
            parentTable.Reposition();
        }
    }
}
