/*
 * Shows up to three score slots. SetWinningScore turns on one base per point needed to win, and
 * ScoreCheck turns on one marker per point earned. Each call sets all three objects, so it
 * replaces whatever the previous call showed.
 */
using UnityEngine;

public class SC_ScoreUIManager : MonoBehaviour {

    public GameObject ScoreUI1;
    public GameObject ScoreUI2;
    public GameObject ScoreUI3;

    public GameObject ScoreUIBase1;
    public GameObject ScoreUIBase2;
    public GameObject ScoreUIBase3;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Only 1 to 3 are handled, so 0 or values above 3 leave the bases as they were; for example, 2
    /// shows bases 1 and 2 and hides base 3.
    /// </summary>
    public void SetWinningScore(int Score) {
        if (Score == 1) {
            ScoreUIBase1.SetActive(true);
            ScoreUIBase2.SetActive(false);
            ScoreUIBase3.SetActive(false);
        }
        else if (Score == 2) {
            ScoreUIBase1.SetActive(true);
            ScoreUIBase2.SetActive(true);
            ScoreUIBase3.SetActive(false);
        }
        else if (Score == 3) {
            ScoreUIBase1.SetActive(true);
            ScoreUIBase2.SetActive(true);
            ScoreUIBase3.SetActive(true);
        }
    }

    /// <summary>
    /// Markers turn on in order 1, 2, 3, so Score 2 shows markers 1 and 2; a negative score or one
    /// above 3 changes nothing.
    /// </summary>
    public void ScoreCheck(int Score) {
        if(Score == 0) {
            ScoreUI1.SetActive(false);
            ScoreUI2.SetActive(false);
            ScoreUI3.SetActive(false);
        } else if(Score == 1) {
            ScoreUI1.SetActive(true);
            ScoreUI2.SetActive(false);
            ScoreUI3.SetActive(false);
        }
        else if (Score == 2) {
            ScoreUI1.SetActive(true);
            ScoreUI2.SetActive(true);
            ScoreUI3.SetActive(false);
        }
        else if (Score == 3) {
            ScoreUI1.SetActive(true);
            ScoreUI2.SetActive(true);
            ScoreUI3.SetActive(true);
        }
    }
}
