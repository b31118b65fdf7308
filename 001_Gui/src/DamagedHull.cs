/*
 * Drives shader damage and rust on child materials. Awake collects the materials that expose
 * _Damage or _RustColor and remembers each original rust color, and Start pushes the initial
 * state. Update then takes hull points from a Ship and reapplies only when values drift enough;
 * the _applied fields record what the materials currently show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DamagedHull : SingleLODListener
{
    public bool Rusty;
    public float HullPoints;
    public float MaxHullPoints;

    public List<Material> DamageMaterials { get; set; }
    List<Material> _rustMaterials;
    List<Color> _rustColors;

    bool _appliedRusty;
    float _appliedHullPoints;
    float _appliedMaxHullPoints;

    protected override void Awake()
    {
        base.Awake();

        this.DamageMaterials = new List<Material>();
        this._rustMaterials = new List<Material>();
        this._rustColors = new List<Color>();
        // Renderer.materials returns the renderer's own material instances, so the properties set
        // below affect only this object.
        Material[] mats = base.gameObject.GetComponentsInChildren<Renderer>().SelectMany(r => r.materials).ToArray();
        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i].HasProperty("_Damage"))
            {
                this.DamageMaterials.Add(mats[i]);
            }
            if (mats[i].HasProperty("_RustColor"))
            {
                this._rustMaterials.Add(mats[i]);
                this._rustColors.Add(mats[i].GetColor("_RustColor"));
            }
        }
    }

    void Start()
    {
        this.ApplyRust();
        this.ApplyDamage();
    }

    void ApplyRust()
    {
        // When Rusty is false every rust material gets Color.clear; when it is true each gets back
        // the color captured in Awake.
        var color = Color.clear;
        for (int i = 0; i < this._rustMaterials.Count; i++)
        {
            if (this.Rusty)
            {
                color = this._rustColors[i];
            }
            this._rustMaterials[i].SetColor("_RustColor", color);
        }

        this._appliedRusty = this.Rusty;
    }

    void ApplyDamage()
    {
        if (Math.Abs(this.MaxHullPoints) > .01f)
        {
            // Damage is the squared missing fraction: 500 of 1000 points gives 0.5, then 0.25. A
            // MaxHullPoints within 0.01 of zero skips the materials but still records the values.
            float val = 1f - (this.HullPoints / this.MaxHullPoints);
            val *= val;
            for (int i = 0; i != this.DamageMaterials.Count; i++)
            {
                this.DamageMaterials[i].SetFloat("_Damage", val);
            }
        }

        this._appliedHullPoints = this.HullPoints;
        this._appliedMaxHullPoints = this.MaxHullPoints;
    }

    protected override void OnSwitched(bool value)
    {
        enabled = value;
    }

    void Update()
    {
        var ship = this.SpaceObject as Ship;
        if (ship != null)
        {
            this.HullPoints = ship.Props.HullPoints;
            this.MaxHullPoints = ship.Props.MaxHullPoints;
        }

        if (this.Rusty != this._appliedRusty)
        {
            this.ApplyRust();
        }

        // Reapplies only when a value has moved by more than a tenth of MaxHullPoints; with a max
        // of 1000, a hull at 950 waits until it falls below 900.
        var tolerance = this.MaxHullPoints / 10f;
        if (Mathf.Abs(this.HullPoints - this._appliedHullPoints) > tolerance ||
            Math.Abs(this.MaxHullPoints - this._appliedMaxHullPoints) > tolerance)
        {
            this.ApplyDamage();
        }
    }
}
