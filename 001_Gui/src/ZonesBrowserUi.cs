/*
 * Holds the zone list and current page for the zone browser and leaves all drawing to a derived
 * class. InjectData sorts and filters the list, recomputes the page count, then has the subclass
 * rebuild its cards, show the current page and set up page indicators, in that order. The
 * navigation methods store a new page index and call ShowPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


/// <summary>
/// Handles the ui for the zone browser window and injects zones to display
/// </summary>
public abstract class ZonesBrowserUi : MonoBehaviour
{
    protected int pages = 5;
    /// <summary>
    /// The same list object the caller passed to InjectData, so sorting and filtering it also
    /// change the caller's list.
    /// </summary>
    protected List<ZoneData> zoneDatas = new List<ZoneData>();
    protected const int ZONES_PER_PAGE = 5;

    int currentPageIndex;

    protected abstract void ShowPage(int pageNumber);

    protected abstract void SetupPageIndicators(int numberOfPages);

    protected abstract void RebuiltZoneInfos();

    public abstract void DestroyWindow();

    //----------------------------------------
    // Methods
    //----------------------------------------

    public void InjectData(List<ZoneData> newZoneData)
    {
        zoneDatas = newZoneData;
        zoneDatas.Sort(ZoneCompare);
        // Drops zones whose MaxLevel is below the player's level.
        zoneDatas.RemoveAll(zd => zd.ZoneCard.MaxLevel < Game.Me.Level);
        // 11 zones give ceil(2.2) = 3 pages; an empty list still gives 1 page.
        pages = Mathf.Max(1, Mathf.CeilToInt((zoneDatas.Count / (float)ZONES_PER_PAGE)));

        RebuiltZoneInfos();
        UpdateCurrentPage();
        SetupPageIndicators(pages);
    }

    void UpdateCurrentPage()
    {
        ShowPage(currentPageIndex);
    }

    /// <summary>
    /// Returns up to five zones starting at pageIndex * 5; with 7 zones page 1 yields indices 5 and
    /// 6, and a page past the end yields an empty list.
    /// </summary>
    protected List<ZoneData> GrabZoneDataForPage(int pageIndex)
    {
        List<ZoneData> zonesForPage = new List<ZoneData>();
        int zoneStartsAt = pageIndex * ZONES_PER_PAGE;
        for (int i = zoneStartsAt; i < zoneStartsAt + ZONES_PER_PAGE; ++i)
        {
            if (i < zoneDatas.Count)
            {
                zonesForPage.Add(zoneDatas[i]);
            }
        }
        return zonesForPage;
    }

    /// <summary>
    /// Orders first by the ZoneDataType value, then active zones by earliest end time and upcoming
    /// zones by earliest start time; any other type logs a warning and sorts as smaller.
    /// </summary>
    static int ZoneCompare(ZoneData lhs, ZoneData rhs)
    {
        if (lhs == rhs) return 0;
        if (lhs.ZoneDataType > rhs.ZoneDataType) return 1;
        if (lhs.ZoneDataType < rhs.ZoneDataType) return -1;

        if (lhs.ZoneDataType == ZoneDataType.Active)
        {
            if (((ZoneActive)lhs).EndTimeUnix > ((ZoneActive)rhs).EndTimeUnix) return 1;
            // A tie returns 0, so equal times are treated as equal by the sort.
            if (((ZoneActive)lhs).EndTimeUnix < ((ZoneActive)rhs).EndTimeUnix) return -1;
            return 0;
        }

        if (lhs.ZoneDataType == ZoneDataType.Upcoming)
        {
            if (((ZoneUpcoming)lhs).StartTimeUnix > ((ZoneUpcoming)rhs).StartTimeUnix) return 1;
            if (((ZoneUpcoming)lhs).StartTimeUnix < ((ZoneUpcoming)rhs).StartTimeUnix) return -1;
            return 0;
        }
        
        Debug.LogWarning("ZoneCompare received unknown Zone Type for comparison: " + lhs.ZoneDataType);
        return -1;
    }

    //----------------------------------------
    // Button 
    //----------------------------------------

    public void ToPrevPage()
    {
        SwitchToPage(currentPageIndex - 1);        
    }

    public void ToFirstPage()
    {
        SwitchToPage(0);
    }

    public void ToNextPage()
    {
        SwitchToPage(currentPageIndex + 1);
    }

    public void ToLastPage()
    {
        SwitchToPage(pages - 1);
    }

    /// <summary>
    /// The index is stored without a range check; the derived class keeps it in range by disabling
    /// the buttons at either end.
    /// </summary>
    void SwitchToPage(int page)
    {
        currentPageIndex = page;
        ShowPage(currentPageIndex);
    }
}
