/*
 * Tweens a MeshRenderer's material colour between From and To, restoring the colour captured at
 * Play on rollback; with no assigned target it uses the renderer on the same object.
 */
using UnityEngine;

public class TweenCurveMeshColor : TweenCurve {
    [SerializeField] protected MeshRenderer target;

    public Color From = Color.white;
    public Color To = Color.white;

    Color origin;

    void Awake() {
        if (null == target) target = gameObject.GetComponent<MeshRenderer>();
    }

    protected override void OnUpdate(float factor) {
        // Linear blend: From white, To black at factor 0.25 gives (0.75, 0.75, 0.75, 1); factors
        // outside 0..1 extrapolate. Reading material gives the renderer its own material instance.
        target.material.color = From * (1 - factor) + To * factor;
    }

    protected override bool OnPlay() {
        if (null == target) return false;
        origin = target.material.color;
        return true;
    }

    protected override void OnStop() {

    }

    public override void Rollback() {
        if (null == target) return;
        target.material.color = origin;
    }
}
