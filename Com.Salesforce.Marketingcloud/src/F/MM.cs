/*
 * Exposes the static helpers of Java class com/salesforce/marketingcloud/f/m to C#. These convert
 * between Java values: a no-argument TimeZone and Charset, String to Date and Date to String, Map
 * to JSONArray and back, and String to String. Each method marshals its arguments into JNI
 * references, calls the Java static by name and descriptor through the shared _members, and wraps
 * or converts the returned reference. There are no instance methods, so the internal constructor
 * is used only to wrap references from Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;
using Org.Json;


namespace Com.Salesforce.Marketingcloud.F
{

    [Register ("com/salesforce/marketingcloud/f/m", DoNotGenerateAcw = true)]
    public sealed class MM : Java.Lang.Object
    {
        /// <summary>
        /// Shared lookup of the Java class and its static methods, keyed by "name.descriptor"
        /// strings.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/f/m", typeof (MM));

        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference; no public constructor is exposed.
        /// </summary>
        internal MM (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Calls the no-argument static a and wraps the returned Java TimeZone.
        /// </summary>
        [Register ("a", "()Ljava/util/TimeZone;", "")]
        public static unsafe Java.Util.TimeZone A () {
            Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.()Ljava/util/TimeZone;", null);
            return Java.Lang.Object.GetObject<Java.Util.TimeZone> (__result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Passes the string to Java a(String) and wraps the returned Java Date; the string's local
        /// reference is freed in finally.
        /// </summary>
        [Register ("a", "(Ljava/lang/String;)Ljava/util/Date;", "")]
        public static unsafe Date A (string p0) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.(Ljava/lang/String;)Ljava/util/Date;", __args);
                return Java.Lang.Object.GetObject<Date> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
            }
        }

        /// <summary>
        /// Passes the Date's existing handle, or IntPtr.Zero for null, to Java a(Date), and
        /// converts the returned Java String to a managed string.
        /// </summary>
        [Register ("a", "(Ljava/util/Date;)Ljava/lang/String;", "")]
        public static unsafe string A (Date p0) {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
            __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
            string __ret = JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("a.(Ljava/util/Date;)Ljava/lang/String;", __args).Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive (p0);
            return __ret;
        }

        /// <summary>
        /// Converts the dictionary to a Java Map local reference, calls Java a(Map), and wraps the
        /// resulting JSONArray; the Map reference is freed in finally.
        /// </summary>
        [Register ("a", "(Ljava/util/Map;)Lorg/json/JSONArray;", "")]
        public static unsafe JSONArray A (IDictionary<string, string> p0) {
            IntPtr intPtr_p0 = JavaDictionary<string, string>.ToLocalJniHandle (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_p0);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.(Ljava/util/Map;)Lorg/json/JSONArray;", __args);
                return Java.Lang.Object.GetObject<JSONArray> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_p0);
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Calls the no-argument static b and wraps the returned Java Charset.
        /// </summary>
        [Register ("b", "()Ljava/nio/charset/Charset;", "")]
        public static unsafe Java.Nio.Charset.Charset B () {
            Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("b.()Ljava/nio/charset/Charset;", null);
            return Java.Lang.Object.GetObject<Java.Nio.Charset.Charset> (__result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Sends one string to Java b(String) and converts the Java String it returns back to a
        /// managed string.
        /// </summary>
        [Register ("b", "(Ljava/lang/String;)Ljava/lang/String;", "")]
        public static unsafe string B (string p0) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("b.(Ljava/lang/String;)Ljava/lang/String;", __args);
                return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
            }
        }

        /// <summary>
        /// Passes the JSONArray handle to Java b(JSONArray). FromJniHandle then turns the returned
        /// Java Map into an IDictionary&lt;string, string&gt; and takes over its local reference.
        /// </summary>
        [Register ("b", "(Lorg/json/JSONArray;)Ljava/util/Map;", "")]
        public static unsafe IDictionary<string, string> B(JSONArray p0) {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[1];
            __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
            IDictionary<string, string>  __ret = Android.Runtime.JavaDictionary<string, string>.FromJniHandle (_members.StaticMethods.InvokeObjectMethod ("b.(Lorg/json/JSONArray;)Ljava/util/Map;", __args).Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive (p0);
            return __ret;
		}
    }
}
