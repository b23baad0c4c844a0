// Stand-in for Unity's AndroidJavaObject: a Java object on the Android device side. There is no
// Java here; every call is answered by AndroidDevice, from the class name, member name and arguments.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string m_ClassName;

        internal AndroidJavaObject(string _className)
        {
            m_ClassName = _className;
        }

        public void Call(string _methodName, params object[] _args)
        {
            AndroidDevice.Answer(m_ClassName, _methodName, _args);
        }

        public ReturnType Call<ReturnType>(string _methodName, params object[] _args)
        {
            return Convert<ReturnType>(AndroidDevice.Answer(m_ClassName, _methodName, _args));
        }

        public ReturnType CallStatic<ReturnType>(string _methodName, params object[] _args)
        {
            return Convert<ReturnType>(AndroidDevice.Answer(m_ClassName, _methodName, _args));
        }

        public FieldType Get<FieldType>(string _fieldName)
        {
            return Convert<FieldType>(AndroidDevice.Answer(m_ClassName, _fieldName, null));
        }

        public FieldType GetStatic<FieldType>(string _fieldName)
        {
            return Convert<FieldType>(AndroidDevice.Answer(m_ClassName, _fieldName, null));
        }

        private static T Convert<T>(object _answer)
        {
            return _answer is T ? (T)_answer : default(T);
        }
    }
}
