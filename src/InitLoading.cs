/*
 * Runs the startup screen: Start launches a coroutine that shows the logo with the loading bar
 * hidden, waits two seconds, then calls CloseBanner, which applies the same display state and
 * loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class InitLoading : MonoBehaviour {

    [SerializeField]
    private BannerManager       bannerManager;

    [SerializeField]
    private bool                UseGooglePlay;
    [SerializeField]
    private bool                UseGooglePlayDelayed;

    // Use this for initialization
    void Start () {
		StartCoroutine(GameInit());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator GameInit()
    {
        

        bannerManager.ShowLogo(true);
        bannerManager.ShowLoadingBar(false);

        yield return new WaitForSeconds(2.0f);


        

        CloseBanner();
    }


    void CloseBanner() {

        Debug.Log("CloseBanner Start " + Time.realtimeSinceStartup);


        bannerManager.ShowLogo(true);
        bannerManager.ShowLoadingBar(false);

        // LoadScene with no mode replaces every open scene, so this object goes away with it.
        SceneManager.LoadScene(1);
    }


}
