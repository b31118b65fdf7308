using UnityEngine;

// What the NGUI dialog box shows: the content, already set up, and how the box frames it.
public class DialogBoxData
{
    public GameObject contentData;
    public bool hideDialogBoxBackgrounds;
    public int yPadding;
}
