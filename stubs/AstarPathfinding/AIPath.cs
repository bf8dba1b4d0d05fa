// Stand-in for the A* Pathfinding Project's AIPath (the game's version, whose `target` is a
// point). The scene's graph is missing and the ground is flat, so a path is the straight line from
// the feet to the target; it is ready as soon as it is asked for. Movement is on the ground plane.
using UnityEngine;
using Pathfinding;

public class AIPath : MonoBehaviour
{
    public Vector3 target;
    public float speed = 3f;
    public float turningSpeed = 5f;

    protected Transform tr;
    protected Seeker seeker;
    protected Vector3 targetDirection;

    bool mHasPath;
    bool mNewPath;
    Vector3 mPathEnd;

    protected virtual void Awake()
    {
        tr = transform;
        seeker = GetComponent<Seeker>();
        if (seeker == null) seeker = gameObject.AddComponent<Seeker>();
    }

    protected virtual void Start() { }

    public virtual void Update() { }

    public virtual void SearchPath()
    {
        mPathEnd = target;
        mHasPath = true;
        mNewPath = true;
    }

    public bool GetNewPath()
    {
        bool b = mNewPath;
        mNewPath = false;
        return b;
    }

    public Vector3 GetLastPosition() { return mHasPath ? mPathEnd : Vector3.zero; }

    public virtual Vector3 GetFeetPosition() { return tr.position; }

    // Velocity toward the path's end on the ground plane at `speed`, no faster than reaches the end
    // in this frame; targetDirection is the direction to the end.
    protected Vector3 CalculateVelocity(Vector3 currentPosition)
    {
        if (!mHasPath) return Vector3.zero;
        Vector3 dir = mPathEnd - currentPosition;
        dir.y = 0f;
        targetDirection = dir;
        float dist = dir.magnitude;
        if (dist < 0.0001f) return Vector3.zero;
        float dt = Time.deltaTime;
        float v = speed;
        if (dt > 0f && v * dt > dist) v = dist / dt;
        return dir / dist * v;
    }

    // Turns tr about the vertical axis toward dir, by turningSpeed times the frame time.
    protected virtual void RotateTowards(Vector3 dir)
    {
        dir.y = 0f;
        if (dir.sqrMagnitude < 0.000001f) return;
        Quaternion to = Quaternion.LookRotation(dir);
        Vector3 e = Quaternion.Slerp(tr.rotation, to, turningSpeed * Time.deltaTime).eulerAngles;
        tr.rotation = Quaternion.Euler(0f, e.y, 0f);
    }
}
