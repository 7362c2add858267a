using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.AI;
using ControlFreak2;
/// <summary>
/// Walks path1 in a loop and cuts the camera to fixed spots at set waypoint indices.
/// </summary>
public class playerr : MonoBehaviour {
    public GameObject[] path1;

    Animator anim;
    NavMeshAgent agent;
    bool isRuning;
    public int index;
    public float speed;
    bool onetime;
    public Transform[] camPos;
    public Transform[] playerPos;
    bool x;
    bool y;
    Transform cmpos;

    bool playing = false;
    int cutIndex = -1;

    void Start () {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        // Direct child only; the follow view parents the camera here.
        cmpos = transform.Find("CamPos2");

        StartCoroutine(Startrun());
        x = true;
    }

    void Update () {
        // Started every frame; the onetime flag in Plus lets only one waypoint advance through per
        // second.
        StartCoroutine(Plus());

        if (x)
        {
            Camera.main.transform.LookAt(transform);
        }

        // Only case 1 sets playing, so reaching waypoint 3 or 7 re-arms that cut.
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
    /// isRuning gates waypoint advance in Plus.
    /// </summary>
    IEnumerator Startrun()
    {
        yield return new WaitForSeconds(3);
        anim.SetBool("run", true);
        isRuning = true;
        transform.Find("1").gameObject.SetActive(true);
        Camera.main.GetComponent<CameraMove>().enabled = false;
    }

    IEnumerator Plus()
    {
        // Advances once within 5 units of the current target, wrapping to 0 past the last
        // waypoint.
        if (isRuning == true && agent.remainingDistance < 5f && onetime == false)
        {
            onetime = true;
            index++;
            if (index >= path1.Length) index = 0;
            agent.SetDestination(path1[index].transform.position);
            yield return new WaitForSeconds(1f);
            onetime = false;
        }
    }

    /// <summary>
    /// Fades to black over about one second, then back, stepped by frame time.
    /// </summary>
    IEnumerator PadeEffect()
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

    /// <summary>
    /// target is ignored when following, so callers pass null.
    /// </summary>
    void Change_CameraPosition(Transform target, bool isFollow)
    {
        if(isFollow == true)
        {
            // Parenting keeps the camera with the character; fixed cuts detach it first.
            Camera.main.transform.SetParent(cmpos, false);

            Camera.main.transform.position = cmpos.position;
            Camera.main.transform.rotation = cmpos.rotation;
        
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

                x = true;
                yield return new WaitForSeconds(2f);
                Camera.main.GetComponent<rotationScript>().enabled = false;

                cmpos.DetachChildren();

                Change_CameraPosition(camPos[0], false);

                // Teleports to the start spot and heads back to path1[0].
                transform.position = playerPos[0].position;
                index = 0;
                agent.SetDestination(path1[index].transform.position);

                yield return new WaitForSeconds(3f);
                yield return new WaitForSeconds(2f);

                Change_CameraPosition(null, true);
                break;

            case 4:

                cmpos.DetachChildren();
                x = false;
                

                Change_CameraPosition(camPos[1], false);

                agent.speed = 15f;

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                break;
            case 9:

                cmpos.DetachChildren();
                Change_CameraPosition(camPos[2], false);

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                break;
            case 18:

                x = true;
                cmpos.DetachChildren();
                Change_CameraPosition(camPos[3], false);

                yield return new WaitForSeconds(5f);

                Change_CameraPosition(null, true);
                x = false;
                break;

            default:

                break;
        }
    }
}
