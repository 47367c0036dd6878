/*
 * Holds one step sprite with a direction, a signed speed and a limit position, all in local space.
 * SetStep fixes them together, and checkOffLimit tells when the step has passed its limit for its
 * direction.
 */
using UnityEngine;

public class SingleStepController : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer spriteRenderer;

    public EdgeCollider2D collider;

    public enum Direction { UP, DOWN, RIGHT, LEFT }
    private bool running;

    public Vector2 limitTrigger { get; private set; }

    public Vector2 speed { get; private set; }

    public Direction currentDirection { get; private set; }
    public void SetStep(Direction newDirection, Vector2 speed, Vector2 currentLimit)
    {

        currentDirection = newDirection;
        limitTrigger = currentLimit;
        this.speed = SpeedForDirection(speed);
    }
    /// <summary>
    /// Reads currentDirection, which SetStep assigns first. For speed (2,1): UP gives (2,1), DOWN
    /// (-2,-1), RIGHT (2,0), LEFT (0,1).
    /// </summary>
    Vector2 SpeedForDirection(Vector2 absoluteSpeed)
    {
        switch (currentDirection)
        {
            case Direction.UP:
                return absoluteSpeed;
            case Direction.DOWN:
                return -absoluteSpeed;
            case Direction.RIGHT:
                return new Vector2(absoluteSpeed.x, 0);
            case Direction.LEFT:
                return new Vector2(0, absoluteSpeed.y);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// UP needs both coordinates at or above the limit, DOWN both at or below it. RIGHT tests x
    /// only; LEFT tests only y at or above it.
    /// </summary>
    public bool checkOffLimit()
    {

        switch (currentDirection)
        {
            case Direction.UP:
                if (transform.localPosition.x >= limitTrigger.x
                    && transform.localPosition.y >= limitTrigger.y)
                {
                    return true;
                }
                break;
            case Direction.DOWN:
                if (transform.localPosition.x <= limitTrigger.x
                    && transform.localPosition.y <= limitTrigger.y)
                {
                    return true;
                }
                break;
            case Direction.RIGHT:

                if (transform.localPosition.x >= limitTrigger.x)
                {
                    return true;
                }
                break;
            case Direction.LEFT:

                if (transform.localPosition.y >= limitTrigger.y)
                {
                    return true;
                }
                break;

        }

        return false;
    }

    public void SetOrderInlayer(int index)
    {
        spriteRenderer.sortingOrder = index;
    }
    public void SetPosition(Vector2 pos)
    {
        transform.localPosition = pos;
    }
    public Vector2 GetPositon()
    {
        return transform.localPosition;
    }


}
