/*
 * Plain record for one ranking entry: user key, display name, country code, rank and score.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class HighscoreRankUserInfo
{
	public string UserKey;

	public string UserName;

	public string CountryCode;

	public int Rank;

	public int Score;
}
