// Stand-in for the Android side of the app behind AndroidJavaClass: the app's Java classes and the
// billing, ad, analytics and remote-config services of a device. Application.platform is Android.
// Each call prints one line and is kept in Calls; a call answers with what a host or test set for its
// method in Answers (a handler that may send messages back), else default(T). It decodes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) => AndroidDevice.Call(className, methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var answer = AndroidDevice.Call(className, methodName, args);
            return answer == null ? default(T) : (T)answer;
        }
    }

    public static class AndroidDevice
    {
        public static readonly List<string> Calls = new List<string>();
        public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        public static void Answer(string methodName, object value) => Answers[methodName] = args => value;

        internal static object Call(string className, string methodName, object[] args)
        {
            var line = className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")";
            Calls.Add(line);
            Debug.Log(line);
            return Answers.TryGetValue(methodName, out var answer) ? answer(args) : null;
        }

        static string Show(object arg) => arg is IEnumerable list && !(arg is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : arg?.ToString();

        // What the Java side sends with UnityPlayer.UnitySendMessage: a method call on a named object.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            var target = Engine.Find(objectName);
            if (target == null) Debug.Log("UnitySendMessage: no object " + objectName);
            else Engine.Send(target, methodName, message);
        }

        public static void Reset()
        {
            Calls.Clear();
            Answers.Clear();
        }
    }
}
