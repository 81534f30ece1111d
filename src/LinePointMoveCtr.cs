/*
 * Walks the object along a path of points, taken either from fixed positions or from transforms
 * read live each frame. Update steps Speed units per second toward the current point and moves on
 * when close enough. OnMove may alter each displacement before it is applied, OnNextPoint reports
 * each new target index and OnFinished fires at the end of every pass. loop sets how many extra
 * passes follow the first, and -1 loops forever.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinePointMoveCtr : MonoBehaviour {

    public float Speed = 1;
    public float ignoreDistance = 0.1f;

    /// <summary>
    /// Index of the point being approached; a start index at or past the end finishes at once
    /// without raising OnFinished.
    /// </summary>
    public int cur_index = 0;

    public int loop = 0;

    List<Vector3> _points;
    List<Transform> _trans;
    bool isMove = false;

    int pointCount;

    int loopCount;

    public System.Func<Vector3, Vector3> OnMove;

    public System.Action<int> OnNextPoint;
    public System.Action OnFinished;

    public void Move(List<Vector3> points, int index = 0)
    {
        _points = points;
        // The count is fixed here, so items added to the list later are not visited.
        pointCount = points.Count;
        _trans = null;
        cur_index = index;
        isMove = true;
        loopCount = 0;
    }

    public void Move(List<Transform> trans, int index = 0)
    {
        _trans = trans;
        pointCount = trans.Count;
        _points = null;
        cur_index = index;
        isMove = true;
        loopCount = 0;
    }

    void Update()
    {
        if (!isMove || (_points == null && _trans == null) || IsFinish())
            return;
        var curpos = GetPos(cur_index);
        Vector3 dpos = curpos - transform.position;
        float dMagnitude = dpos.magnitude;

        Vector3 dir = dpos.normalized * Speed * Time.deltaTime;
        // Within ignoreDistance, or when this frame's step would overshoot, the remaining gap is
        // applied whole and the next point is taken.
        if (dMagnitude <= ignoreDistance || dir.magnitude > dMagnitude)
        {
            SetPos(dpos);
            NextPoint();
        }
        else
        {
            SetPos(dir);
        }
    }

    public void SetNearestIndex()
    {
        var index = 0;
        for (int i = 1; i < pointCount; i++)
        {
            float curMagnitude = (transform.position - GetPos(i)).magnitude;
            float minMagnitude = (transform.position - GetPos(index)).magnitude;
            // On equal distances the later index wins.
            index = curMagnitude > minMagnitude ? index : i;
        }
        cur_index = index;
    }

    Vector3 GetPos(int index)
    {
        return _points != null ? _points[index] : _trans[index].position;
    }

    void SetPos(Vector3 dir)
    {
        if (OnMove != null)
            dir = OnMove(dir);

        transform.position += dir;
    }

    void NextPoint()
    {
        cur_index += 1;
        if (IsFinish())
        {
            // Movement stops before OnFinished so the handler may call Move again; the loop
            // settings then restart from index 0.
            isMove = false;
            if (OnFinished != null)
                OnFinished();
            // Example: loop 2 gives three passes, as the restart happens at loopCount 0 and 1 but
            // not at 2.
            if (loop > 0 && loopCount < loop)
            {
                cur_index = 0;
                loopCount++;
                isMove = true;
            }
            else if (loop == -1)
            {
                cur_index = 0;
                isMove = true;
            }
        }
        else
        {
            if (OnNextPoint != null)
                OnNextPoint(cur_index);
        }
    }

    bool IsFinish()
    {
        return cur_index >= pointCount;
    }
}
