using UnityEngine;

/// <summary>
/// 连击数，每场战斗从 0 开始
/// </summary>
public class Combo : MonoBehaviour
{
    public static int ComboCounter;

    void Awake()
    {
        ComboCounter = 0;
    }
}
