/*
 * Pairs a procedural skin material with a plain fallback material.
 */
using UnityEngine;

public class SubstanceSkinProvider : MonoBehaviour
{
    public ProceduralMaterial substanceMaterial;
    public Material fallbackMaterial;
}
