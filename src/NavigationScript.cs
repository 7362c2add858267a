/*
 * Moves a NavMeshAgent back and forth along a list of checkpoints and pauses it when something
 * blocks the way ahead. Each frame, once the agent is within 5 units of its target, Update moves
 * the checkpoint index up the list to the last point and then back down to the first. Separately,
 * a repeating raycast every half second sets the agent's speed to 0 or back to 7.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NavigationScript : MonoBehaviour
{
    public int cpCounter;
    NavMeshAgent agent;
    /// <summary>
    /// Normal agent speed, restored whenever the forward raycast hits nothing.
    /// </summary>
    int speed = 7;
    public Transform raycastPoint;
    public List<Transform> checkPoints = new List<Transform>();

    private bool reach_0, reach_1;
    // Use this for initialization
    void Start()
    {
        reach_0 = true;
        raycastPoint = transform.Find("RayCast_Point");
        InvokeRepeating("lookForObstacles", 0, 0.5f);
        cpCounter = 0;
        agent = GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// Casts up to 25 units forward from raycastPoint. A hit on a "2ndCollider" object, or on a
    /// "Traffic_Car" closer than 5 units, stops the agent, and no hit restores the normal speed. A
    /// hit on anything else leaves the speed unchanged, so a stopped agent stays stopped while such
    /// an object is in front.
    /// </summary>
    void lookForObstacles()
    {
        RaycastHit hit;

        if (Physics.Raycast(raycastPoint.position, 1 * raycastPoint.transform.forward, out hit, 25))
        {
            if (hit.collider.gameObject.tag == "2ndCollider")
            {
                agent.speed = 0;
            }
            else if (hit.collider.gameObject.tag == "Traffic_Car" && Vector3.Distance(transform.position, hit.collider.transform.position) < 5)
            {
                agent.speed = 0;
            }
        }
        else
        {
            agent.speed = speed;
        }
        Debug.DrawRay(raycastPoint.transform.position, 1 * raycastPoint.transform.forward * 15);

    }

    // Update is called once per frame
    void Update()
    {
        checkNextPoint();
    }

    void checkNextPoint()
    {
        // With an empty list the agent is never given a destination; while a new path is still
        // being worked out, the old remainingDistance would count as another arrival.
        if (checkPoints.Count > 0 && !agent.pathPending)
        {
            // reach_0 is raised at the first point and cleared at the last; between them it keeps
            // its last value, which holds the direction of travel. With 4 checkpoints, the index
            // runs 0, 1, 2, 3 and then 2, 1, 0.
            if (cpCounter == 0)
            {
                reach_0 = true;
                reach_1 = false;
            }
            else if (cpCounter == checkPoints.Count - 1)
            {
                reach_0 = false;
                reach_1 = true;
            }


            if (agent.remainingDistance < 5 && reach_0 == true && cpCounter < checkPoints.Count - 1) //ahead
            {
                if (reach_0 == true)
                {
                    cpCounter++;
                    if (cpCounter > checkPoints.Count - 1)
                    {
                        cpCounter = checkPoints.Count - 1;
                    }
                    agent.SetDestination(checkPoints[cpCounter].position);
                }
            }

            else if (agent.remainingDistance < 5)

            {
                // Walking back down is clamped at 0, where reach_0 turns the agent forward again
                // on the next check.
                cpCounter--;
                if (cpCounter < 0)
                    cpCounter = 0;

                agent.SetDestination(checkPoints[cpCounter].position);
            }
        }
    }
}
