using UnityEngine;

/// <summary>
/// A button group with four animated states: shown, hidden, active and inactive. Each call takes an
/// optional callback for the end of its animation.
/// </summary>
public abstract class AnimatedButtons : MonoBehaviour
{
    public abstract void AnimateToActive(System.Action callback = null);

    public abstract void AnimateShow(System.Action callback = null);

    public abstract void AnimateHide(System.Action callback = null);

    public abstract void AnimateToInactive(System.Action callback = null);
}
