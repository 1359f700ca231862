/*
 * Loads tuning values at most once per clock hour and pushes them into the GameConfig singleton.
 * StartLoadGameConfig compares the current hour count with the one saved in PlayerPrefs. On a new
 * hour it asks GoogleSheetLoader for the sheet text and caches it; otherwise it reuses the cached
 * text. Either way the text goes through SetGameConfig. That method uses ParseData to turn the CSV
 * into one dictionary per row, then passes each Config/Value pair to CheckConfig, which applies
 * only the keys it knows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class GameConfigDownloader : MonoBehaviourSingleton<GameConfigDownloader>
{
    /// <summary>
    /// Splits on a comma only when an even number of double quotes follows it, so commas inside
    /// quoted cells stay in the cell; a,"b,c" splits into a and "b,c".
    /// </summary>
    public static readonly string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    /// <summary>
    /// Accepts CRLF, LFCR, LF and CR line endings, so the same sheet text splits into rows
    /// whichever endings it uses.
    /// </summary>
    public static readonly string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    public static readonly char[] TRIM_CHARS = { '\"' };

    void Start()
    {

    }

    private void Update()
    {

    }

    public void StartLoadGameConfig()
    {
        // 非同步的game config
        int loadTime = PlayerPrefs.GetInt("LoadGameConfigTime", 0);
        TimeSpan ts = DateTime.Now.ToLocalTime() - new DateTime(2019, 1, 1, 0, 0, 0, 0).ToLocalTime();
        int timestamp = (int)ts.TotalSeconds;
        // Whole hours since a fixed epoch: 7199 seconds gives 1 and 7200 gives 2, so a new
        // download is requested only when this differs from the hour last saved.
        timestamp = timestamp / 3600;
        if (timestamp != loadTime)
        {
            // The text and the hour are saved only when the loader calls back with text, after the
            // config has been applied, so until then each call requests the sheet again.
            MonoBehaviourSingleton<GoogleSheetLoader>.instance.LoadData((data) =>
            {
                if (data == null)
                    return;
                SetGameConfig(data);
                PlayerPrefs.SetString("GameConfigStringData", data);
                PlayerPrefs.SetInt("LoadGameConfigTime", timestamp);
            });

        }
        else
        {
            string data = PlayerPrefs.GetString("GameConfigStringData", "");
            // An empty cache means nothing has been saved yet; no config is applied and GameConfig
            // keeps its current values.
            if (data.Length > 0)
                SetGameConfig(data);
        }
    }

    private void SetGameConfig(string configData)
    {
        List<Dictionary<string, string>> dataList = ParseData(configData);

        // A null list means parsing threw; rows that lack either the Config or the Value column
        // are skipped.
        if (dataList != null)
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                if (dataList[i].ContainsKey("Config") && dataList[i].ContainsKey("Value"))
                {
                    CheckConfig(dataList[i]["Config"].ToString(), dataList[i]["Value"].ToString());
                }
            }
        }
    }
    /// <summary>
    /// Every value must parse as a float, with a dot whatever the device's culture, and is
    /// truncated to int, so 12.7 sets 12; non-numeric
    /// values and unknown keys change nothing. Battle and WorldTour pass 0 as the second argument,
    /// while each TagMatch key passes its team size, e.g. RankScore_Mode_TagMatch3VS3 sets the
    /// score for size 3.
    /// </summary>
    private void CheckConfig(string readKey, string readValue)
    {
        float floatValue = 0f;

        if (Single.TryParse(readValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatValue) == true)
        {
            if (string.Compare(readKey, "RankScore_Mode_Battle") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_Battle, 0, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_WorldTour") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_WorldTour, 0, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch2VS2") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 2, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch3VS3") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 3, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch4VS4") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 4, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch5VS5") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 5, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch6VS6") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 6, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch7VS7") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 7, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch8VS8") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 8, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "RankScore_Mode_TagMatch9VS9") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.SetRankScore(GameManager.GameMode.Mode_TagMatch, 9, (int)floatValue);
                return;
            }
            if (string.Compare(readKey, "MaxRankPage") == 0)
            {
                MonoBehaviourSingleton<GameConfig>.instance.RankingMaxPage = (int)floatValue;
                return;
            }
            if (string.Compare(readKey, "UseGifShare") == 0)
            {
                // Truncation makes 1.5 count as 1 and turn sharing on; any other number, such as 0
                // or 2, turns it off.
                if ((int)floatValue == 1)
                {
                    MonoBehaviourSingleton<GameConfig>.instance.IsUseGifShare = true;
                    return;
                }
                MonoBehaviourSingleton<GameConfig>.instance.IsUseGifShare = false;
                return;
            }
        }
    }

    /// <summary>
    /// Treats the first line as the header and each later line as a row keyed by the header cells.
    /// Returns an empty list for text with fewer than two lines, and null if splitting throws, for
    /// example on null text.
    /// </summary>
    private List<Dictionary<string, string>> ParseData(string fileContent)
    {
        List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>();

        try
        {
            string[] lines = Regex.Split(fileContent, LINE_SPLIT_RE);
            if (lines.Length <= 1)
                return dataList;

            string[] header = Regex.Split(lines[0], SPLIT_RE);

            for (int i = 1; i < lines.Length; i++)
            {
                string[] values = Regex.Split(lines[i], SPLIT_RE);

                // The first row whose first cell is empty ends parsing, so a trailing blank line
                // and every row after it are dropped.
                if (values.Length == 0 || values[0] == "")
                    break;

                Dictionary<string, string> entry = new Dictionary<string, string>();

                // Cells beyond the header, or header columns the row lacks, are ignored, so a
                // short row gives a smaller dictionary.
                for (int j = 0; j < header.Length && j < values.Length; j++)
                {
                    // Strips outer quotes, turns a literal backslash-n into a newline, strips
                    // quotes again and then removes every remaining backslash.
                    string value = values[j].TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\n", "\n").TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
                    entry[header[j]] = value;
                }

                dataList.Add(entry);
            }
        }
        catch (System.Exception)
        {
            return null;
        }

        return dataList;
    }
}
