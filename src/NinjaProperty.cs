/*
 * Gives ninja health for a level from a per-level table, and recolours an optional trail renderer.
 */
using UnityEngine;

public class NinjaProperty : MonoBehaviour {
    [SerializeField]
    GameObject Trail;

    [SerializeField]
    float[] HP;

    public float GetHP (int lv){
        if(lv < 1) {
            lv = 1;
        }else if(lv > HP.Length) {
            lv = HP.Length;
        }
        // Levels are 1-based and clamped to the table, so with 5 entries level 0 reads HP[0] and
        // level 9 reads HP[4].
        return HP[lv - 1];
    }

    public void SetTrailColor(Color TrailColor) {
        if(Trail != null) {
            // Clearing first removes trail points already drawn before the new colour is set.
            Trail.GetComponent<TrailRenderer>().Clear();
            Trail.GetComponent<TrailRenderer>().startColor = TrailColor;
            Trail.GetComponent<TrailRenderer>().endColor = TrailColor;
        }
    }
}
