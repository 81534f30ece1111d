/*
 * Walks the transform toward a target set by MoveToPos at Speed units per second, stopping within
 * 0.1 units and mirroring scale x to face the direction of travel.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
    Vector3 right = new Vector3(-1, 1, 1);
    Vector3 left = new Vector3( 1, 1, 1);
    public float Speed;
    Vector3 targetPos;
    bool isMove;

    public void MoveToPos(Vector3 pos)
    {
        targetPos = pos;
        isMove = true;
    }

    void Update()
    {
        if(isMove)
        {
            var length = Vector3.Distance(targetPos, transform.position);
            if(length <= 0.1f)
            {
                isMove = false;
            }
            else
            {
                Vector3 dir = targetPos - transform.position;
                Vector3 targetDir = dir.normalized;

                // Moving toward positive x sets scale x to -1; any other direction sets it to 1.
                if (targetDir.x > 0)
                {
                    transform.localScale = right;
                }
                else
                {
                    transform.localScale = left;
                }

                Vector3 offset = (targetDir * Speed * Time.deltaTime);
                // Clamps the final step so the transform lands on the target instead of
                // overshooting it.
                if(offset.magnitude > dir.magnitude)
                {
                    offset = dir;
                }
                // Depth also drops by Speed/100 each frame, e.g. 0.05 per frame at Speed 5.
                offset.z -= Speed / 100;
                transform.position = transform.position + offset;
            }
        }
    }
}
