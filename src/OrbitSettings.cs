/// <summary>
/// Mouse orbit settings of CameraMove: distance and its limits, input speeds, the vertical angle
/// limits in degrees, and per-frame damping fractions.
/// </summary>
[System.Serializable]
public class OrbitSettings
{
    public float distance = 6;
    public float minDistance = 2;
    public float maxDistance = 15;
    public float distanceSpeed = 5;
    public float distanceDamping = 0.1f;
    public float horizontalSpeed = 3;
    public float verticalSpeed = 3;
    public float minVerticalAngle = -20;
    public float maxVerticalAngle = 80;
    public float orbitDamping = 0.1f;
}
