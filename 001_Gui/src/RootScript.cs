/*
 * Loads a space object's model prefab in low and high resolution and hands the results to the
 * SpaceObject. Construct builds both asset names from PrefabName and always requests the low-res
 * asset. It requests the high-res asset unless ForceLowRes is set, and always for the own ship,
 * then starts WaitForAsset. Other objects whose high-res asset is not ready show the low-res model
 * first. When high-res loading fails, ShowUglyPlaceholder falls back to the low-res asset or to a
 * scaled, tinted placeholder.
 */
using Unity5AssetHandling;
using UnityEngine;
using System.Collections;

public class RootScript : RootScriptBase
{
	public delegate void DestroyedCallback();
	public DestroyedCallback Destroyed;
	
	public SpaceObject SpaceObject;
	
	private string lowResAssetName;
	private string hiResAssetName;
	
	private bool useHighRes = true;

	public static bool ForceLowRes
	{
		get; set;
	}
	
	public override GameObject Model
	{
		get { return SpaceObject.Model; }
	}

	public void Construct() //called by SpaceObject.Construct as soon as object card is loaded
	{
		if(string.IsNullOrEmpty(SpaceObject.PrefabName))
        {
            return;
        }      
		
		lowResAssetName = SpaceObject.PrefabName + "_lowres.prefab";
		hiResAssetName = SpaceObject.PrefabName + ".prefab";
		
		var lowResAsset = AssetCatalogue.Instance.Request(lowResAssetName);
		
		AssetRequest highResAsset = null;
		
		// The assignment inside the condition stores the choice for WaitForAsset to read later.
		if (useHighRes = !ForceLowRes || SpaceObject.IsMe)
		{
			highResAsset = AssetCatalogue.Instance.Request(hiResAssetName, SpaceObject.IsMe);
		}

		StartCoroutine(WaitForAsset(highResAsset, lowResAsset));
	}

	private IEnumerator WaitForAsset(AssetRequest highResAsset, AssetRequest lowResAsset)
	{
        // The own ship skips the low-res step and waits only for high-res.
        if(!SpaceObject.IsMe && (!useHighRes || highResAsset.Asset == null)) // high quality models aren't ready, wait for low quality for now
        {
            while (!lowResAsset.IsDone)
            {
                yield return 0;
            }

            if (lowResAsset.Asset != null)
            {
				GameObject lowRes = (GameObject)lowResAsset.Asset;
                SpaceObject.SetLowResModel(lowRes);
          	}
			else
			{
				// Without a low-res model, high-res is requested even when ForceLowRes caused it
				// to be skipped.
				useHighRes = true;
				highResAsset = AssetCatalogue.Instance.Request(hiResAssetName, SpaceObject.IsMe);
            }
        }
        
		if (useHighRes)
		{
			// Polls once per frame until the request finishes.
			while(!highResAsset.IsDone)
           	 {
            	yield return 0;
           	 }
		    if(highResAsset.Asset != null)
			{
                SpaceObject.SetHighResModel((GameObject)highResAsset.Asset);
		    }
			else
			{
				Debug.LogError(name + " did not load the high res asset (requested asset name was: " + hiResAssetName + ")");
				ShowUglyPlaceholder(lowResAsset.Asset as GameObject);
            }
		}
	}
	
	private void ShowUglyPlaceholder(GameObject lowResAsset)
	{
		if(lowResAsset != null)
		{
			SpaceObject.SetLowResModel(lowResAsset);
			return;
		}
		
		SpaceObject.SetLowResModel((GameObject)Resources.Load("placeholder/placeholder_ship"));
		
		// The scale comes from the name: "t2" gives 1.5, "t3" gives 2, otherwise 1. "t2" is
		// checked first, so a name containing both gets 1.5. Likewise "cylon" takes precedence
		// over "human" for the color.
		float scale = 1f;
		if (hiResAssetName.Contains("t2"))
		{
			scale = 1.5f;
		}
		else if (hiResAssetName.Contains("t3"))
		{
			scale = 2f;
		}
		
		Color color = TargetColorsLegacyBrackets.neutralColor;
		if (hiResAssetName.Contains("cylon"))
		{
			color = TargetColorsLegacyBrackets.cylonColor;
		}
		else if (hiResAssetName.Contains("human"))
		{
			color = TargetColorsLegacyBrackets.colonialColor;
		}
		
		SpaceObject.SetModelParams(scale, color);
	}

    void OnDestroy()
    {
        // Lets owners react when this component is destroyed.
        if(Destroyed != null)
        {
            Destroyed();
        }
    }
}
