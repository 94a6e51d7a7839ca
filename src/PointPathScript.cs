/*
 * Moves the transform straight through the points in a loop and pauses at each one. Movement and
 * the pause are both counted per frame rather than in seconds.
 */
using UnityEngine;

public class PointPathScript : MonoBehaviour
{
    public float speed = 0.1f;
    public Transform[] points;
    private int targetPoint;
    private Vector3 destination;
    public float pauseTime;
    private float myTimer = 0;

    public bool V3Equal(Vector3 a, Vector3 b)
    {
        return Vector3.SqrMagnitude(a - b) < 0.1;
    }

    void GotoNextPoint()
    {
        if (points.Length == 0)
            return;

        if (points[targetPoint])
        {
            destination = points[targetPoint].position;
            // speed is the distance stepped per frame, so the actual speed depends on frame rate.
            transform.position = Vector3.MoveTowards(transform.position, destination, speed);
        }
        // Exact equality works because MoveTowards returns the target itself once it is within one
        // step.
        if (transform.position == destination && myTimer < pauseTime)
        {
            // The pause is counted in frames: pauseTime 1 takes 100 frames at the point.
            myTimer += 0.01f;
        }
        if (transform.position == destination && myTimer >= pauseTime)
        {
            targetPoint = (targetPoint + 1) % points.Length;
        }
        // With pauseTime 0, the timer never rises and the index advances on the frame of arrival.
        if(myTimer >= pauseTime)
        {
            myTimer = 0;
        }

    }

    void Update()
    {
        GotoNextPoint();
    }
}
