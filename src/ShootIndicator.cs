/*
 * Aims an arrow and a dot holder from the ball's canvas position. The arrow's length and rotation
 * come from the vector to a pointer position. In Start the indicator hides itself and looks up the
 * ZuckoController.
 */
using UnityEngine;

public class ShootIndicator : MonoBehaviour
{
    [SerializeField] Transform ball;
    [SerializeField] Transform target;
    [SerializeField] RectTransform dotHolder;
    [SerializeField] RectTransform dots;
	[SerializeField] RectTransform arrow;
	ZuckoController zucko;
	void Start()
    {
		// Deactivating itself in Start leaves the indicator hidden until something activates it
		// again.
		gameObject.SetActive( false);
		zucko = FindObjectOfType<ZuckoController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

	void CalculateAndPositionArrow()
	{
		Vector3 canvasPos = Utils.WorldToCanvas(ball.transform.position);
		Vector3 difference = Vector3.zero;
		Vector3 mousePos = canvasPos;
		difference = mousePos - canvasPos;

		// The length is the 2D distance: a difference of (30, 40) gives an arrow 50 wide.
		float distance = Mathf.Sqrt(difference.x * difference.x + difference.y * difference.y);
		arrow.sizeDelta = new Vector2( distance, arrow.sizeDelta.y);
		arrow.anchoredPosition = canvasPos;
		dotHolder.anchoredPosition = canvasPos;


		float angle;
		// Atan2 covers the full -180..180 range in degrees: a difference of (0, 10) gives 90.
		angle = Mathf.Atan2(mousePos.y - canvasPos.y, mousePos.x - canvasPos.x) * 180 / Mathf.PI ;
		arrow.transform.eulerAngles = new Vector3(arrow.transform.eulerAngles.x, arrow.transform.eulerAngles.y, angle);
	}
}
