/*
 * Spreads numberOfBags copies of one bag evenly leftward from the right limit, then scrolls them
 * all left at speed each physics step, wrapping each bag that passes the left limit back to the
 * right.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarryingGarbageController : MonoBehaviour
{

    [SerializeField]
    GameObject garbageBag;

    [SerializeField]
    Transform leftLimit;

    [SerializeField]
    Transform rightLimit;

    [SerializeField]
    [Range(0, 30)]
    float speed;

    [SerializeField]
    int numberOfBags;

    List<GameObject> bags;

    void Awake()
    {
        bags = new List<GameObject>();
        float distance = (rightLimit.position - leftLimit.position).magnitude;
        // For example, a distance of 10 and 4 bags gives bags at right, right-2.5, right-5 and
        // right-7.5. The distance is the full vector length between the limits, not only x.
        float increment = distance / numberOfBags;

        bags.Add(garbageBag);
        garbageBag.transform.position = new Vector2(rightLimit.position.x, garbageBag.transform.position.y);

        for (int i = 1; i < numberOfBags; i++)
        {
            bags.Add(Instantiate(garbageBag, new Vector2(rightLimit.position.x - increment * i, garbageBag.transform.position.y), Quaternion.identity));
        }
    }

    private void FixedUpdate()
    {
        MoveAllBags(Time.fixedDeltaTime);
    }

    void MoveAllBags(float deltaTime)
    {
        Vector3 moveOffset = new Vector3(deltaTime * speed, 0, 0);

        foreach (GameObject bag in bags)
        {
            bag.transform.position -= moveOffset;

            if (bag.transform.position.x < leftLimit.position.x)
            {
                // The overshoot is kept: with left at 0 and right at 10, a bag at -0.3 moves to
                // 9.7, so the spacing is kept.
                bag.transform.position = new Vector3(rightLimit.position.x + (bag.transform.position.x - leftLimit.position.x), bag.transform.position.y, 0);
            }
        }
    }
}
