/*
 * Hooks this component into Firebase Cloud Messaging for as long as it lives: Start subscribes the
 * token and message handlers, OnDestroy removes them, and both handlers only write to the Unity
 * log.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Messaging;
using Firebase.Analytics;

public class FireBaseMessage : MonoBehaviour {

    // Use this for initialization
    void Start() {
        try
        {
            Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
            Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
        }
        catch (System.Exception e) {
            // A failure while subscribing is reported only as an analytics event, and the
            // exception details are not logged.
            FirebaseAnalytics.LogEvent("FireBaseMessage Init Error");
        }
    }
    
    // Update is called once per frame
    void Update() {

    }

    void OnDestroy() {
        Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived -= OnMessageReceived;
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token");
    }
    
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
    }
	
}
