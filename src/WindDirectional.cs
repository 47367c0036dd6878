using UnityEngine;

public class WindDirectional : MonoBehaviour
{
	public float windForce;
	private Vector2 windVector;
	private Collider2D collider;
	private ParticleSystem particles;
	private bool isEnabled = true;
	private Vector2 appliedVector;

	// Use this for initialization
	void Start()
	{		
		// Mathf.Deg2Rad converts degrees to radians; at a rotation of 90 degrees and force 5 the
		// vector is about (0, 5).
		float x = Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.z) * windForce;
		float y = Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.z) * windForce;
		Debug.Log("ANGLES " + transform.eulerAngles + " x " + x + " y " + y);
		windVector = new Vector2(x, y);
		collider = GetComponent<Collider2D>();
		particles = GetComponentInChildren<ParticleSystem>();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag.Equals(Tags.BALL))
		{
			Debug.Log("col Enter2d" + col.tag);
			ConstantForce2D ballForce = col.GetComponent<ConstantForce2D>();
			ballForce.enabled = true;
			// The wind is added to the ball's existing constant force, so overlapping zones add
			// together. The vector added is kept for the exit.
			appliedVector = windVector;
			ballForce.force += appliedVector;
		}

		Debug.Log("On TRIGGER ENTER " + col.tag);
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.tag.Equals(Tags.BALL))
		{
			Debug.Log("col Exit2d " + col.tag);
			ConstantForce2D ballForce = col.GetComponent<ConstantForce2D>();
			// Exit subtracts the vector that enter added, even if SetForce ran in between.
			ballForce.force -= appliedVector;
			// The force component stays on while another wind zone still pushes the ball.
			ballForce.enabled = ballForce.force != Vector2.zero;
		}

		Debug.Log("ON TRIGGER EXIT " + col.tag);
	}

	public void SetForce(float force)
	{
		windForce = force;
		float x = Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.z) * windForce;
		float y = Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.z) * windForce;
		Debug.Log("ANGLES " + transform.eulerAngles + " x " + x + " y " + y);
		windVector = new Vector2(x, y);
	}

	public bool SetEnable(bool enabled)
	{
		var emission = particles.emission;
		emission.enabled = enabled;
		collider.enabled = enabled;
		isEnabled = enabled;
		// Returns the new state, so callers can tell whether the wind is now on.
		return enabled;
	}

	public bool Switch()
	{
		return SetEnable(!isEnabled);
	}

	/// <summary>
	/// Only changes the transform; windVector keeps the old angle until SetForce is called.
	/// </summary>
	public void RotateFor(float angle)
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,
			transform.eulerAngles.y, transform.eulerAngles.z + angle);
	}
}
