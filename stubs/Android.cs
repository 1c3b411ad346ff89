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
        static readonly HashSet<string> readyAds = new HashSet<string>();

        static AndroidDevice() => Reset();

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

        // Forgets the calls and answers, then the services answer as a device's would: billing says
        // unpaid, a loaded ad slot is ready until it is shown, the clock sync sends this machine's time.
        public static void Reset()
        {
            Calls.Clear();
            Answers.Clear();
            readyAds.Clear();
            Answers["buyCredits"] = args => Send("PaymentController", "PaymentFailure", (string)args[0]);
            Answers["syncTimestamp"] = args => Send("GameMaster", "OnTimestampSynced", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            Answers["loadAd"] = args =>
            {
                readyAds.Add(args[0].ToString());
                return Send("AndroidAdBridge", "OnAdLoaded", args[0].ToString());
            };
            Answers["isAdLoaded"] = Answers["isAdLoadedWhenShow"] = args => readyAds.Contains(args[0].ToString());
            Answers["showAd"] = args =>
            {
                if (!readyAds.Remove(args[0].ToString())) return null;
                Send("AndroidAdBridge", "OnAdRewarded", args[0].ToString());
                return Send("AndroidAdBridge", "OnAdClosed", args[0].ToString());
            };
        }

        static object Send(string objectName, string methodName, string message)
        {
            UnitySendMessage(objectName, methodName, message);
            return null;
        }
    }
}
