/*
 * Each time the object is enabled, restarts clip 0 on the character model held as its first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

    }

    private void OnEnable()
    {
        if(transform.childCount > 0)
        {
            // Only child index 0 is checked; any other children are ignored.
            GameObject characterModel = transform.GetChild(0).gameObject;
            NinjaAnimation na = characterModel.GetComponent<NinjaAnimation>();
            // Models without NinjaAnimation are left untouched; otherwise their Animation
            // component is enabled before playback starts.
            if (na != null)
            {
                characterModel.GetComponent<Animation>().enabled = true;
                characterModel.GetComponent<NinjaAnimation>().Play(0);
            }
        }
    }

}
