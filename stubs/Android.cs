// Stand-in for the phone app around the game (AndroidJavaClass/AndroidJavaObject and the platform's ad and
// billing services; not rebuilt): it records each message the game sends. It tells the scene's "SystemNotify"
// object that a rewarded video is ready, and on the video message plays a stand-in video and reports it
// watched, as the app does with UnitySendMessage. Billing answers unpaid: it never reports an item bought.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Dispose() { }

        public void CallStatic(string methodName, params object[] args)
        {
            Platform.Receive(methodName + "(" + string.Join(",", args.Select(Convert.ToString)) + ")");
            if (methodName == "saveParam" && args.Length == 1 && args[0] is int msg) Platform.Message(msg);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Platform
    {
        public const int VideoMessage = 8;
        /// <summary>Every call the game made, e.g. "saveParam(8)".</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>Game seconds the stand-in video plays before it is reported watched.</summary>
        public static float VideoSeconds = 1;
        private static double videoEndsAt = -1;
        private static GameObject toldReady;

        internal static void Receive(string call) { Messages.Add(call); }

        internal static void Message(int msg)
        {
            if (msg == VideoMessage && videoEndsAt < 0) videoEndsAt = Time.timeDouble + VideoSeconds;
        }

        internal static void OnFrame()
        {
            if (toldReady == null)
            {
                toldReady = GameObject.Find("SystemNotify");
                if (toldReady != null) SendMessage("NotifyVideoReady", "1");
            }
            if (videoEndsAt >= 0 && Time.timeDouble >= videoEndsAt)
            {
                videoEndsAt = -1;
                SendMessage("NotifyVideoWatched", "1");
            }
        }

        /// <summary>UnitySendMessage("SystemNotify", method, param), as the app calls back into the game.</summary>
        public static void SendMessage(string method, string param)
        {
            GameObject receiver = GameObject.Find("SystemNotify");
            if (receiver == null) return;
            foreach (MonoBehaviour b in receiver.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo m = UnityEngine.Messages.Find(b.GetType(), method, 1);
                if (m != null) Engine.Guard(() => m.Invoke(b, new object[] { param }));
            }
        }

        internal static void Reset() { Messages.Clear(); videoEndsAt = -1; toldReady = null; }
    }
}
