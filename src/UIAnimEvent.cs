using UnityEngine;

public class UIAnimEvent : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnStartAttach()
    {
        gameObject.transform.parent.SendMessageUpwards("OnStartAttach");
    }

    public void OnFinish()
    {
        gameObject.transform.parent.SendMessageUpwards("OnFinish");
    }
}
