// Stand-in for NGUI's SpringPanel: springs a panel to a position. Here the panel gets there at once.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public static SpringPanel Begin(GameObject _go, Vector3 _pos, float _strength)
    {
        _go.transform.localPosition = _pos;
        return _go.AddMissingComponent<SpringPanel>();
    }
}
