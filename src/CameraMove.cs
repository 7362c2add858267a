/*
 * Orbits this object around a target using the ControlFreak2 mouse axes and scroll wheel. OnEnable
 * seeds the yaw and pitch from the current rotation and the smoothed distance from orbitSettings.
 * Each LateUpdate then applies input, clamps pitch and distance, eases toward the new values and
 * places the object behind the target.
 */
using UnityEngine;
using ControlFreak2;
public class CameraMove : MonoBehaviour
{
    public Transform target;
    public Transform m_transform;

    


    float m_orbitX;
    float m_orbitY;

    float m_orbitDistance;
    public OrbitSettings orbitSettings = new OrbitSettings();


    void OnEnable()
    {
        m_transform = GetComponent<Transform>();
        InitializeMouseOrbit();
    }

    void LateUpdate()
    {
        DoMouseOrbit();

    }
    void Update()
    {

    }


    void InitializeMouseOrbit()
    {
        m_orbitDistance = orbitSettings.distance;

        var angles = m_transform.eulerAngles;
        m_orbitX = angles.y;
        m_orbitY = angles.x;
    }

    void DoMouseOrbit()
    {
        if (target == null) return;

        m_orbitX += CF2Input.GetAxis("Mouse X") * orbitSettings.horizontalSpeed;
        m_orbitY -= CF2Input.GetAxis("Mouse Y") * orbitSettings.verticalSpeed;
        // The requested distance is stored back into orbitSettings.distance, so scrolling changes
        // the settings object. m_orbitDistance is only the smoothed copy of it.
        orbitSettings.distance -= CF2Input.GetAxis("Mouse ScrollWheel") * orbitSettings.distanceSpeed;

        m_orbitY = Mathf.Clamp(m_orbitY, orbitSettings.minVerticalAngle, orbitSettings.maxVerticalAngle);
        orbitSettings.distance = Mathf.Clamp(orbitSettings.distance, orbitSettings.minDistance, orbitSettings.maxDistance);
        m_orbitDistance = Mathf.Lerp(m_orbitDistance, orbitSettings.distance, orbitSettings.distanceDamping);

        // The Slerp factor is doubled. With orbitDamping 0.25 the rotation closes half the
        // remaining gap each frame, and a value of 0.5 or more snaps it to the target.
        m_transform.rotation = Quaternion.Slerp(m_transform.rotation, Quaternion.Euler(m_orbitY, m_orbitX, 0), 2 * orbitSettings.orbitDamping);
        // The position is built from the rotation set just above. With a distance of 10, the
        // object sits 10 units along that rotation's backward axis from the target.
        m_transform.position = target.position + (m_transform.rotation * new Vector3(0, 0, -m_orbitDistance));
    }

}
