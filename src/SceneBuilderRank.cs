/*
 * The start, continued: the rank popups (the ranking list, the nickname change, the new season).
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildRankPopups(UIPopupManager popups)
	{
		Transform parent = popups.transform;
		UIPopup_Ranking ranking = Child<UIPopup_Ranking>(parent, "Pop_Rank");
		UIScrollView_Rank rankList = Child<UIScrollView_Rank>(ranking.transform, "RankList");
		Wire(Child<UIScrollItem_RankItem>(rankList.transform, "RankItem"));
		Set(ranking, "scrollViewRank", rankList);
		Set(popups, "Pop_Rank", Popup(ranking));

		Set(popups, "Pop_ChangeNickName", Popup<UIPopup_ChangeNickName>(parent, "Pop_ChangeNickName"));
		Set(popups, "Pop_NewSeason", Popup<UIPopup_NewSeason>(parent, "Pop_NewSeason"));
	}
}
