/*
 * A settings panel that routes a single touch either to a horizontal scroller across settings
 * pages or to the vertical list of the element under the finger. Each gesture starts IDLE. Once
 * the finger moves, it locks to HORIZONTAL or VERTICAL based on where it began and the drag
 * direction, and stays locked until the touch ends. Update also turns the horizontal content
 * offset into a 0..1 indicator position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : FadePanel
{
	[SerializeField] SettingsScrollIndicator indicator;
	[SerializeField] SettingsHorizontalScroll horizontalScroll;
	[SerializeField] List<ScrollListElement> settingsElements;
	[SerializeField] Button exitButt;
	Vector3 previousMousePosition;

	private enum State
	{
		IDLE,
		HORIZONTAL,
		VERTICAL,
	}

	/// <summary>
	/// The drag distance needed before a direction is chosen: 0.15 inch in pixels, or 48 px at 320
	/// dpi. If Screen.dpi reports 0, any movement decides.
	/// </summary>
	float threshold;
	/// <summary>
	/// Kept so the first touch can be replayed to whichever scroller wins.
	/// </summary>
	Touch remeberTouchBegan;
	State currentState = State.IDLE;

	bool isTouchDown;
	int currentElementIndex;
	

    public void ShowSettingsPanel()
    {
        gameObject.SetActive(true);
        enabled = true;
        AnayliticManager.ReportScreenVisit("settings_panel");
	}

	void OnEnable()
	{
        exitButt.interactable = true;
    }

    public void Close()
    {
        // Disabling the component stops Update from handling touches during the fade-out.
        enabled = false;
        InGameGui.instance.EnableFullScreenScroll();
        FadeOutContent(() => gameObject.SetActive(false));
        exitButt.interactable = false;
    }

	void Awake()
	{
		threshold = Screen.dpi * 0.15f;
	}

	void Start()
	{
		horizontalScroll.SetElements(settingsElements);
		horizontalScroll.SetButtons();
	}

	protected void Update()
	{
		if (Input.touchCount > 0)
		{
			HandleTouch(Input.GetTouch(0));
		}
		
		// Offset over the scrollable range. Content 3000 wide in a 1000 rect at x = -1000 gives
		// 1000/2000 = 0.5, clamped to 0..1.
		indicator.currentPos = Mathf.Clamp( - horizontalScroll.GetContentPos().x / (horizontalScroll.GetContentSize().x - horizontalScroll.GetRectSize().x), 0, 1);
	}

	void HandleTouch(Touch touch)
	{
		if (touch.phase == TouchPhase.Began)
		{
			remeberTouchBegan = touch;
			currentState = State.IDLE;
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			if (currentState == State.HORIZONTAL)
            {
				horizontalScroll.HandleTouch(touch);
			}
			else if (currentState == State.VERTICAL)
            {
				// The end event goes to the element now under the finger, which may not be the one
				// where the drag began.
				int index = getTouchIndex(touch.position);
				if (index >= 0)
                {
					SettingsHorizontalScrollElement vertScroll = settingsElements[index] as SettingsHorizontalScrollElement;
					vertScroll.PassTouchToVertical(touch);
				}
			}

			currentState = State.IDLE;

		}
		else if (currentState == State.IDLE)
		{
			int index = getTouchIndex(remeberTouchBegan.position);
			// Outside every element, or on one without a vertical list, the drag becomes
			// horizontal at once, with no threshold.
			if (index == -1 || !(settingsElements[index] as SettingsHorizontalScrollElement).hasVecticalList)
			{
				currentState = State.HORIZONTAL;
				horizontalScroll.HandleTouch(remeberTouchBegan);
				horizontalScroll.HandleTouch(touch);
				return;
			}
			
			Vector2 deltaTouch = touch.position - remeberTouchBegan.position;

			if (deltaTouch.magnitude > threshold)
			{
				float angle = Vector2.Angle(Vector2.right, deltaTouch);
				// Vector2.Angle is unsigned (0..180), so a drag between 20 and 160 degrees from
				// the right axis counts as vertical.
				if ((angle > 20 && angle < 160) || (angle > 200 && angle < 340))
				{
					currentState = State.VERTICAL;
					SettingsHorizontalScrollElement vertScroll = settingsElements[index] as SettingsHorizontalScrollElement;
					// Replaying the began touch first lets the list start from the finger's
					// original point.
					vertScroll.PassTouchToVertical(remeberTouchBegan);
					vertScroll.PassTouchToVertical(touch);
				}
				else
				{
					currentState = State.HORIZONTAL;
					horizontalScroll.HandleTouch(remeberTouchBegan);
					horizontalScroll.HandleTouch(touch);
				}
			}
		}
		else 
		{
			if (currentState == State.HORIZONTAL)
            {
				horizontalScroll.HandleTouch(touch);
			}
			else
            {
				// Vertical moves go to whichever element is under the current position.
				int index = getTouchIndex(touch.position);
				if (index >= 0)
                {
					SettingsHorizontalScrollElement vertScroll = settingsElements[index] as SettingsHorizontalScrollElement;
					vertScroll.PassTouchToVertical(touch);
				}
			}
		}
	}

	int getTouchIndex(Vector2 position)
	{
		for (int i = 0; i < settingsElements.Count; ++i)
		{
			if (settingsElements[i].IsInRect(position))
			{
				return i;
			}
		}
		// -1 means the point lies inside no element.
		return -1;
	}

    public void ClickedIndex(int id)
    {
        // Snaps to the chosen page, then unlocks scrolling in the snap's completion callback.
        horizontalScroll.SnapToElement(id,()=> {
            horizontalScroll.unlockScroll();
        }, true);
    }
}
