/*
 * Fades a Text component's alpha from From to To, by default 0 to 1, keeping the RGB it had when
 * Play started.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenCurveUITextAlpha : TweenCurve {
    [SerializeField] protected Text target;

    public float From;
    public float To = 1;

    Color origin;

    void Awake() {
        if (null == target) target = gameObject.GetComponent<Text>();
    }

    protected override void OnUpdate(float factor) {
        // Starting from the captured colour means only alpha changes; with the defaults, factor
        // 0.5 gives alpha 0.5.
        Color color = origin;
        color.a = From * (1 - factor) + To * factor;
        target.color = color;
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        origin = target.color;
        return true;
    }

    protected override void OnStop() {

    }

    public override void Rollback() {
        target.color = origin;
    }
}
