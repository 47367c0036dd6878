/*
 * Runs a conveyor of barrel arms and empty arms that move in opposite directions between two
 * limits and wrap around. switchPressed cycles the direction from -1 to 1, then to 0, then back to
 * -1. Each change is eased by AdjustCurrentSpeed over a transition time instead of jumping.
 * Turning off collapses every barrel arm, disables every PlatformKepper found at Start and stops
 * the sound; turning on reverses this.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarryingMechanismController : MonoBehaviour
{
    [SerializeField]
    GameObject armWithBarrel;

    [SerializeField]
    GameObject armEmpty;

    [SerializeField]
    Transform leftLimit;

    [SerializeField]
    Transform rightLimit;

    [SerializeField]
    [Range(0,30)]
    float speed;

    [SerializeField]
    int numberOfHands;

    /// <summary>
    /// The direction is -1, 1 or 0 (off). currentSpeed follows direction * speed, eased during
    /// transitions.
    /// </summary>
    int direction;

    float currentSpeed;

    [SerializeField]
    AudioSource soundSource;

    float wholeTransitionTime;

    void Start()
    {
        direction = -1;
        currentSpeed = direction * speed;

        carryingBarrelhands = new List<CarryingBarrelHand>();
        emptyArms = new List<GameObject>();

        float distance = (rightLimit.position - leftLimit.position).magnitude;
        float increment = distance / numberOfHands;


        // The first barrel arm goes exactly to the right limit's x and y, while the first empty
        // arm keeps its own y. The copies are then spaced by increment leftward.
        armWithBarrel.transform.position = new Vector2(rightLimit.position.x, rightLimit.position.y);
        carryingBarrelhands.Add(armWithBarrel.GetComponent<CarryingBarrelHand>());
        emptyArms.Add(armEmpty);

        armEmpty.transform.position = new Vector2(rightLimit.position.x, armEmpty.transform.position.y);

        for (int i = 1; i < numberOfHands; i++)
        {
            GameObject go = Instantiate(armWithBarrel, new Vector2(rightLimit.position.x - increment * i, rightLimit.position.y), Quaternion.identity);
            carryingBarrelhands.Add(go.GetComponent<CarryingBarrelHand>());

            emptyArms.Add(Instantiate(armEmpty, new Vector2(rightLimit.position.x - increment * i, armEmpty.transform.position.y), Quaternion.identity));
        }

        // Only the PlatformKeppers present when Start runs are toggled later.
        platformKeppers = FindObjectsOfType<PlatformKepper>();
    }

    /// <summary>
    /// This does not clear transitionTime, so a transition in progress keeps adjusting the speed
    /// after the reset.
    /// </summary>
    public void SetInitialPosition()
    {
        direction = -1;
        currentSpeed = direction * speed;

        foreach(CarryingBarrelHand barrelArm in carryingBarrelhands)
        {
            // A time of 0 asks for an immediate expand.
            barrelArm.Expand(0f);
        }
        foreach (PlatformKepper pk in platformKeppers)
        {
            pk.enabled = true;
        }

        soundSource.Play();
    }

    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        MoveAllChildren(Time.fixedDeltaTime);
    }

    void MoveAllChildren(float deltaTime)
    {
        AdjustCurrentSpeed(deltaTime);

        Vector3 moveOffset = new Vector3(deltaTime * currentSpeed, 0, 0);

        foreach (CarryingBarrelHand hand in carryingBarrelhands)
        {
            hand.transform.position += moveOffset;     

            // Barrel arms move with currentSpeed, so the wrap edge follows its sign, also while a
            // switch eases it through zero. At rest they wrap as if moving right.
            if(currentSpeed < 0)
            {
                if (hand.transform.position.x < leftLimit.position.x)
                {
                    hand.transform.position = new Vector3(rightLimit.position.x + (hand.transform.position.x - leftLimit.position.x), hand.transform.position.y, 0);
                }
            }
            else
            {
                if(hand.transform.position.x > rightLimit.position.x)
                {
                    hand.transform.position = new Vector3(leftLimit.position.x + (hand.transform.position.x - rightLimit.position.x), hand.transform.position.y, 0);
                }
            }
        }

        foreach (GameObject hand in emptyArms)
        {
            // Empty arms move against currentSpeed. With currentSpeed above 0 they go left and
            // wrap at the left limit; otherwise, including at rest, they wrap at the right.
            hand.transform.position -= moveOffset;

            if (currentSpeed > 0)
            {
                if (hand.transform.position.x < leftLimit.position.x)
                {
                    hand.transform.position = new Vector3(rightLimit.position.x + (hand.transform.position.x - leftLimit.position.x), hand.transform.position.y, 0);
                }
            }
            else
            {
                if (hand.transform.position.x > rightLimit.position.x)
                {
                    hand.transform.position = new Vector3(leftLimit.position.x + (hand.transform.position.x - rightLimit.position.x), hand.transform.position.y, 0);
                }
            }
        }

    }

    /// <summary>
    /// Seconds left in the current speed transition; 0 means none is running.
    /// </summary>
    float transitionTime;

    /// <summary>
    /// Gap between the speed at transition start and the target speed. A value of 0 means it has
    /// not been captured yet.
    /// </summary>
    float speedDifference;

    void AdjustCurrentSpeed(float deltaTime)
    {

        //if no transition is happening, they don't chage any speed

        if (transitionTime != 0)
        {
            if (speedDifference == 0)
            {
                // Captured on the first step of a transition. For example, speed 5 and
                // currentSpeed -5 with direction now 1 gives -10.
                speedDifference = currentSpeed - direction * speed;

                wholeTransitionTime = transitionTime;
            }

            transitionTime -= deltaTime;

            if (transitionTime < 0)
            {
                transitionTime = 0;
            }

            // The speed moves linearly from the old value to the target. In the example above,
            // with 3 s total and 1.5 s left, it is 5 + (-10 * 0.5) = 0. The countdown runs before
            // this line, so the first step already moves part of the way.
            currentSpeed = direction * speed + speedDifference * (transitionTime / wholeTransitionTime);


            if (transitionTime == 0)
            {
                speedDifference = 0;
            }

        }
    }

    List<CarryingBarrelHand> carryingBarrelhands;

    List<GameObject> emptyArms;

    PlatformKepper[] platformKeppers;

    /// <summary>
    /// Returns the new direction. Presses go -1 → 1 with a 3 s ease, then 1 → 0 with 1 s, then 0 →
    /// -1 with 1 s.
    /// </summary>
    public int switchPressed()
    {
        switch (direction)
        {
            case 1:
                TurnOffSystem();
                transitionTime = 1;
                break;

            case -1:
                direction = 1;
                transitionTime = 3;
                break;

            case 0:
                TurnOnSystem();
                transitionTime = 1;
                break;
        }

        speedDifference = 0; //this makes sure, that if the switch is pressed while the speed is transitioning
                             //the speedDifference is set to zero

        return direction;
    }

    void TurnOffSystem()
    {

        foreach (CarryingBarrelHand barrelArm in carryingBarrelhands)
        {
            // Arms collapse over 1 s while the speed eases to zero.
            barrelArm.Collapse(1f);
        }

        foreach (PlatformKepper pK in platformKeppers)
        {
            pK.enabled = false;
        }

        direction = 0;

        soundSource.Stop();
    }

    void TurnOnSystem()
    {
        foreach (CarryingBarrelHand barrelArm in carryingBarrelhands)
        {
            barrelArm.Expand(1f);
        }

        foreach (PlatformKepper pK in platformKeppers)
        {
            pK.enabled = true;
        }


        direction = -1;

        soundSource.Play();
    }
}
