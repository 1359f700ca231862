/*
 * The start, continued: the rank popups (the ranking list with its table of the points each mode
 * adds, the nickname change, the new season).
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	/// <summary>
	/// Builds the three rank popups and registers each with the manager through Popup, so each is
	/// wired, hidden and given a close button. The ranking popup gets its scroll view with a wired
	/// RankItem template, plus a score table with eight rows, TagMatch2 to TagMatch9, each labelled
	/// like "3 vs 3" and holding an empty Score label. The nickname popup binds OK and cancel, and
	/// the new season popup binds only OK.
	/// </summary>
	static void BuildRankPopups(UIPopupManager popups)
	{
		Transform parent = popups.transform;
		UIPopup_Ranking ranking = Child<UIPopup_Ranking>(parent, "Pop_Rank");
		Label(ranking.transform, "RankingTitle", "", 909);
		UIScrollView_Rank rankList = Child<UIScrollView_Rank>(ranking.transform, "RankList");
		Wire(Child<UIScrollItem_RankItem>(rankList.transform, "RankItem"));
		Set(ranking, "scrollViewRank", rankList);
		UIRankScoreInfo scoreInfo = Child<UIRankScoreInfo>(ranking.transform, "RankScoreInfo");
		GameObject tagMatchScore = Node("TagMatchScore", scoreInfo.transform);
		for (int size = 2; size <= 9; size++)
		{
			GameObject row = Node("TagMatch" + size, tagMatchScore.transform);
			Label(row.transform, "Mode", size + " vs " + size);
			Label(row.transform, "Score", "");
		}
		Set(scoreInfo, "TagMatchScore", tagMatchScore);
		Set(ranking, "rankScoreInfo", Wire(scoreInfo));
		Set(popups, "Pop_Rank", Popup(ranking));

		UIPopup_ChangeNickName nickName = Child<UIPopup_ChangeNickName>(parent, "Pop_ChangeNickName");
		OnClick(Node("NickName_OK", nickName.transform), nickName.OnOK);
		OnClick(Node("NickName_Cancel", nickName.transform), nickName.OnCancel);
		Set(popups, "Pop_ChangeNickName", Popup(nickName));

		UIPopup_NewSeason newSeason = Child<UIPopup_NewSeason>(parent, "Pop_NewSeason");
		OnClick(Node("NewSeason_OK", newSeason.transform), newSeason.OnOK);
		Set(popups, "Pop_NewSeason", Popup(newSeason));
	}
}
