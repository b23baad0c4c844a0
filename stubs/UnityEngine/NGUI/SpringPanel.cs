// Stand-in for NGUI's SpringPanel: springs a panel to a position. Here the panel gets there at once.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public static SpringPanel Begin(GameObject _go, Vector3 _pos, float _strength)
    {
        SpringPanel sp = _go.AddMissingComponent<SpringPanel>();
        sp.target = _pos;
        sp.strength = _strength;
        _go.transform.localPosition = _pos;
        return sp;
    }
}
