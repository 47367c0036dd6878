/*
 * Declares two Vector3 readings: a general position and a head position.
 */
using UnityEngine;

public interface PlayerPositionInterface
{
    Vector3 getPosition();
    Vector3 getHeadPosition();
}
