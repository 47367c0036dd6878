using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A radial image filled half way round for 1, so a value of 0.5 fills a quarter of the circle.
/// </summary>
public class HalfCircleFill : MonoBehaviour
{
    [SerializeField] private Image fill;

    public void SetUp(float value)
    {
        fill.fillAmount = 0.5f * Mathf.Clamp(value, 0, 1);
    }
}
