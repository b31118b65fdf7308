using UnityEngine;

// Marks the object of the NGUI hierarchy that level elements (undock, abandon mission) are attached to.
public class GuiHookPoint : MonoBehaviour
{
}
