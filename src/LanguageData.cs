/*
 * Pairs an ID with an array of LanguageInfo, each holding text and a font size.
 */
using UnityEngine;


public class LanguageInfo
{
    public string Text;
    public int FontSize;
}

public class LanguageData
{
    public int ID;
    public LanguageInfo[] Data;
}
