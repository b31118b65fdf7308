/*
 * Drives a 3D avatar editor: once a faction is given and the avatar card data reports loaded, it
 * spawns a human or cylon avatar, fills propertyAnchor with one stepper row per customizable
 * property, and rebuilds those rows whenever the avatar is recreated. Each row tracks its
 * displayed position in a closure, while the real change goes through HumanChangeItem or
 * CylonChangeItem, which step the avatar's stored value via ChangeItem between Lock and Unlock.
 * Hair and beard materials share one color index. The avatarLoaded flag is cleared for each new
 * avatar and set again by its load callback, which also unlocks the controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gui;
using UnityEngine;
using UnityEngine.UI;


public abstract class AvatarWindow : MonoBehaviour, ILoadable
{
    private const string CUSTOMIZE_PROPERTY_PREFAB = "CharacterMenu/CustomizeAvatarOption";

    protected Avatar avatar;
    public GameObject cameraCylon;
    public GameObject cameraHuman;


    protected Faction faction;
    public Toggle femaleToggleButton;
    private Gender gender;
    public GameObject genderPanel;

    /// <summary>
    /// Number of hair material variants; the initial 5 is overwritten with the queried count each
    /// time CreateHuman runs.
    /// </summary>
    private int humanHairbeardMatCount = 5;
    /// <summary>
    /// Shared color position for hair and beard materials; -1 means no step yet, so the first
    /// forward step lands on 0. CreateHuman does not reset it, so it carries over across gender
    /// switches.
    /// </summary>
    private int humanHairbeardMatIndex = -1;
    public GameObject lightCylon;
    public GameObject lightHuman;
    public Toggle maleToggleButton;
    public Transform propertyAnchor;

    /// <summary>
    /// Cleared whenever a new avatar is spawned and set from its load callback; returned by
    /// IsLoaded, and the creation window's Resize checks it to decide whether to keep the controls
    /// locked.
    /// </summary>
    protected readonly Flag avatarLoaded = new Flag();
    protected abstract void Localize();
    protected abstract IEnumerator Resize();

    public Flag IsLoaded
    {
        get { return avatarLoaded; }
    }

    /// <summary>
    /// Toggles report both on and off changes; the handlers ignore the off event so a gender switch
    /// rebuilds the avatar once.
    /// </summary>
    protected virtual void Start()
    {
        femaleToggleButton.onValueChanged.AddListener(OnFemaleSelected);
        maleToggleButton.onValueChanged.AddListener(OnMaleSelected);
    }

    public void OnRoomPrefabLoaded(Faction faction)
    {
        this.faction = faction;

        // Only the pair for the given faction is switched on; nothing here switches the other pair
        // off.
        if (faction == Faction.Colonial)
        {
            lightHuman.SetActive(true);
            cameraHuman.SetActive(true);
        }
        else if (faction == Faction.Cylon)
        {
            lightCylon.SetActive(true);
            cameraCylon.SetActive(true);
        }
        else
        {
            Debug.LogError("Invalid faction in character creation: " + faction);
        }

        // Init is wired to run once this flag, which depends on StaticCards.Avatar, reports
        // loaded, so no avatar is built before that card data is ready.
        var avatarFlag = new Flag();
        avatarFlag.Depend(new ILoadable[] { StaticCards.Avatar });
        avatarFlag.Set();
        avatarFlag.IsLoaded.AddHandler(Init);

        // Runs immediately rather than waiting for the card data; faction is already stored so
        // subclasses can choose texts by it.
        Localize();
    }

    private void Update()
    {
        // The avatar needs per-frame Update calls from its host; it stays null until Init creates
        // the first one.
        if (avatar != null)
        {
            avatar.Update();
        }
    }

    protected void LockUi(bool locked)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so controls
        // under a hidden panel, such as the gender panel for cylons, are left as they are.
        foreach (var selectable in GetComponentsInChildren<Selectable>())
        {
            selectable.interactable = !locked;
        }
    }

    /// <summary>
    /// Assigned as loadedCallback of every avatar created here: marks the window loaded and
    /// re-enables all active controls.
    /// </summary>
    protected virtual void OnAvatarLoaded()
    {
        avatarLoaded.Set();
        LockUi(false);
    }

    protected CustomizeAvatarOption CreateCustomizeUiElement()
    {
        return UguiTools.CreateChild<CustomizeAvatarOption>(CUSTOMIZE_PROPERTY_PREFAB, propertyAnchor);
    }

    private void OnFemaleSelected(bool selected)
    {
        if (!selected)
        {
            return;
        }

        if (avatar == null)
        {
            Debug.LogError("[AvatarWindow.OnFemaleSelected] avatar is NULL");
            return;
        }
        // Must be set before CreateHuman, because HumanCustomize reads this field to decide
        // whether to add the beard row.
        gender = Gender.Female;
        // Destroy current avatar.
        avatar.Destroy();
        CreateHuman("female");
    }

    private void OnMaleSelected(bool selected)
    {
        if (!selected)
        {
            return;
        }

        if (avatar == null)
        {
            Debug.LogError("[AvatarWindow.OnMaleSelected] avatar is NULL");
            return;
        }
        gender = Gender.Male;
        // Destroy current avatar.
        avatar.Destroy();
        CreateHuman("male");
    }

    private void CreateHuman(string gender)
    {
        // Cleared before the new avatar exists so IsLoaded stays false until its loadedCallback
        // fires.
        avatarLoaded.Unset();

        avatar = AvatarSelector.Create("human", gender, Vector3.zero, Quaternion.identity);
        avatar.loadedCallback = OnAvatarLoaded;

        AvatarSelector.ClearAvatar(avatar);
        // Rows are rebuilt for each new avatar since the human row sizes are queried from its race
        // and sex.
        HumanCustomize();

        humanHairbeardMatCount = AvatarSelector.GetPropertyCount(avatar.Race, avatar.Sex, AvatarInfo.GetMaterialFromItem("hair"));

        // The gender panel is shown only for humans; CreateCylon hides it.
        genderPanel.SetActive(true);
    }

    private void CreateCylon()
    {
        avatarLoaded.Unset();

        var rotation = Quaternion.AngleAxis(57.29578f, Vector3.up);
        avatar = AvatarSelector.Create("cylon", "centurion", Vector3.zero, rotation);
        avatar.loadedCallback = OnAvatarLoaded;
        AvatarSelector.ClearAvatar(avatar);
        CylonCustomize();
        genderPanel.SetActive(false);
    }

    protected static string GetTextForProp(string prop)
    {
        // Property keys map to localization ids; a key not listed leaves id null for the lookup.
        // Cylon keys arrive as part and type joined by an underscore, e.g. "head" and "style" give
        // "head_style".
        string id = null;
        switch (prop)
        {
            case "hair":
                id = "bgo.gui_avatar_human.label";
                break;
            case "hair_color":
                id = "bgo.gui_avatar_human.label_2";
                break;
            case "head":
                id = "bgo.gui_avatar_human.label_3";
                break;
            case "skin":
                id = "bgo.gui_avatar_human.label_4";
                break;
            case "suit":
                id = "bgo.gui_avatar_human.label_5";
                break;
            case "helmet":
                id = "bgo.gui_avatar_human.label_6";
                break;
            case "glasses":
                id = "bgo.gui_avatar_human.label_7";
                break;
            case "beard":
                id = "bgo.gui_avatar_human.beard_label";
                break;
            case "head_style":
                id = "bgo.gui_avatar_cylon.label_7";
                break;
            case "head_color":
                id = "bgo.gui_avatar_cylon.label_6";
                break;
            case "arms_style":
                id = "bgo.gui_avatar_cylon.label";
                break;
            case "arms_color":
                id = "bgo.gui_avatar_cylon.label_2";
                break;
            case "body_style":
                id = "bgo.gui_avatar_cylon.label_3";
                break;
            case "body_color":
                id = "bgo.gui_avatar_cylon.label_4";
                break;
            case "legs_style":
                id = "bgo.gui_avatar_cylon.label_5";
                break;
            case "legs_color":
                id = "bgo.gui_avatar_cylon.beard_label";
                break;
        }
        return BsgoLocalization.Get(id);
    }

    protected virtual void Init()
    {
        switch (faction)
        {
            case Faction.Colonial:
                // Colonials always start with a male avatar.
                CreateHuman("male");
                // Preload female avatar assets.
                Avatar.LoadObj("human", "female");
                break;
            case Faction.Cylon:
                CreateCylon();
                break;
            default:
                Debug.LogError("Invalid faction in character creation: " + faction);
                break;
        }

        // Resize is started in every case, including the invalid-faction one.
        StartCoroutine(Resize());
    }

    private void HumanMakeButtonsForProp(string prop, CustomizeAvatarOption uiElement)
    {
        // currentIndex is captured by both listeners, so each row keeps its own displayed position
        // apart from the avatar's real index. With size 5: right from 4 gives 0, shown "1 / 5";
        // left from 0 gives (0 - 1 + 5) % 5 = 4, shown "5 / 5". size must be above zero or the
        // modulo throws DivideByZeroException.
        var currentIndex = 0;
        var size = AvatarSelector.GetPropertyCount(avatar.Race, avatar.Sex, prop);

        uiElement.UpdateIndex(1, size);
        uiElement.propertyNameText.text = GetTextForProp(prop);

        uiElement.rightButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex + 1) % size;
            HumanChangeItem(prop, true);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });

        uiElement.leftButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex - 1 + size) % size;
            HumanChangeItem(prop, false);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });
    }

    private void HumanMakeButtonsForProp(string prop, string subProp1, string subProp2, CustomizeAvatarOption uiElement)
    {
        var currentIndex = 0;
        // The counter is sized by subProp1 only, yet both sub-properties step on each click: hair
        // then beard material for hair_color, faces then hands texture for skin.
        var size = AvatarSelector.GetPropertyCount(avatar.Race, avatar.Sex, subProp1);

        uiElement.UpdateIndex(1, size);
        uiElement.propertyNameText.text = GetTextForProp(prop);

        uiElement.rightButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex + 1) % size;
            HumanChangeItem(subProp1, true);
            HumanChangeItem(subProp2, true);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });

        uiElement.leftButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex - 1 + size) % size;
            HumanChangeItem(subProp1, false);
            HumanChangeItem(subProp2, false);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });
    }

    private void ClearCustomizeButtons()
    {
        foreach (var child in propertyAnchor)
        {
            Destroy(((Transform) child).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching now leaves the anchor
        // empty for the rows created right after.
        propertyAnchor.DetachChildren();
    }

    protected void HumanCustomize()
    {
        ClearCustomizeButtons();

        // Creation order here is the row order under propertyAnchor.
        HumanMakeButtonsForProp("hair", CreateCustomizeUiElement());
        HumanMakeButtonsForProp("hair_color", AvatarInfo.GetMaterialFromItem("hair"), AvatarInfo.GetMaterialFromItem("beard"),
                                CreateCustomizeUiElement());
        HumanMakeButtonsForProp("head", CreateCustomizeUiElement());
        HumanMakeButtonsForProp("skin", AvatarInfo.GetTextureFromItem("faces"), AvatarInfo.GetTextureFromItem("hands"), CreateCustomizeUiElement());
        HumanMakeButtonsForProp("suit", CreateCustomizeUiElement());
        HumanMakeButtonsForProp("helmet", CreateCustomizeUiElement());
        HumanMakeButtonsForProp("glasses", CreateCustomizeUiElement());

        if (gender == Gender.Male)
        {
            HumanMakeButtonsForProp("beard", CreateCustomizeUiElement());
        }
    }

    private void CylonMakeButtonsForProp(string prop, string propType, int size, CustomizeAvatarOption uiElement)
    {
        // Unlike the human rows, size is fixed by the caller instead of being queried.
        var currentIndex = 0;

        uiElement.UpdateIndex(1, size);
        uiElement.propertyNameText.text = GetTextForProp(prop + "_" + propType);

        uiElement.rightButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex + 1) % size;
            CylonChangeItem(propType, prop, true);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });

        uiElement.leftButton.onClick.AddListener(() =>
        {
            currentIndex = (currentIndex - 1 + size) % size;
            CylonChangeItem(propType, prop, false);
            uiElement.UpdateIndex(currentIndex + 1, size);
        });
    }

    private void CylonChangeItem(string propType, string property, bool next)
    {
        // All changes for one click happen between Lock and Unlock, and UpdateMaterials reapplies
        // the result at the end.
        avatar.Lock();

        // CylonCustomize only passes "style" and "color"; "style" advances the material and, when
        // that call returns true, also changes the item and bumps the items version.
        if (propType == "item")
        {
            ChangeItem(property, next);
            AvatarCylonCustomizer.UpdateItemsVersion();
        }
        else if (propType == "color")
        {
            AvatarCylonCustomizer.NextItemColor(property, next);
        }
        else if (propType == "texture")
        {
            AvatarCylonCustomizer.NextItemMaterial(property, next);
        }
        else if (propType == "style")
        {
            var changeItems = AvatarCylonCustomizer.NextItemMaterial(property, next);
            if (changeItems)
            {
                ChangeItem(property, next);
                AvatarCylonCustomizer.UpdateItemsVersion();
            }
        }
        AvatarCylonCustomizer.UpdateMaterials();

        avatar.Unlock();
    }

    protected void CylonCustomize()
    {
        ClearCustomizeButtons();

        // These fixed counts only drive the displayed counter; the actual stepping is done by
        // AvatarCylonCustomizer. Styles have 8 per part except 2 for legs, colors 5.
        CylonMakeButtonsForProp("head", "style", 8, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("head", "color", 5, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("arms", "style", 8, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("arms", "color", 5, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("body", "style", 8, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("body", "color", 5, CreateCustomizeUiElement());

        CylonMakeButtonsForProp("legs", "style", 2, CreateCustomizeUiElement());
        CylonMakeButtonsForProp("legs", "color", 5, CreateCustomizeUiElement());
    }

    private void HumanChangeItem(string property, bool next)
    {
        // Empty names can come from the material and texture lookups used by the paired rows; they
        // return before the avatar is locked.
        if (property.Length == 0)
        {
            return;
        }

        avatar.Lock();

        // Only the hair material moves the shared index, wrapping within 0..count-1: with count 5,
        // next from -1 gives 0 and previous from -1 gives -2, wrapped to 4. The beard material,
        // stepped next by hair_color, reuses that value, so both colors stay matched.
        if ((AvatarInfo.GetMaterialsOfRace(avatar.Race).Contains(property)) && (AvatarInfo.GetItemFromMaterial(property) == "hair"))
        {
            if (next)
            {
                humanHairbeardMatIndex++;
            }
            else
            {
                humanHairbeardMatIndex--;
            }
            if (humanHairbeardMatIndex < 0)
            {
                humanHairbeardMatIndex = humanHairbeardMatCount - 1;
            }
            if (humanHairbeardMatIndex > (humanHairbeardMatCount - 1))
            {
                humanHairbeardMatIndex = 0;
            }
        }

        ChangeItem(property, next);

        // Materials and textures stop here; an item change goes on to reapply the dependent
        // materials and textures for the new item.
        if (!AvatarInfo.IsItem(avatar.Race, property))
        {
            avatar.Unlock();
            return;
        }

        foreach (var material in AvatarInfo.GetMaterialsOfRace(avatar.Race))
        {
            var item = AvatarInfo.GetItemFromMaterial(material);
            var itemProperty = avatar.GetProperty(item);

            // Materials of items currently set to an "empty" variant are skipped.
            if (itemProperty.Contains("empty"))
            {
                continue;
            }

            if (item == property)
            {
                var currentMaterialIndex = AvatarSelector.GetPropertyIndex(avatar.Race, avatar.Sex, material, avatar.GetProperty(material));

                // Hair and beard take the shared color index instead of their own stored one.
                if ((item == "hair") || (item == "beard"))
                {
                    currentMaterialIndex = humanHairbeardMatIndex;
                }

                var materialFile = AvatarSelector.GetProperty(avatar.Race, avatar.Sex, material, itemProperty, currentMaterialIndex);
                avatar.SetProperty(material, materialFile);
            }
        }

        foreach (var material in AvatarInfo.GetTexturesOfRace(avatar.Race))
        {
            var currentMaterialIndex = AvatarSelector.GetPropertyIndex(avatar.Race, avatar.Sex, material, avatar.GetProperty(material));
            // Every race texture is reapplied at its current index with an empty key after the
            // item change.
            var materialFile = AvatarSelector.GetProperty(avatar.Race, avatar.Sex, material, string.Empty, currentMaterialIndex);
            avatar.SetProperty(material, materialFile);
        }

        avatar.Unlock();
    }

    private void ChangeItem(string property, bool next)
    {
        var propertyCount = AvatarSelector.GetPropertyCount(avatar.Race, avatar.Sex, property);
        // Index of the avatar's current value, stepped by one and wrapped: with count 3, next from
        // 2 gives 3, reset to 0; previous from 0 gives -1, set to 2.
        var currentResIndex = AvatarSelector.GetPropertyIndex(avatar.Race, avatar.Sex, property, avatar.GetProperty(property));

        if (next)
        {
            currentResIndex++;
        }
        else
        {
            currentResIndex--;
        }

        if (currentResIndex == propertyCount)
        {
            currentResIndex = 0;
        }
        else if (currentResIndex < 0)
        {
            currentResIndex = propertyCount - 1;
        }

        // For hair and beard materials the stepped index is discarded in favor of the shared one
        // HumanChangeItem has just updated.
        if (AvatarInfo.GetMaterialsOfRace(avatar.Race).Contains(property))
        {
            var item = AvatarInfo.GetItemFromMaterial(property);
            if ((item == "hair") || (item == "beard"))
            {
                currentResIndex = humanHairbeardMatIndex;
            }
        }

        // The file lookup is keyed by the avatar's current value for the item this property maps
        // to, so the chosen file fits what is worn.
        var key = avatar.GetProperty(AvatarInfo.GetItemFromMaterial(property));
        var file = AvatarSelector.GetProperty(avatar.Race, avatar.Sex, property, key, currentResIndex);
        avatar.SetProperty(property, file);
    }
}
