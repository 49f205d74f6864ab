// Stand-in for the A* Pathfinding plug-in (plain): a scan ends at once, and AILerp moves its object
// straight to its target position (or its first target) at `speed`, facing it, while canMove, and
// calls OnTargetReached once when there.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nothing here builds a graph or searches a path: Scan only logs, and AILerp's straight line
/// crosses obstacles, unlike the plug-in, which scans its graphs and follows the path it finds.
/// </summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public bool isScanning { get; private set; }

    protected virtual void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        isScanning = true;
        Debug.Log("A* scan");
        isScanning = false;
    }
}

public class AILerp : MonoBehaviour
{
    public float speed = 3f;
    public float switchPathInterpolationSpeed = 5f;
    public bool canMove = true;
    public List<Transform> target = new List<Transform>();

    Vector3 destination;
    bool hasDestination, reached;

    public void ForceSeachPathByPosition(Vector3 position)
    {
        destination = position;
        hasDestination = true;
        reached = false;
    }

    public void ForceSearchPath()
    {
        if (target.Count > 0 && target[0] != null) ForceSeachPathByPosition(target[0].position);
    }

    public void TrySearchPath()
    {
        ForceSearchPath();
    }

    public virtual void OnTargetReached()
    {
    }

    protected virtual void Update()
    {
        if (!canMove || !hasDestination || reached) return;
        var t = transform;
        var pos = t.position;
        var to = new Vector3(destination.x, destination.y, pos.z);
        var dir = to - pos;
        float step = speed * Time.deltaTime;
        if (dir.magnitude > 1e-4f)
        {
            var q = Quaternion.LookRotation(dir, Vector3.back);
            q.x = 0;
            q.y = 0;
            t.rotation = q;
        }
        if (dir.magnitude <= step)
        {
            t.position = to;
            reached = true;
            OnTargetReached();
        }
        else t.position = pos + dir.normalized * step;
    }

    protected virtual void OnEnable()
    {
        reached = false;
        hasDestination = false;
    }
}
