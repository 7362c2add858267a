/*
 * Drives a short-lived projectile that waits 0.2 seconds, then flies forward at speed and plays an
 * explosion sound; it destroys itself after 5 seconds if it hits nothing. On touching an enemy
 * that is not already reacting, it halts the enemy's NavMeshAgent, plays a hit animation, deals 10
 * through HealthUpdate and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class playerExplosion : MonoBehaviour
{

    Rigidbody rbody;
    public int speed;
    // Use this for initialization
    bool isMoving;
    bool dirctionalMove;
    Vector3 velocity;
    NavMeshPath path;
    void Start()
    {
        rbody = GetComponent<Rigidbody>();
        Destroy(this.gameObject, 5f);
        StartCoroutine(ExplosionEffect());
    }

    IEnumerator ExplosionEffect()
    {
        yield return new WaitForSeconds(0.2f);
        isMoving = true;
        GMScript.instance.Ui_Sound_Function(GMScript.instance.explosionAudio1);
    }
    // Update is called once per frame
    void Update()
    {
        if (isMoving == true)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "enemy")
        {
            Animator animator = col.gameObject.GetComponent<Animator>();
            EnemyAI enemyAI = col.gameObject.GetComponent<EnemyAI>();

            // The reaction flag keeps an enemy that is already reacting from being hit again.
            if (enemyAI.reaction == true)
                return;

            enemyAI.reaction = true;

            GameObject explosion = Instantiate(GMScript.instance.explo2, transform.position, Quaternion.identity);
            Destroy(explosion, 1f);
            NavMeshAgent agent = col.gameObject.GetComponent<NavMeshAgent>();
            // The agent's velocity and path are copied into fields before the agent is stopped and
            // its path cleared.
            velocity = agent.velocity;
            path = agent.path;
            agent.velocity = Vector3.zero;
            agent.ResetPath();
            animator.CrossFade("Big Body Blow", 0.001f);
            enemyAI.HealthUpdate(10);
            GMScript.instance.Ui_Sound_Function(enemyAI.enemyPunchImpactSound);
            // Destroy takes effect at the end of the frame, so the health check below still runs.
            Destroy(this.gameObject);
            // An enemy left below 5 health after the hit is knocked down.
            if (enemyAI.enemyHealth < 5)
            {
                enemyAI.Enemydown();
            }
        }
    }

}
