using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A radial image filled all the way round for 1.
/// </summary>
public class CircleFill : MonoBehaviour
{
    [SerializeField] private Image fill;

    public void SetUp(float value)
    {
        fill.fillAmount = Mathf.Clamp(value, 0, 1);
    }
}
