/*
 * Serializable skin data: a string-keyed skin holds a list of mappings, each pairing an array of
 * material names with a renderer list, and ShipSkinDefault pairs a material array with renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShipSkinMaterials
{
    public string key = string.Empty;
    public List<ShipSkinRendererMapping> materials;

    public ShipSkinMaterials(string key)
    {
        this.key = key;
    }
}

[Serializable]
public class ShipSkinRendererMapping
{
    public string[] materialNames;
    public List<Renderer> renderers = new List<Renderer>();
}

[Serializable]
public class ShipSkinDefault
{
    public Material[] materials;
    public List<Renderer> renderers = new List<Renderer>();
}
