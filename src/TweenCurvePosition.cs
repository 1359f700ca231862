/*
 * Tweens a Transform's position from From to To, in local or world space as isLocal chooses,
 * defaulting to this object's transform; the origin is captured and restored in that same space.
 */
using UnityEngine;

public class TweenCurvePosition : TweenCurve {
    [SerializeField] protected Transform target;
    [SerializeField] protected bool isLocal;

    public Vector3 From;
    public Vector3 To;

    Vector3 origin;

    void Awake() {
        if (null == target) target = gameObject.transform;
    }

    protected override void OnUpdate(float factor) {
        if (isLocal) {
            // Vector3.Lerp clamps the factor to 0..1, so curve overshoot never moves the target
            // past From or To.
            target.localPosition = Vector3.Lerp(From, To, factor);
        } else {
            target.position = Vector3.Lerp(From, To, factor);
        }
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        if (isLocal) {
            origin = target.localPosition;
        } else {
            origin = target.position;
        }
        return true;
    }

    protected override void OnStop() {

    }

    /// <summary>
    /// Replaces the tweened transform; origin stays whatever the last Play captured.
    /// </summary>
    public void SetTarget( Transform pos)
    {
        target = pos;
    }

    public override void Rollback() {
        if (isLocal) {
            target.localPosition = origin;
        } else {
            target.position = origin;
        }
    }
}
