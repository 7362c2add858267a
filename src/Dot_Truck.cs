using UnityEngine;

/// <summary>
/// One axle of the truck: its two wheel colliders and their meshes, and whether the axle drives,
/// steers, and steers the other way.
/// </summary>
[System.Serializable]
public class Dot_Truck
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public GameObject leftWheelMesh;
    public GameObject rightWheelMesh;
    public bool motor;
    public bool steering;
    public bool reverseTurn;
}
