/*
 * Fades a full-screen overlay through a TweenAlpha captured in Awake. PlayTween picks a curve and
 * from/to values for the direction and restarts the tween, or logs an error if no instance has
 * woken.
 */
using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class ScreenFader : MonoBehaviour
{
    public static ScreenFader Instance;
    static TweenAlpha tweenAlphaScript;
    /// <summary>
    /// Rises from 0 to 1 at the midpoint and falls back, so with from 0 and to 1 the alpha goes 0 →
    /// 1 → 0, and with from 1 and to 0 it goes 1 → 0 → 1.
    /// </summary>
    static AnimationCurve pingPongCurve =
        new AnimationCurve(new Keyframe(0, 0, 0, 0),
            new Keyframe(.5f, 1, 0, 0),
            new Keyframe(1, 0, 0, 0));
    /// <summary>
    /// A one-way curve from 0 to 1, giving a plain fade in or fade out.
    /// </summary>
    static AnimationCurve defaultCurve =
        new AnimationCurve(new Keyframe(0, 0, 0, 1),
            new Keyframe(1, 1, 1, 0));
   
    private void Awake()
    {
        Instance = this;
        tweenAlphaScript = GetComponent<TweenAlpha>();
    }

    /// <summary>
    /// Плавный переход
    /// </summary>
    public static void PlayTween(ScreenFaderPlayDirection direction, float duration = -1)
    {
        if (Instance != null)
        {
            // -1 keeps the current duration. Any other value, including 0, replaces it and stays
            // in effect for later calls, because the tween is shared.
            if (duration != -1)
            {
                tweenAlphaScript.duration = duration;
            }

            if (direction == ScreenFaderPlayDirection.FadeInOut)
            {
                tweenAlphaScript.animationCurve = pingPongCurve;
                tweenAlphaScript.from = 0f;
                tweenAlphaScript.to = 1f;
            }
            else if (direction == ScreenFaderPlayDirection.FadeOutIn)
            {
                tweenAlphaScript.animationCurve = pingPongCurve;
                tweenAlphaScript.from = 1f;
                tweenAlphaScript.to = 0f;
            }
            else if (direction == ScreenFaderPlayDirection.FadeIn)
            {
                tweenAlphaScript.animationCurve = defaultCurve;
                tweenAlphaScript.from = 0f;
                tweenAlphaScript.to = 1f;
            }
            else if (direction == ScreenFaderPlayDirection.FadeOut)
            {
                tweenAlphaScript.animationCurve = defaultCurve;
                tweenAlphaScript.from = 1f;
                tweenAlphaScript.to = 0f;
            }

            // Restarting from the beginning lets a new fade override one still in progress.
            tweenAlphaScript.ResetToBeginning();
            tweenAlphaScript.PlayForward();
        }
        else
        {
            Debug.LogError("ScreenFader script not initialized!");
        }
    }
}
