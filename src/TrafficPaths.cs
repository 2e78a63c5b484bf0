/*
 * A serializable record pairing a path with its cars, start position and delay.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class TrafficPaths
{
    public GameObject TrafficPath;
    public GameObject[] TrafficCars;
    public Transform PathStartPos;
    public float Delay;
}
