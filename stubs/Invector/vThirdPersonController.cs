// Stand-in for the Invector third-person package: the controller moves and turns its object from
// input, the input component copies the Horizontal and Vertical axes into it, and the camera
// follows its target. Plain own code, no physics or animation of its own.
using ControlFreak2;
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public Vector2 input;
        public float speed;
        public bool isflashing;
        public float runSpeed = 5;

        /// <summary>World-relative: Vertical along +z, Horizontal along +x; the object faces the
        /// way it moves and the animator gets the input strength as "InputVertical".</summary>
        void Update()
        {
            Vector3 move = new Vector3(input.x, 0, input.y);
            float strength = Mathf.Clamp01(move.magnitude);
            speed = strength * runSpeed;
            if (strength > 0.01f)
            {
                transform.rotation = Quaternion.LookRotation(move);
                transform.position += move.normalized * speed * Time.deltaTime;
            }
            GetComponent<Animator>().SetFloat("InputVertical", strength);
        }
    }

    public class vThirdPersonInput : MonoBehaviour
    {
        void Update()
        {
            GetComponent<vThirdPersonController>().input = new Vector2(CF2Input.GetAxis("Horizontal"), CF2Input.GetAxis("Vertical"));
        }
    }
}

public class vThirdPersonCamera : MonoBehaviour
{
    public static vThirdPersonCamera instance;
    public Transform target;
    public float defaultDistance = 2.5f;
    public float height = 1.4f;

    void Awake() { instance = this; }

    /// <summary>Keeps the camera defaultDistance behind the target, looking at it.</summary>
    void LateUpdate()
    {
        if (target == null) return;
        Vector3 look = target.position + Vector3.up * height;
        transform.position = look - target.forward * defaultDistance;
        transform.LookAt(look);
    }
}
