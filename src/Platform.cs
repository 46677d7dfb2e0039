/*
 * Moving-platform ActivationEffect. While Activate has set moving, Update carries the block back
 * and forth between start and end, and Desactivate stops it wherever it is.
 */
using UnityEngine;

public class Platform : ActivationEffect
{
    [Tooltip("positions, between which the platform shall move")] public Transform start;
    [Tooltip("positions, between which the platform shall move")] public Transform end;
    [Tooltip("speed with which platform will move from point to point"), Range(0f, 20f)] public float speed;

    Vector2 current_target;

    private void Start()
    {
        current_target = end.position;
    }
    void Update()
    {
        if (moving)
        {
            // Coming within 0.01 of an end point turns the target to the other one, so the block
            // shuttles back and forth without overshooting.
            if(Vector2.Distance(block.transform.position, end.position) < 0.01f)
            {
                current_target = start.position;
            }
            if (Vector2.Distance(block.transform.position, start.position) < 0.01f)
            {
                current_target = end.position;
            }

            // Speed is units per second.
            block.transform.position = Vector2.MoveTowards(block.transform.position, current_target, speed * Time.deltaTime);
        }
    }
}
