// Stand-in for the Unity engine: UnityEngine.Animator (holds its values; nothing animates).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;

        public void Play(string _stateName)
        {
        }
    }
}
