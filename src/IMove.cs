using UnityEngine;

/// <summary>
/// An attacker that can be sent toward a point, stopped and started, and repathed after a scan.
/// </summary>
public interface IMove
{
    void ForceSetMoveTargetPosition(Vector3 targetPosition);

    void SetMoveState(int state);

    void RescanPath();
}
