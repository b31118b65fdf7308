/*
 * Shows the zone browser as a horizontal strip of zone cards that slides between pages of five,
 * with page-indicator toggles and first, prev, next and last buttons. The base class drives it
 * through RebuiltZoneInfos, SetupPageIndicators and ShowPage, and ShowPage keeps the indicator,
 * the button states and the strip position in step. While the window exists, the old interface is
 * switched off by a ToggleOldUi message, and OnDestroy switches it back on.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Text = UnityEngine.UI.Text; // Necessary to prevent conflicts with fTextManager

using Color = UnityEngine.Color; // Necessary to prevent conflicts with System.Drawing.Color

using TMPro;


public class ZonesBrowserUgui : ZonesBrowserUi
{
    private const int ZONE_INFO_WIDTH = 194;

    [SerializeField] private GameObject ZoneInfosParent;
    [SerializeField] private GameObject pageIndicatorsParent;
    [SerializeField] private Button nextPageButton, prevPageButton, firstPageButton, lastPageButton;
    [SerializeField] private TextMeshProUGUI windowHeaderText;

    /// <summary>
    /// Id of the slide tween in flight, so the next page change can cancel it before starting its
    /// own.
    /// </summary>
    int runningTween;

	//----------------------------------------
	// Unity-Methods
	//----------------------------------------

    protected void Awake()
    {
        // Runs before any data arrives, while pages still holds the base default of 5, so page 0
        // leaves next and last enabled and prev and first disabled until InjectData recomputes the
        // count.
        SetupPageIndicators(1);
        UpdateNavButtonStates(0);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, false);

        windowHeaderText.text = Gui.BsgoLocalization.Get("%$bgo.zone_browser.window_header%").ToUpper();
    }

    protected void OnDestroy()
    {
        FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, true);
    }

    public override void DestroyWindow()
    {
        DestroyImmediate(gameObject);
    }

    //----------------------------------------
    // Base-Class Implementation
    //----------------------------------------

    protected override void ShowPage(int pageNumber)
    {
        SelectPageIndicator(pageNumber);
        UpdateNavButtonStates(pageNumber);
        ShowZones(pageNumber);
    }

    void ShowZones(int pageNumber)
    {
        RectTransform rectTransform = (RectTransform)ZoneInfosParent.transform;
        float currentOffset = rectTransform.offsetMin.x;
        // Each page spans five cards of 194 units, so page 2 gives a target left offset of -1940.
        float goalOffset = -pageNumber*ZONE_INFO_WIDTH * 5;
        // Cancelling first keeps an earlier tween from still writing offsetMin while the new one
        // runs after quick clicks.
        LeanTween.cancel(runningTween);
        runningTween = LeanTween.value(gameObject, (val, ratio) => RepositionCallback(val, ratio), currentOffset, goalOffset, 0.3f).setEase(LeanTweenType.easeOutQuart).id;
    }

    void RepositionCallback(float val, float ratio)
    {
        RectTransform rectTransform = (RectTransform)ZoneInfosParent.transform;
        rectTransform.offsetMin = new Vector2(val, 0);
    }

    protected override void RebuiltZoneInfos()
    {
        foreach (Transform child in ZoneInfosParent.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (ZoneData data in zoneDatas)
        {
            ZonesBrowserZoneInfoUi zoneInfo = UguiTools.CreateChild<ZonesBrowserZoneInfoUi>("ZonesBrowser/ZonesBrowserZoneInfoUgui", ZoneInfosParent.transform);
            zoneInfo.SetZoneData(data);
        }

        // Pads the strip to whole pages with empty fill slots; for example 7 zones give 5 - 2 = 3
        // fill slots, ten slots in all.
        int dummyElements = ZONES_PER_PAGE - (zoneDatas.Count % ZONES_PER_PAGE);
        for (int i = 0; i < dummyElements; ++i)
        {
            UguiTools.CreateChild("ZonesBrowser/ZonesBrowserZoneInfoFillSlotUgui", ZoneInfosParent.transform);    
        }
    }

    void UpdateNavButtonStates(int pageNumber)
    {
        // With pages = 3, page 2 disables next and last, and page 0 disables prev and first.
        nextPageButton.interactable = lastPageButton.interactable = (pageNumber < pages - 1);
        prevPageButton.interactable = firstPageButton.interactable = (pageNumber > 0);
    }

    protected override void SetupPageIndicators(int numberOfPages)
    {
        // Passing true also finds toggles on inactive objects, since the parent is hidden when
        // there is only one page.
        Toggle[] toggles = pageIndicatorsParent.GetComponentsInChildren<Toggle>(true);

        // Start at 1 to preserve the first prefab toggle
        for (int i = 1; i < toggles.Length; i++)
        {
            // DestroyImmediate rather than Destroy, so the removed toggles are gone before the
            // later GetComponentsInChildren calls in the same frame count them.
            DestroyImmediate(toggles[i].gameObject);
        }

        if (toggles[0] == null)
        {
            Debug.LogError("No toggle found for page indicators synchronization");
            return;
        }

        for (int i = 1; i < numberOfPages; i++)
        {
            // Each extra indicator is a copy of the kept first toggle; SetParent with false keeps
            // its local layout under the parent.
            GameObject toggleInstance = Instantiate(toggles[0].gameObject);
            toggleInstance.transform.SetParent(pageIndicatorsParent.transform, false);
        }

        SetPageIndicatorActive(0);
        pageIndicatorsParent.SetActive(numberOfPages > 1);
    }

    void SelectPageIndicator(int pageNumber)
    {
        Toggle[] toggles = pageIndicatorsParent.GetComponentsInChildren<Toggle>(true);

        if (pageNumber < toggles.Length)
        {
            SetPageIndicatorActive(pageNumber);
        }
        else
        {
            Debug.LogError("Wanted to switch to " + pageNumber + " but we only got " + toggles.Length + " toggles");
        }
    }

    private void SetPageIndicatorActive(int pageIndex)
    {
        Toggle[] toggles = pageIndicatorsParent.GetComponentsInChildren<Toggle>(true);

        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = (i == pageIndex);
        }
    }
}
