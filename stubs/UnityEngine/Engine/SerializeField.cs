// Stand-in for the Unity engine: UnityEngine.SerializeField (a non-public field set from a prefab and copied by Instantiate).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
