/*
 * Tweens a SpriteRenderer's colour between From and To with the same linear, unclamped blend as
 * the other colour tweens, falling back to the renderer on this object.
 */
using UnityEngine;

public class TweenCurveSpriteColor : TweenCurve {
    [SerializeField] protected SpriteRenderer target;

    public Color From = Color.white;
    public Color To = Color.white;

    Color origin;

    void Awake() {
        if (null == target) target = gameObject.GetComponent<SpriteRenderer>();
    }

    protected override void OnUpdate(float factor) {
        target.color = From * (1 - factor) + To * factor;
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        origin = target.color;
        return true;
    }

    protected override void OnStop() {

    }

    /// <summary>
    /// Restores the colour captured by the most recent Play.
    /// </summary>
    public override void Rollback() {
        target.color = origin;
    }
}
