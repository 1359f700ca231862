/*
 * Adapts the reusable scroller to the leaderboard. SetRankInfo hands over the list of entries, and
 * UpdateRankInfo makes the base controller redraw them. Callbacks registered through
 * SetPageCallback are invoked when the base reports an empty item before or after the data.
 */
using UnityEngine;
using System.Collections.Generic;
using ReuseScroller;

public class UIScrollView_Rank : BaseController<HighscoreRankUserInfo>
{
    private System.Action requestPrevPage;
    private System.Action requestNextPage;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

	public void InitList()
	{
	}

    public void SetPageCallback(System.Action prev, System.Action next)
    {
        requestPrevPage = prev;
        requestNextPage = next;
    }

	public void SetRankInfo(List<HighscoreRankUserInfo> rankUserList)
	{
		// This only replaces the data. The view redraws once UpdateRankInfo is called.
		CellData = rankUserList;
	}
    public void UpdateRankInfo()
    {
        UpdateData();
    }

    /// <summary>
    /// Forwards to the callback stored by SetPageCallback, and does nothing if none was set.
    /// SetEmptyItemNext works the same way for the next page.
    /// </summary>
    protected override void SetEmptyItemPrev()
    {
        if (requestPrevPage != null)
            requestPrevPage();
    }

    protected override void SetEmptyItemNext()
    {
        if (requestNextPage != null)
            requestNextPage();
    }
}
