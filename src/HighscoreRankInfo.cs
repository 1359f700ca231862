/*
 * Holds one page of a highscore ranking: the ranked users on the page, the current page number and
 * the last page number.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class HighscoreRankInfo
{
	public List<HighscoreRankUserInfo> rankUserList = new List<HighscoreRankUserInfo>();

	public int pageCurrent;

	public int pageMax;
}
