/*
 * Animates a conveyor belt from two pairs of sprites and pushes balls along it. The top pair moves
 * by speed each frame and the bottom pair moves the opposite way. When a segment passes a border
 * by half its width, it jumps behind its partner, so the belt loops without gaps. While a collider
 * tagged as a ball touches the belt, its velocity is forced to speed and its trail is hidden. The
 * trail comes back when contact ends.
 */
using UnityEngine;

public class ConveyerBelt : MonoBehaviour {

    [SerializeField]
    private Vector3 speed;
    [SerializeField]
    private SpriteRenderer topPart1;
    [SerializeField]
    private SpriteRenderer topPart2;
    [SerializeField]
    private SpriteRenderer botPart1;
    [SerializeField]
    private SpriteRenderer botPart2;
    [SerializeField]
    private Transform rightBorder;
    [SerializeField]
    private Transform leftBorder;

    private bool running = true;
    /// <summary>
    /// The offset is negative, so neighbouring segments overlap. For a segment 2 units wide, the
    /// spacing is 2 − 0.28823 = 1.71177.
    /// </summary>
    private const float stepkovOffset = -0.28823f;

    private void Start()
    {

        Vector3 leftPos, rightPos;
        if (speed.x > 0)
        {
            leftPos = rightBorder.transform.position;
            rightPos = leftBorder.transform.position;
        }
        else
        {
            rightPos = rightBorder.transform.position;
            leftPos = leftBorder.transform.position;
        }

        // Each second segment starts behind the first, on the side its row is moving from. The
        // bottom row moves the other way, so its partner goes on the opposite side.
        if (speed.x > 0)
        {
            topPart2.transform.position = topPart1.transform.position - ((topPart1.size.x + stepkovOffset) * Vector3.right);
            botPart2.transform.position = botPart1.transform.position + ((botPart1.size.x + stepkovOffset) * Vector3.right);
        }
        else
        {
            topPart2.transform.position = topPart1.transform.position + ((topPart1.size.x + stepkovOffset) * Vector3.right);
            botPart2.transform.position = botPart1.transform.position - ((botPart1.size.x + stepkovOffset) * Vector3.right);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
       if(col.collider.tag.Equals(Tags.BALL))
        {
            var trail = col.collider.GetComponent<TrailRenderer>();
            // The trail stays hidden for the whole contact and is re-enabled in OnCollisionExit2D.
            trail.enabled = false;
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.collider.tag.Equals(Tags.BALL))
        {
            var trail = col.collider.GetComponent<TrailRenderer>();
            trail.enabled = true;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.collider.tag.Equals(Tags.BALL))
        {
            var ballBody = col.collider.GetComponent<Rigidbody2D>();
            // The ball's velocity is overwritten on every contact step, so it moves at the belt
            // speed whatever its own motion was.
            ballBody.velocity = speed;
        }
    }

    private void Update()
    {
        if (running)
        {
            topPart1.transform.position += speed * Time.deltaTime;
            topPart2.transform.position += speed * Time.deltaTime;

            // The bottom row moves against speed, so the two rows run opposite like the two sides
            // of a belt.
            botPart1.transform.position -= speed * Time.deltaTime;
            botPart2.transform.position -= speed * Time.deltaTime;

            Vector3 rightPos = rightBorder.transform.position;
            Vector3 leftPos = leftBorder.transform.position;
            if (speed.x > 0)
            {
                // A top segment counts as gone once its center is half a width past the right
                // border, which means it is fully beyond the border. With size 2 and the border at
                // x 5, that is x > 6. It is then placed one spacing behind its partner.
                if (topPart1.transform.position.x > topPart1.size.x / 2 + rightPos.x)
                {
                    topPart1.transform.position = topPart2.transform.position - ((topPart2.size.x + stepkovOffset) * Vector3.right);
                }
                if (topPart2.transform.position.x > topPart2.size.x / 2 + rightPos.x)
                {
                    topPart2.transform.position = topPart1.transform.position - ((topPart1.size.x + stepkovOffset) * Vector3.right);
                }
                // The bottom row leaves through the left border, so it is re-placed to the right
                // of its partner.
                if (botPart1.transform.position.x < leftPos.x - botPart1.size.x / 2)
                {
                    botPart1.transform.position = botPart2.transform.position + ((botPart2.size.x + stepkovOffset) * Vector3.right);
                }
                if (botPart2.transform.position.x < leftPos.x - botPart2.size.x / 2)
                {
                    botPart2.transform.position = botPart1.transform.position + ((botPart1.size.x + stepkovOffset) * Vector3.right);
                }
            }
            else
            {
                // This is the mirror case for negative speed. The top row leaves on the left and
                // the bottom row leaves on the right, each re-placed on the opposite side of its
                // partner.
                if (topPart1.transform.position.x < leftPos.x - topPart1.size.x / 2)
                {
                    topPart1.transform.position = topPart2.transform.position + ((topPart2.size.x + stepkovOffset) * Vector3.right);
                }
                if (topPart2.transform.position.x < leftPos.x - topPart2.size.x / 2)
                {
                    topPart2.transform.position = topPart1.transform.position + ((topPart1.size.x + stepkovOffset) * Vector3.right);
                }
                if (botPart1.transform.position.x > rightPos.x + botPart1.size.x / 2)
                {
                    botPart1.transform.position = botPart2.transform.position - ((botPart2.size.x + stepkovOffset) * Vector3.right);
                }
                if (botPart2.transform.position.x > rightPos.x + botPart2.size.x / 2)
                {
                    botPart2.transform.position = botPart1.transform.position - ((botPart1.size.x + stepkovOffset) * Vector3.right);
                }
            }
        }
    }
}
