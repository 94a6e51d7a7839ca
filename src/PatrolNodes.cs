/*
 * Walks a NavMeshAgent around the points array in a loop. Update treats a remaining distance under
 * 0.1 as arrival, and can then zero the speed for waitTime seconds and switch the sprite to Idle.
 * Unless it is waiting, it can snap the rotation toward the next point. It then calls
 * GotoNextPoint, which sends the agent on and advances the index. changingDestination locks the
 * arrival check for 0.2 s so one arrival does not fire on several frames. On enable, a
 * SightCone_RayCast child is switched on again after two seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class PatrolNodes : MonoBehaviour
{
    public Transform[] points;
    /// <summary>
    /// Index of the point sent next; Start overwrites it with startingNode.
    /// </summary>
    public int destPoint = 0;
    NavMeshAgent agent;
    bool changingDestination = false;
    public int startingNode;
    public bool waitAtNodes;
    float agentInitialSpeed;
    bool speedResetBool;
    public float waitTime = 1;
    public bool changeModeOnIdle;
    public bool fastTurn = true;
    void Start()
    {
        destPoint = startingNode;
        agent = GetComponent<NavMeshAgent>();
        agentInitialSpeed = agent.speed;
        // With auto-braking off, the agent keeps full speed into each point instead of slowing as
        // it nears it.
        agent.autoBraking = false;
    }

    void OnEnable()
    {
        if (GetComponentInChildren<SightCone_RayCast>())
        {
            Invoke("ReEnableSCRC", 2);
        }
    }

    void ReEnableSCRC()
    { 
        GetComponentInChildren<SightCone_RayCast>().enabled = true;
    }

    void GotoNextPoint()
    {

        if (points.Length == 0)
            return;


        agent.destination = points[destPoint].position;


        // Wraps the index: with three points, 2 becomes 3 and then resets to 0.
        destPoint = (destPoint + 1);
        if(destPoint == points.Length)
        {
            destPoint = 0;
        }

    }

    void Update()
    {

        if (points.Length > 0 && agent.remainingDistance < 0.1f && !changingDestination)
        {
            // speedResetBool stays true until resetAgentSpeed runs, so each wait schedules only
            // one reset.
            if (waitAtNodes && speedResetBool == false)
            {
                speedResetBool = true;
                agent.speed = 0;
                Invoke("resetAgentSpeed", waitTime);
                if (changeModeOnIdle)
                {
                    if (GetComponent<SpriteFacingMecanim>())
                    {
                        GetComponent<SpriteFacingMecanim>().mode = SpriteFacingMecanim.Modes.Idle;
                    }
                }
            }

            changingDestination = true;

            // destPoint already names the point about to be sent, so this vector faces the
            // upcoming target.
            Vector3 lookVector = points[destPoint].position - (transform.position);
            // When a wait has just begun, speedResetBool is already true, so the snap turn only
            // happens at nodes where the agent does not pause.
            if (speedResetBool == false)
            {
                if (fastTurn)
                {
                    Quaternion newRotation = Quaternion.LookRotation(lookVector);
                    transform.rotation = newRotation;
                }
            }


            // The next destination is set even during a wait, so the agent moves on as soon as its
            // speed is restored.
            GotoNextPoint();
            Invoke("ResetChangingDestination", 0.2f);
        }
    }

    /// <summary>
    /// Restores the speed captured in Start, clears the wait flag and switches the sprite back to
    /// Run.
    /// </summary>
    void resetAgentSpeed()
    {
        agent.speed = agentInitialSpeed;
        speedResetBool = false;
        if (changeModeOnIdle)
        {
            if (GetComponent<SpriteFacingMecanim>())
            {
                GetComponent<SpriteFacingMecanim>().mode = SpriteFacingMecanim.Modes.Run;
            }
        }
    }
    void ResetChangingDestination()
    {
        changingDestination = false;
    }
}
