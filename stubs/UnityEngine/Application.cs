// Stands in for UnityEngine.Application (the device is an Android phone; OpenURL logs, Quit asks the
// driver to stop), RuntimePlatform, and AndroidJavaClass / AndroidJavaObject, the Java bridge,
// which log each call and hand back new bridge objects for object results.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string identifier { get { return "com.examplegames.slots"; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string text, LogType type)
        {
            // Listeners get an empty stack trace here, whatever the message; Unity hands over the
            // captured trace when one is recorded.
            logMessageReceived?.Invoke(text, "", type);
        }

        internal static void ClearListeners()
        {
            logMessageReceived = null;
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJava new " + className + Args(args));
        }

        static string Args(object[] args)
        {
            return "(" + string.Join(", ", System.Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.className : a == null ? "null" : a.ToString())) + ")";
        }

        /// <summary>
        /// Results that are neither bridge objects nor strings are the type's default here, and
        /// string results are the member's path; Unity returns what the Java side gives.
        /// </summary>
        static T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
            }
            return typeof(T) == typeof(string) ? (T)(object)member : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava " + className + "." + methodName + Args(args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava " + className + "." + fieldName);
            return Result<T>(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
