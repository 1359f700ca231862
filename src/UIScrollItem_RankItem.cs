/*
 * Fills one leaderboard row with a player's rank, name, score and country flag. The reusable
 * scroller base calls UpdateContent when it binds this cell to a data entry. SetRankInfo is a
 * separate entry point that shows an unranked player differently.
 */
using UnityEngine;
using ReuseScroller;
using UnityEngine.UI;

public class UIScrollItem_RankItem : BaseCell<HighscoreRankUserInfo>
{
    [SerializeField]
    private Text RankText;
	[SerializeField]
	private Text UserNameText;
	[SerializeField]
	private Text ScoreText;
	[SerializeField]
	private Image CountryFlag;

	public void SetRankInfo(HighscoreRankUserInfo info)
	{
		// A rank of 0 replaces both the rank and score numbers with "-". The name and flag are
		// still filled in.
		if(info.Rank == 0)
		{
			RankText.text = "-";
			ScoreText.text = "-";
		}
		else
		{
			RankText.text = info.Rank.ToString();
			ScoreText.text = info.Score.ToString();
		}
		
		UserNameText.text = info.UserName;

        if (CountriesFlags.countryCodes_NamesMapping.ContainsKey(info.CountryCode))
        {
            CountryFlag.sprite = CountriesFlags.LoadFlag(info.CountryCode);
        }
        else
        {
            // A code missing from the flag mapping is loaded as a sprite from Resources, using the
            // code itself as the path.
            CountryFlag.sprite = Resources.Load<Sprite>(info.CountryCode);
        }
    }

    /// <summary>
    /// Unlike SetRankInfo, this always prints the numbers, so rank 0 appears as "0".
    /// </summary>
    public override void UpdateContent(HighscoreRankUserInfo info)
    {
		RankText.text = info.Rank.ToString();
		UserNameText.text = info.UserName;
		ScoreText.text = info.Score.ToString();
        if (CountriesFlags.countryCodes_NamesMapping.ContainsKey(info.CountryCode))
        {
            CountryFlag.sprite = CountriesFlags.LoadFlag(info.CountryCode);
        }
        else
        {
            CountryFlag.sprite = Resources.Load<Sprite>(info.CountryCode);
        }
    }
} 
