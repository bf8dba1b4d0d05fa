// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale): once
// played, an enabled tween runs from `from` to `to` over `duration` (after `delay`) in real time,
// as NGUI's default does, applies each step to its target, and turns itself off at `to`. A blank
// tween that was never played (a placeholder's) leaves its target alone.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;

    float mFactor;
    float mDelayLeft;
    bool mStarted;
    bool mPlayed;

    protected abstract void OnUpdate(float factor);

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0f;
        OnUpdate(0f);
    }

    public void PlayForward() { mPlayed = true; enabled = true; }

    public void Update()
    {
        if (!mPlayed) return;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        float dt = Time.unscaledDeltaTime;
        if (mDelayLeft > 0f) { mDelayLeft -= dt; if (mDelayLeft > 0f) return; dt = -mDelayLeft; }
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + dt / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f) { mStarted = false; mPlayed = false; enabled = false; }
    }

    // The first UIRect on the same object, found without making a blank one.
    protected UIRect FindRect()
    {
        foreach (UIRect r in GetComponents<UIRect>()) return r;
        return null;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect r = FindRect();
        if (r != null) r.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = FindRect() as UIWidget;
        if (w != null) w.color = Color.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
