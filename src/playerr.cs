/*
 * Runs a character around a looping list of waypoints with a NavMeshAgent and stages camera cuts
 * when the waypoint index hits certain values. StartRun waits three seconds before running is
 * enabled. After that, Update polls NextWaypoint every frame, keeps the main camera aimed at the
 * player while cameraLooksAtPlayer is set, and starts When_CameraChanges once per new index. A cut
 * detaches the camera, moves it to a fixed camPos transform, waits, and then reparents it under
 * the child "CamPos2". Index, playing and cameraLooksAtPlayer are shared by all these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.AI;
using ControlFreak2;
public class playerr : MonoBehaviour {
    public GameObject[] path1;

    Animator anim;
    NavMeshAgent agent;
    bool isRunning;
    public int index;
    public float speed;
    bool advancing;
    public Transform[] camPos;
    public Transform[] playerPos;
    bool cameraLooksAtPlayer;
    bool y;
    Transform followCamPos;

    bool playing = false;
    int cutIndex = -1;

    void Start () {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        followCamPos = transform.Find("CamPos2");

        StartCoroutine(StartRun());
        cameraLooksAtPlayer = true;
    }

    void Update () {
        // Started every frame; the advancing flag in NextWaypoint lets only one waypoint advance
        // through per second.
        StartCoroutine(NextWaypoint());

        if (cameraLooksAtPlayer)
        {
            Camera.main.transform.LookAt(transform);
        }

        // Only the cut at index 1 sets playing. Reaching index 3 or 7 clears it so that the cuts
        // at 4, 9 and 18 can start.
        if(index == 3 || index == 7)
        {
            playing = false;
        }

        // A waypoint's cut starts once when the index reaches it, not again every frame.
        if (!playing && cutIndex != index)
        {
            cutIndex = index;
            StartCoroutine(When_CameraChanges());
        }
    }

    /// <summary>
    /// isRunning gates waypoint advance in NextWaypoint.
    /// </summary>
    IEnumerator StartRun()
    {
        yield return new WaitForSeconds(3);
        anim.SetBool("run", true);
        isRunning = true;
        transform.Find("1").gameObject.SetActive(true);
        // Turns off the orbit script on the main camera, so it no longer repositions the camera
        // that these cuts control.
        Camera.main.GetComponent<CameraMove>().enabled = false;
    }

    IEnumerator NextWaypoint()
    {
        // The agent advances once it is within 5 units of its current waypoint.
        if (isRunning == true && agent.remainingDistance < 5f && advancing == false)
        {
            advancing = true;
            index++;
            // The index wraps around. With 20 waypoints, index 19 becomes 20 and then resets to 0.
            if (index >= path1.Length) index = 0;
            agent.SetDestination(path1[index].transform.position);
            yield return new WaitForSeconds(1f);
            advancing = false;
        }
    }

    /// <summary>
    /// Fades a black image in and then out, with alpha rising from 0 to 1 and back over roughly one
    /// second each way before the image is hidden.
    /// </summary>
    IEnumerator FadeEffect()
    {
        GMScript.instance.padeImage.gameObject.SetActive(true);
        for (float i = 0; i <= 1; i += Time.deltaTime)
        {
            GMScript.instance.padeImage.color = new Color(0f, 0f, 0f, i);
            yield return null;
        }
        for (float i = 1; i >= 0; i -= Time.deltaTime)
        {
            GMScript.instance.padeImage.color = new Color(0f, 0f, 0f, i);
            yield return null;
        }
        GMScript.instance.padeImage.gameObject.SetActive(false);
    }

    void Change_CameraPosition(Transform target, bool isFollow)
    {
        if(isFollow == true)
        {
            // Passing false snaps the camera into CamPos2's local frame, so it then follows the
            // player. The explicit position and rotation set that pose again in world space.
            Camera.main.transform.SetParent(followCamPos, false);

            Camera.main.transform.position = followCamPos.position;
            Camera.main.transform.rotation = followCamPos.rotation;
        
        }
        else
        {
            Camera.main.transform.position = target.position;
            Camera.main.transform.rotation = target.rotation;
        }
    }

    IEnumerator When_CameraChanges()
    {
        switch (index)
        {
            case 1:
                playing = true;

                cameraLooksAtPlayer = true;
                yield return new WaitForSeconds(2f);
                Camera.main.GetComponent<rotationScript>().enabled = false;

                // Unparents the camera first, so the fixed shot stays put instead of moving with
                // the player.
                followCamPos.DetachChildren();

                Change_CameraPosition(camPos[0], false);

                // Teleports the player to playerPos[0] and restarts the route from waypoint 0.
                transform.position = playerPos[0].position;
                index = 0;
                agent.SetDestination(path1[index].transform.position);

                yield return new WaitForSeconds(3f);
                yield return new WaitForSeconds(2f);

                Change_CameraPosition(null, true);
                break;

            case 4:

                followCamPos.DetachChildren();
                cameraLooksAtPlayer = false;
                

                Change_CameraPosition(camPos[1], false);

                // From this cut on, the agent runs at speed 15.
                agent.speed = 15f;

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                break;
            case 9:

                followCamPos.DetachChildren();
                Change_CameraPosition(camPos[2], false);

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                break;
            case 18:

                cameraLooksAtPlayer = true;
                followCamPos.DetachChildren();
                Change_CameraPosition(camPos[3], false);

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                cameraLooksAtPlayer = false;
                break;

            default:

                break;
        }
    }
}
