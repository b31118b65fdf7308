/*
 * Attaches an editable text note to a GameObject; empty by default.
 */
using UnityEngine;

public class CommentComponent : MonoBehaviour
{
    public string CommentText = string.Empty;
}
