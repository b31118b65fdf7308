using System;
using System.Collections.Generic;
using Loaders;
using UnityEngine;

/// <summary>
/// A sector: its size, its rules and how its space looks (background, suns, lights, fog, dust).
/// </summary>
public class SectorCard : Card
{
    public GUICard GUICard;
    public RegulationCard regulationCard;
    public float Width;
    public float Length;
    public float Height;
    public Color AmbientColor;
    public Color FogColor;
    public int FogDensity;
    public Color DustColor;
    public JGlobalFog GlobalFogDesc;
    public JCameraFx CameraFxDesc;
    public BackgroundDesc NebulaDesc;
    public BackgroundDesc StarsDesc;
    public BackgroundDesc StarsMultDesc;
    public BackgroundDesc StarsVarianceDesc;
    public List<SunDesc> SunDescs = new List<SunDesc>();
    public List<MovingNebulaDesc> MovingNebulaDescs = new List<MovingNebulaDesc>();
    public List<LightDesc> LightDescs = new List<LightDesc>();

    public SectorCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public string Name
    {
        get { return GUICard.Name; }
    }

    // Wire order: Width, Length, Height, AmbientColor, FogColor, FogDensity, DustColor,
    // GlobalFogDesc, CameraFxDesc (its ForceDisableBloom), the four backgrounds (nebula, stars, stars multiply, stars
    // variance), SunDescs, MovingNebulaDescs, LightDescs, regulation card GUID. The GUI card shares
    // the sector's GUID.
    public override void Read(BgoProtocolReader r)
    {
        Width = r.ReadSingle();
        Length = r.ReadSingle();
        Height = r.ReadSingle();
        AmbientColor = r.ReadColor();
        FogColor = r.ReadColor();
        FogDensity = r.ReadInt32();
        DustColor = r.ReadColor();
        GlobalFogDesc = r.ReadDesc<JGlobalFog>();
        CameraFxDesc = new JCameraFx();
        CameraFxDesc.ForceDisableBloom = r.ReadBoolean();
        NebulaDesc = r.ReadDesc<BackgroundDesc>();
        StarsDesc = r.ReadDesc<BackgroundDesc>();
        StarsMultDesc = r.ReadDesc<BackgroundDesc>();
        StarsVarianceDesc = r.ReadDesc<BackgroundDesc>();
        SunDescs = r.ReadDescList<SunDesc>();
        MovingNebulaDescs = r.ReadDescList<MovingNebulaDesc>();
        LightDescs = r.ReadDescList<LightDesc>();
        regulationCard = (RegulationCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Regulation);
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(regulationCard, GUICard);
    }
}
