/*
 * Base for components that tween one property from an AnimationCurve. Update advances an internal
 * clock by deltaTime times curveSpeed, evaluates the curve and passes the result to the subclass's
 * OnUpdate. Play resets the clock and asks OnPlay to capture the starting state. Stop calls
 * OnStop, then the stop callback, then optionally Rollback to restore that captured state.
 */
using UnityEngine;

public abstract class TweenCurve : MonoBehaviour {
    public enum Style {
        Once,
        Loop,
        PingPong,
    }

    [SerializeField] public float curveSpeed = 1.0f;

    [SerializeField] bool rollbackOrigin;
    /// <summary>
    /// The default curve runs from value 0 at time 0 to value 1 at time 1, so at curveSpeed 1 a
    /// one-shot tween lasts about a second; curveSpeed 2 halves that.
    /// </summary>
    [HideInInspector] public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    [HideInInspector] public bool autoPlay;

    /// <summary>
    /// A single slot: SetStopCallback replaces any earlier callback, and it fires only when a
    /// playing tween stops.
    /// </summary>
    System.Action stopCallBack;
    bool playing;
    float time = 0;

    public abstract void Rollback();

    protected abstract void OnUpdate(float factor);
    protected abstract bool OnPlay();
    protected abstract void OnStop();

    public void SetStopCallback(System.Action stop)
    {
        stopCallBack = stop;
    }

    public bool isPlay

    {

        get { return playing; }

    }

    void Start() {
        if (autoPlay) {
            Play();
        }
    }

    void Update() {

        if (!playing) return;

        if (null == animationCurve) return;

        time += Time.deltaTime * curveSpeed;
        // OnUpdate runs before the end check, so the final frame still applies a value evaluated
        // past the last key.
        OnUpdate(animationCurve.Evaluate(time));

        // Only the non-repeating wrap modes end the tween; with Loop or PingPong as postWrapMode
        // it plays until Stop is called.
        if (animationCurve.postWrapMode == WrapMode.Once
             || animationCurve.postWrapMode == WrapMode.Default
             || animationCurve.postWrapMode == WrapMode.Clamp
             || animationCurve.postWrapMode == WrapMode.ClampForever) {
            if (time > animationCurve.keys[animationCurve.length - 1].time) {
                Stop();
            }
        }

    }

    public void Play(bool overlay = true) {
        // With overlay false a running tween is left alone; otherwise it restarts from time zero,
        // and OnPlay re-captures the current, possibly mid-tween, state as the origin.
        if (!playing || overlay) {
            time = 0;
            playing = true;
            // Subclasses return false when they have no target, which stops the tween at once.
            if (!OnPlay()) {
                Stop();
            }
        }
    }

    public void Stop(bool rollback = false) {
        time = 0;
        if (playing) {
            playing = false;
            OnStop();
            if (null != stopCallBack) stopCallBack();
        }
        // Rollback runs even if nothing was playing, whenever rollbackOrigin is set or the caller
        // asks for it.
        if (rollbackOrigin || rollback) {
            Rollback();
        }
    }

    public static void RegisterUndo(string name, params Object[] objects) {

    }
}
