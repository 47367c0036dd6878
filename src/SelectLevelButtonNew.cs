/*
 * A level-map node button. Inicalize sets the label, position, finished flag, unlocked look and
 * the connector line to the next node. OnClick plays a pop animation and reports the level id. It
 * relies on buttonImage, clickable and SetActiveState from ColorLerbButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class SelectLevelButtonNew : ColorLerbButton
{
	public enum State { locked, unlocked, finished, pressed}

	[SerializeField] RectTransform rectTransform;
	[SerializeField] Image nextNode;
	[SerializeField] Image flag;
	[SerializeField] Sprite fullLine;
	[SerializeField] Sprite dottedLine;
	[SerializeField] Sprite fullCircle;
	[SerializeField] Sprite smallCircle;
	[SerializeField] Text levelText;

	/// <summary>
	/// Stays -1 until Inicalize runs. This value is what the click callback receives.
	/// </summary>
	int id = -1;
	Action<int> clickCallback;
	
	public AnimationCurve curve;

	const float scaleFactor = 0.2f;
	const float animTime = 0.4f;

	public void Inicalize(int id, Vector2 position, bool isActive, bool finished, bool hasNext, Vector2 nextPosition, Action<int> clickCallback)
    {
		this.id = id;
		// Labels are 1-based: id 0 shows "1".
		levelText.text = "" + (id + 1);
		gameObject.SetActive(true);
		rectTransform.anchoredPosition = position;
		this.clickCallback = clickCallback;
		if (finished)
        {
			nextNode.sprite = fullLine;
			nextNode.color = ColorConsts.lightBlue;
			flag.gameObject.SetActive(true);
		}
		else
        {
			nextNode.sprite = dottedLine;
			flag.gameObject.SetActive(false);
			nextNode.color = ColorConsts.lightGray;
		}
		if (isActive)
        {
			buttonImage.sprite = fullCircle;
			buttonImage.color = ColorConsts.lightBlue;
		}
		else
        {
			buttonImage.sprite = smallCircle;
			buttonImage.color = ColorConsts.lightGray;
			// Only the inactive branch touches clickable. The active branch leaves it unchanged.
			clickable = false;
		}

		if (hasNext)
		{
			Vector2 diff = nextPosition - position;
			// Converts the slope to degrees so the connector points at the next node. Atan only
			// covers -90..90, so leftward differences add 180: diff (-3, 3) gives -45 + 180 = 135.
			// When x is 0, the division gives an infinity, and Atan returns ±90.
			float angle = Mathf .Atan(diff.y / diff.x) * (360f/(Mathf.PI*2f));
			if (diff.x < 0) angle += 180;
			// The line length is the distance between the nodes: diff (3, 4) gives 5. The height
			// is kept.
			nextNode.rectTransform.sizeDelta = new Vector2(Mathf.Sqrt(diff.x* diff.x+ diff.y * diff.y), nextNode.rectTransform.sizeDelta.y);
			nextNode.transform.localEulerAngles = new Vector3(0,0,angle);
		}
        else
        {
			nextNode.gameObject.SetActive(false);
		}
		

	}

	public void OnClick()
    {
		if (clickable)
		{
			SetActiveState(true);
			StartCoroutine(popIT());
			if (clickCallback != null)
			{
				clickCallback(id);
			}
		}
	}

	IEnumerator popIT()
	{
		float t = 0;
		float startTime = Time.time;
		buttonImage.transform.localScale = Vector3.one;
		while (t < 1)
		{
			float evaluate = curve.Evaluate(t);
			// Scale is 1 plus the curve value, so a curve peaking at 0.2 grows the image to 1.2
			// before the final reset to 1.
			buttonImage.transform.localScale = evaluate * Vector3.one + Vector3.one;
			yield return null;
			// Progress is elapsed time over animTime, reaching 1 after 0.4 s.
			t = (Time.time - startTime) / animTime;
		}

		buttonImage.transform.localScale = Vector3.one;
	}
}
