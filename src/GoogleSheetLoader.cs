/*
 * Downloads one sheet of a shared spreadsheet as CSV text and hands the text to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GoogleSheetLoader : MonoBehaviourSingleton<GoogleSheetLoader>
{
    [SerializeField] string DocName;
    [SerializeField] string SheetName;

    public void LoadData(System.Action<string> callback)
    {
        StartCoroutine(DownloadCSVCoroutine(DocName, SheetName, callback));
    }

    /// <summary>
    /// The gid parameter picks a sheet only when sheetId is given. On a download error the callback
    /// gets null instead of text, so every callback must handle null.
    /// </summary>
    System.Collections.IEnumerator DownloadCSVCoroutine(string docId, string sheetId, System.Action<string> callback)
    {
        string url = "https://docs.google.com/spreadsheets/d/" + docId + "/export?format=csv";
        if (!string.IsNullOrEmpty(sheetId))
        {
            url += "&gid=" + sheetId;
        }

        WWWForm form = new WWWForm();
        WWW download = new WWW(url, form);

        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            Debug.Log("Error downloading: " + download.error);
            callback.Invoke(null);
        }
        else
        {
            callback.Invoke(download.text);
        }
    }
}
