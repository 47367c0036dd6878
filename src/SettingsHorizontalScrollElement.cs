/*
 * Carousel page base whose click and touch-forwarding hooks do nothing unless overridden.
 */
using UnityEngine;

public class SettingsHorizontalScrollElement : ScrollListElement
{

    public bool hasVecticalList = false;

    public override void Clicked()
    {

    }

    public virtual void PassTouchToVertical(Touch touch)
    {

    }
}
