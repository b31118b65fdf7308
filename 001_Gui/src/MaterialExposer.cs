using UnityEngine;

// Holds a material in the scene so scripts can find it by the object's name.
public class MaterialExposer : MonoBehaviour
{
    public Material material;
}
