/*
 * A lift controller whose Start only runs the base Start.
 */
using UnityEngine;

public class NotStationaryLiftController : LiftController
{
    void Start()
    {
        base.Start();
    }
}
