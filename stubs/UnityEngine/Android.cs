// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject), a device part: an
// object keeps what is set on it, so an intent holds its action, data and package, and the
// activity's startActivity shows the intent it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0) values["value"] = args[0];
        }

        /// <summary>A setter such as setAction keeps its argument and returns this object, as an Intent's do.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            values[methodName] = args.FirstOrDefault();
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity") Application.shown("activity started: " + args[0]);
            else values[methodName] = args.FirstOrDefault();
        }

        public override string ToString() =>
            className + (values.Count == 0 ? "" : " {" + string.Join(", ", values.Select(v => v.Key + " " + v.Value)) + "}");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>Intent's ACTION_ constants and UnityPlayer's currentActivity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName.StartsWith("ACTION_")) return (T)(object)("android.intent.action." + fieldName.Substring(7));
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        /// <summary>A factory such as Uri.parse: a new object holding its argument.</summary>
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className, args);
    }
}
