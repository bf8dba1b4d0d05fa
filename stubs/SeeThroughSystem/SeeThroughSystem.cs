// Stand-in for the See-through System camera component: only its enabled flag is used; nothing is
// drawn.
public class SeeThroughSystem : UnityEngine.MonoBehaviour { }
