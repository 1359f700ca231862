/*
 * Tweens local rotation between two Euler angles given in degrees, restoring the rotation held at
 * Play on rollback.
 */
using UnityEngine;

public class TweenCurveRotation : TweenCurve {
    [SerializeField] protected Transform target;

    public Vector3 From;
    public Vector3 To;

    Quaternion origin;

    void Awake() {
        if (null == target) target = gameObject.transform;
    }

    protected override void OnUpdate(float factor) {
        // Interpolates between the two orientations as quaternions rather than angle by angle; the
        // factor is clamped to 0..1.
        target.localRotation = Quaternion.Lerp(Quaternion.Euler(From), Quaternion.Euler(To), factor);
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        origin = target.localRotation;
        return true;
    }

    protected override void OnStop() {

    }

    public override void Rollback() {
        target.localRotation = origin;
    }
}
