using System.Collections;
using UnityEngine;
using Unity5AssetHandling;

/// <summary>
/// Loads a model for a cutscene object: the low-res version first for a quick display, then the
/// high-res version, which replaces it.
/// </summary>
public class CutsceneRootScript : RootScriptBase
{
    #region Fields/Properties
    private string lowResAssetName;
    private string hiResAssetName;
    private GameObject model;
    private bool useHighRes = true;
    /// <summary>
    /// Static, so it applies to every root that starts loading after it is set.
    /// </summary>
    private static bool forceLowRes;

    public Gui.AnonymousDelegate LowResModelLoadedCallback = new Gui.AnonymousDelegate(() => { });
    public Flag IsAnyModelLoaded = new Flag();
    public Gui.AnonymousDelegate ModelWasSetCallback = new Gui.AnonymousDelegate(() => { });

    public static bool ForceLowRes
    {
        get { return forceLowRes; }
        set { forceLowRes = value; }
    }

    public override GameObject Model
    {
        get
        {
            return model;
        }
    }
    #endregion


    #region Methods        
    public void Construct(string prefabName)
    {
        StartCoroutine(DelayableConstruct(prefabName));
    }

    /// <summary>
    /// Loads the lowres and, after that, the hires version of the given model.
    /// Gets available assets from AssetCatalogue and instantiates the result below this object.
    /// </summary>
    private IEnumerator DelayableConstruct(string prefabName)
    {
        // Requests are not made until the catalogue is ready.
        while (!AssetCatalogue.Instance.IsReady)
        {
            yield return 0;
        }

        lowResAssetName = prefabName + "_lowres.prefab";
        hiResAssetName = prefabName + ".prefab";

        AssetRequest lowResAsset = AssetCatalogue.Instance.Request(lowResAssetName, false);
        AssetRequest highResAsset = null;

        // This is an assignment, not a comparison: useHighRes is set from forceLowRes and then
        // tested.
        if (useHighRes = !forceLowRes)
        {
            highResAsset = AssetCatalogue.Instance.Request(hiResAssetName, false);
        }
        StartCoroutine(WaitForAsset(highResAsset, lowResAsset));
    }


    private IEnumerator WaitForAsset(AssetRequest highResAsset, AssetRequest lowResAsset)
    {
        // highResAsset is null when high-res is not wanted; the || check short-circuits before it
        // is dereferenced.
        if (!useHighRes || highResAsset.Asset == null) // we don't want to load the highres asset or there is no highres asset
        {
            while (!lowResAsset.IsDone)
            {
                yield return 0;
            }

            if (lowResAsset.Asset != null) // only if there is a lowRes asset, we want to display it.
            {
                var lowRes = lowResAsset.Asset as GameObject;
                SetModel(lowRes);
            }
            else
            {
                // With no low-res model, the high-res one is requested even when ForceLowRes is
                // set.
                useHighRes = true; // as there is no lowres model, try high-res
                highResAsset = AssetCatalogue.Instance.Request(hiResAssetName, false);
            }
        }

        // Fires even when no low-res model was found, so waiting code does not stall.
        LowResModelLoadedCallback();

        if (useHighRes) // if we use the highres asset, wait until it is loaded
        {
            while (!highResAsset.IsDone)
            {
                yield return 0;
            }

            if (highResAsset.Asset != null)
            {
                SetModel(highResAsset.Asset as GameObject);
            }
            else
            {
                Debug.LogError(name + " did not load the high res asset (requested asset name was: " + hiResAssetName + ")");
                // Falls back to the low-res model and then to a placeholder, so a model is always
                // shown.
                ShowUglyPlaceholder(lowResAsset.Asset as GameObject);
            }
        }
    }

    private void ShowUglyPlaceholder(GameObject lowResAsset)
    {
        //if highres asset is missing, load lowres
        if (lowResAsset != null)
        {
            SetModel(lowResAsset);
        }
        else
        {
            //if lowres is missing, load placeholder
            GameObject placeholder = Resources.Load("placeholder/placeholder_ship") as GameObject;
            SetModel(placeholder);
        }
    }

    private void DestroyModel()
    {
        if (model != null)
        {
            DestroyImmediate(model);
        }
        model = null;
    }

    public virtual void SetModel(GameObject prototype)
    {
        // The old model is removed immediately so two models never exist under this root at the
        // same time.
        DestroyModel();

        if (prototype != null)
        {
            model = Instantiate(prototype, Vector3.zero, Quaternion.identity) as GameObject;
            model.name = prototype.name;
            model.transform.parent = transform;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = Vector3.one;
        }

        // These run even when prototype is null, in which case model is null.
        BgoUtils.CleanupModelForCutscene(model);
        BgoUtils.ApplyDefaultSkin(model, true);

        var csrc = transform.GetComponentInParent<CutsceneShipRemoteControl>();
        if (csrc != null)
        {
            csrc.OnModelChange();
        }

        ModelWasSetCallback();
        // It is set after every SetModel, so it may be set more than once as the low-res and
        // high-res models arrive.
        IsAnyModelLoaded.Set();
    }
    #endregion
}
