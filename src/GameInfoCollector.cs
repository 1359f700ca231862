/*
 * Reports a player state code to a remote server. RequestGameState starts a coroutine that POSTs
 * the code as a form field named type to the sendState endpoint. The object survives scene loads
 * so a request can finish across scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GameInfoCollector : MonoBehaviourSingleton<GameInfoCollector>
{
    [SerializeField]
    private string GameCode;

    [SerializeField]
    private RankServerType serverType;

    private enum RankServerType
    {
        Server_Test,
        Server_Main
    }

    private string ServerAddress = "";

    // Use this for initialization
    void Start()
    {
        // Keeps this object and its running request coroutines alive when scenes change.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    
    // 유저 접속 상태 보내기
    public void RequestGameState(int type)
    {
        // The request is started and the method returns at once; the caller gets no result.
        StartCoroutine(RequestGameStateWWW(type));
    }

    private IEnumerator RequestGameStateWWW(int type)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);

        // The endpoint is ServerAddress with sendState appended directly, so the address must end
        // with its own slash.
        UnityWebRequest www = UnityWebRequest.Post(ServerAddress + "sendState", form);
        // The coroutine ends when the request completes, and neither the response nor any error is
        // read.
        yield return www.SendWebRequest();
        www.Dispose();
    }
}
