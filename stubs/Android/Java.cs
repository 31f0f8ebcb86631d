// Stands in for Mono for Android's Java.Lang (Object and its value wrappers), Java.IO, Java.Net and Java.Util.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        /// <summary>
        /// Always IntPtr.Zero in this stub, unlike Mono for Android, where it holds the JNI
        /// reference to the object's Java peer.
        /// </summary>
        public IntPtr Handle { get { return IntPtr.Zero; } }

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(string value) { return value == null ? null : new Value(value); }
        public static implicit operator Object(int value) { return new Value(value); }
        public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
        public static explicit operator int(Object value) { return (int)((Value)value).Boxed; }

        // A string or int wrapped as a Java object; wrappers compare by value.
        internal class Value : Object
        {
            internal readonly object Boxed;
            internal Value(object boxed) { Boxed = boxed; }
            public override bool Equals(object obj) { var v = obj as Value; return v != null && Equals(v.Boxed, Boxed); }
            public override int GetHashCode() { return Boxed.GetHashCode(); }
            public override string ToString() { return Boxed.ToString(); }
        }
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public interface ICharSequence : IJavaObject
    {
    }
}

namespace Java.IO
{
    public interface IFileFilter { }
}

namespace Java.Net
{
    public class InetAddress : Java.Lang.Object { }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object { }
}
