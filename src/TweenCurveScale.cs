/*
 * Tweens localScale from From to To, clamped between them, and restores the scale captured at Play
 * on rollback; the default target is this object's transform.
 */
using UnityEngine;

public class TweenCurveScale : TweenCurve {
    [SerializeField] protected Transform target;

    public Vector3 From;
    public Vector3 To;

    Vector3 origin;

    void Awake() {
        if (null == target) target = gameObject.transform;
    }

    protected override void OnUpdate(float factor) {
        target.localScale = Vector3.Lerp(From, To, factor);
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        origin = target.localScale;
        return true;
    }

    protected override void OnStop() {

    }

    /// <summary>
    /// Replaces the tweened transform; origin stays whatever the last Play captured.
    /// </summary>
    public void SetTarget(Transform pos)
    {
        target = pos;
    }

    public override void Rollback() {
        target.localScale = origin;
    }
}
