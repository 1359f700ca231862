using UnityEngine;

public class UILobby : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public virtual void Init() {
    }

    public virtual void ChangePage(UIMain.UIPage page) {
    }

    public virtual void OnMessage(UIMessage message) {
    }

}
