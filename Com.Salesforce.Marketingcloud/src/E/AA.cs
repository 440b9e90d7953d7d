/*
 * Exposes the Java enum class com/salesforce/marketingcloud/e/a to C# through JNI. Static
 * properties fetch the enum's constants, instance properties read and write Java fields on a
 * constant, and the methods forward calls to Java static and instance methods. Every member shares
 * the one _members lookup table, and each call takes the same path. Managed arguments become JNI
 * references, the Java member is invoked by name plus type descriptor, and the result is wrapped
 * back into a managed object. In a finally block, the local references it created are deleted and
 * GC.KeepAlive holds the managed arguments until the Java call has returned.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Salesforce.Marketingcloud.Location;
using Java.Lang;


namespace Com.Salesforce.Marketingcloud.E
{

    [Register ("com/salesforce/marketingcloud/e/a", DoNotGenerateAcw = true)]
    public sealed class AA : Java.Lang.Enum
    {
        /// <summary>
        /// Holds the resolved Java class and a lookup of fields and methods keyed by
        /// "name.descriptor" strings for every member below. The class path must match the Java
        /// class exactly, or the first field or method access fails.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/e/a", typeof (AA));

        /// <summary>
        /// A C# const, so its value is copied into each calling assembly when that code compiles.
        /// Reading K never touches Java, even though the Register attribute maps it to Java field
        /// k.
        /// </summary>
        [Register ("k")]
        public const string K = "X-Subscriber-Token";

        /// <summary>
        /// Each read of C performs a JNI static-field read of field c, whose type descriptor names
        /// this same enum class. GetObject then wraps the returned local reference, taking it over
        /// through TransferLocalRef, so no separate delete is needed.
        /// </summary>
        [Register ("c")]
        public static AA C {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("c.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// D repeats C's pattern for field d. No static getter here caches its result, so each
        /// access costs one JNI round trip.
        /// </summary>
        [Register ("d")]
        public static AA D {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("d.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// E reads static field e the same way; the descriptor after the dot must stay identical to
        /// the Java field's type, or the lookup fails.
        /// </summary>
        [Register ("e")]
        public static AA E {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("e.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// F reads static field f; the wrapper returned is a managed peer over the Java constant,
        /// not a managed copy of its state.
        /// </summary>
        [Register ("f")]
        public static AA F {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("f.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// G reads static field g in the same way as C.
        /// </summary>
        [Register ("g")]
        public static AA G {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("g.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// H reads static field h in the same way as C.
        /// </summary>
        [Register ("h")]
        public static AA H {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("h.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        [Register ("i")]
        public static AA I {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("i.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// J reads static field j; it is the last of the eight static constant getters C through J.
        /// </summary>
        [Register ("j")]
        public static AA J {
            get { return Java.Lang.Object.GetObject<AA> (_members.StaticFields.GetObjectValue ("j.Lcom/salesforce/marketingcloud/e/a;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// Reads and writes the Java int field l; the "I" in "l.I" is the JNI descriptor for int.
        /// Because instances of this class are enum constants, a set changes state that every Java
        /// user of that constant sees.
        /// </summary>
        [Register ("l")]
        public int L {
            get { return _members.InstanceFields.GetInt32Value ("l.I", this); }
            set { _members.InstanceFields.SetValue ("l.I", this, value); }
        }

        /// <summary>
        /// The getter fetches the Java String in field m and converts it to a managed string;
        /// TransferLocalRef releases the fetched local reference after conversion.
        /// </summary>
        [Register ("m")]
        public string M {
            get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("m.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set {
                // Creates a new Java String local reference that this setter owns and must free.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    // The reference type Invalid keeps the JniObjectReference from claiming
                    // ownership of native_value, so the only release is the explicit delete below.
                    _members.InstanceFields.SetValue ("m.Ljava/lang/String;", this, new Java.Interop.JniObjectReference (native_value, Java.Interop.JniObjectReferenceType.Invalid));
                } finally {
                    // Deleting here is valid because after SetValue the Java field holds its own
                    // reference to the string. Running it in finally also frees the local
                    // reference when SetValue throws, so repeated sets do not fill the local
                    // reference table.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// N follows M's get and set pattern on the String field n.
        /// </summary>
        [Register ("n")]
        public string N {
            get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("n.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("n.Ljava/lang/String;", this, new Java.Interop.JniObjectReference (native_value, Java.Interop.JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// O follows M's get and set pattern on the String field o.
        /// </summary>
        [Register ("o")]
        public string O {
            get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("o.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("o.Ljava/lang/String;", this, new Java.Interop.JniObjectReference (native_value, Java.Interop.JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// P follows M's get and set pattern on the String field p.
        /// </summary>
        [Register ("p")]
        public string P {
            get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("p.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("p.Ljava/lang/String;", this, new Java.Interop.JniObjectReference (native_value, Java.Interop.JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Q follows M's get and set pattern on the String field q.
        /// </summary>
        [Register ("q")]
        public string Q {
            get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("q.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("q.Ljava/lang/String;", this, new Java.Interop.JniObjectReference (native_value, Java.Interop.JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Reads and writes the Java long field r; "J" is the JNI descriptor for long, which is
        /// 64-bit like C# long.
        /// </summary>
        [Register ("r")]
        public long R {
            get { return _members.InstanceFields.GetInt64Value ("r.J", this); }
            set { _members.InstanceFields.SetValue ("r.J", this, value); }
        }

        /// <summary>
        /// Raw JNI handle of the Java class, taken from the shared _members so it is resolved only
        /// once.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Returning the shared _members lets base-class helpers use this class's field and method
        /// lookups.
        /// </summary>
        public override Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Reports this wrapper's Java class to the runtime's call-dispatch logic in the base
        /// class.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Reports this wrapper's managed type to the same dispatch logic.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when wrapping an existing Java reference; transfer says how the handle's ownership
        /// passes to the new wrapper. There is no public constructor, so managed code obtains
        /// instances only from Java, such as through C to J, ValueOf or Values.
        /// </summary>
        internal AA (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Forwards to Java static method a(String, String), which returns Object[].
        /// </summary>
        [Register ("a", "(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/Object;", "")]
        public static unsafe Java.Lang.Object[] A (string p0, string p1) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            IntPtr intPtr_string_p1 = JNIEnv.NewString (p1);
            try {
                // The argument buffer is stack memory that lives only for this call, which is why
                // the method is unsafe; its length must equal the Java parameter count.
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [2];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                __args [1] = new Java.Interop.JniArgumentValue (intPtr_string_p1);
                // The name and full descriptor together choose the Java overload; the other "a"
                // overloads differ only in the descriptor string.
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/Object;", __args);
                // GetArray builds a managed array and wraps each element of the Java Object[];
                // TransferLocalRef releases the returned array reference.
                return (Java.Lang.Object[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (Java.Lang.Object));
            } finally {
                // Both string references are freed even when the Java method throws, since this
                // sits in finally.
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
                JNIEnv.DeleteLocalRef (intPtr_string_p1);
            }
        }

        /// <summary>
        /// Same as the two-string overload, with an added LatLon argument for the three-parameter
        /// Java a.
        /// </summary>
        [Register ("a", "(Ljava/lang/String;Ljava/lang/String;Lcom/salesforce/marketingcloud/location/LatLon;)[Ljava/lang/Object;", "")]
        public static unsafe Java.Lang.Object[] A (string p0, string p1, LatLon p2) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            IntPtr intPtr_string_p1 = JNIEnv.NewString (p1);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                __args [1] = new Java.Interop.JniArgumentValue (intPtr_string_p1);
                // A null p2 is passed as IntPtr.Zero, which Java sees as null. Otherwise the
                // existing handle of p2 is passed, so no new local reference is made and only the
                // two strings need deleting.
                __args [2] = new Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((Java.Lang.Object) p2).Handle);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.(Ljava/lang/String;Ljava/lang/String;Lcom/salesforce/marketingcloud/location/LatLon;)[Ljava/lang/Object;", __args);
                return (Java.Lang.Object[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (Java.Lang.Object));
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
                JNIEnv.DeleteLocalRef (intPtr_string_p1);
                // Keeps p2 reachable until the Java call has returned, so its handle cannot be
                // released by the garbage collector while Java still uses it.
                GC.KeepAlive (p2);
            }
        }

        /// <summary>
        /// Forwards a dictionary of string lists and a CC to the void Java static method a(Map, c).
        /// </summary>
        [Register ("a", "(Ljava/util/Map;Lcom/salesforce/marketingcloud/h/c;)V", "")]
        public static unsafe void A (IDictionary<string, global::System.Collections.Generic.IList<string>> p0, global::Com.Salesforce.Marketingcloud.H.CC p1) {
            // Converts the dictionary to a Java Map local reference that this method owns and
            // deletes in finally.
            IntPtr intPtr_p0 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [2];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_p0);
                // The cast through object lets this compile whatever CC's declared type is. At run
                // time, a p1 that is not a Java.Lang.Object throws InvalidCastException before the
                // call.
                __args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((Java.Lang.Object) (object) p1).Handle);
                _members.StaticMethods.InvokeVoidMethod ("a.(Ljava/util/Map;Lcom/salesforce/marketingcloud/h/c;)V", __args);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_p0);
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Single-string form of the static a, with the same marshalling as the two-string
        /// overload.
        /// </summary>
        [Register ("a", "(Ljava/lang/String;)[Ljava/lang/Object;", "")]
        public static unsafe Java.Lang.Object[] A (string p0) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("a.(Ljava/lang/String;)[Ljava/lang/Object;", __args);
                return (Java.Lang.Object[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (Java.Lang.Object));
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
            }
        }

        /// <summary>
        /// Instance call to Java a(MarketingCloudConfig, c, Object[], String, Map), returning the
        /// result wrapped as BB.
        /// </summary>
        [Register ("a", "(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;Ljava/lang/String;Ljava/util/Map;)Lcom/salesforce/marketingcloud/e/b;", "")]
        public unsafe BB A (MarketingCloudConfig p0, global::Com.Salesforce.Marketingcloud.H.CC p1, Java.Lang.Object[] p2, string p3, IDictionary<string, string> p4) {
            // Copies the elements of p2 into a new Java Object[] local reference.
            IntPtr intPtr_arr_p2 = JNIEnv.NewArray<Java.Lang.Object> (p2);
            IntPtr intPtr_string_p3 = JNIEnv.NewString (p3);
            // Converts p4 into a Java Map local reference, deleted in finally.
            IntPtr intPtr_p4 = Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p4);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
                __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((Java.Lang.Object) (object) p1).Handle);
                __args [2] = new Java.Interop.JniArgumentValue (intPtr_arr_p2);
                __args [3] = new Java.Interop.JniArgumentValue (intPtr_string_p3);
                __args [4] = new Java.Interop.JniArgumentValue (intPtr_p4);
                // Calls through this Java object with a virtual method call, so the Java object's
                // runtime class decides which implementation runs.
                Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeAbstractObjectMethod ("a.(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;Ljava/lang/String;Ljava/util/Map;)Lcom/salesforce/marketingcloud/e/b;", this, __args);
                // Wraps the returned reference as a BB and takes over the local reference.
                return global::Java.Lang.Object.GetObject<BB> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // The copy-back and delete of the array run only when p2 is non-null.
                if (p2 != null) {
                    // Writes the Java array's elements back into p2. If Java replaced element 0,
                    // then p2[0] afterward refers to a wrapper of the new object.
                    JNIEnv.CopyArray<Java.Lang.Object> (intPtr_arr_p2, p2);
                    JNIEnv.DeleteLocalRef (intPtr_arr_p2);
                }
                JNIEnv.DeleteLocalRef (intPtr_string_p3);
                JNIEnv.DeleteLocalRef (intPtr_p4);
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
                GC.KeepAlive (p2);
                // All four managed reference arguments are held alive until here, after the call
                // and the copy-back.
                GC.KeepAlive (p4);
            }
        }

        /// <summary>
        /// Same as the five-argument instance overload without the Map, and with the same array
        /// copy-back.
        /// </summary>
        [Register ("a", "(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/b;", "")]
        public unsafe BB A (MarketingCloudConfig p0, global::Com.Salesforce.Marketingcloud.H.CC p1, Java.Lang.Object[] p2, string p3) {
            IntPtr intPtr_arr_p2 = JNIEnv.NewArray<Java.Lang.Object> (p2);
            IntPtr intPtr_string_p3 = JNIEnv.NewString (p3);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [4];
                __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((Java.Lang.Object) (object) p1).Handle);
                __args [2] = new Java.Interop.JniArgumentValue (intPtr_arr_p2);
                __args [3] = new Java.Interop.JniArgumentValue (intPtr_string_p3);
                Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeAbstractObjectMethod ("a.(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/b;", this, __args);
                return global::Java.Lang.Object.GetObject<BB> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                if (p2 != null) {
                    JNIEnv.CopyArray<Java.Lang.Object> (intPtr_arr_p2, p2);
                    JNIEnv.DeleteLocalRef (intPtr_arr_p2);
                }
                JNIEnv.DeleteLocalRef (intPtr_string_p3);
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
                GC.KeepAlive (p2);
            }
        }

        /// <summary>
        /// Three-argument instance overload with an Object[] and no String, again copying array
        /// changes back into p2.
        /// </summary>
        [Register ("a", "(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;)Lcom/salesforce/marketingcloud/e/b;", "")]
        public unsafe BB A (MarketingCloudConfig p0, global::Com.Salesforce.Marketingcloud.H.CC p1, Java.Lang.Object[] p2) {
            IntPtr intPtr_arr_p2 = JNIEnv.NewArray<Java.Lang.Object> (p2);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
                __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((Java.Lang.Object) (object) p1).Handle);
                __args [2] = new Java.Interop.JniArgumentValue (intPtr_arr_p2);
                Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeAbstractObjectMethod ("a.(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;[Ljava/lang/Object;)Lcom/salesforce/marketingcloud/e/b;", this, __args);
                return global::Java.Lang.Object.GetObject<BB> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                if (p2 != null) {
                    JNIEnv.CopyArray<Java.Lang.Object> (intPtr_arr_p2, p2);
                    JNIEnv.DeleteLocalRef (intPtr_arr_p2);
                }
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
                GC.KeepAlive (p2);
            }
        }

        /// <summary>
        /// Variant that takes a String third argument instead of an array, so there is no copy-back
        /// step.
        /// </summary>
        [Register ("a", "(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/b;", "")]
        public unsafe BB A (MarketingCloudConfig p0, global::Com.Salesforce.Marketingcloud.H.CC p1, string p2) {
            IntPtr intPtr_string_p2 = JNIEnv.NewString (p2);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
                __args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((Java.Lang.Object) (object) p1).Handle);
                __args [2] = new Java.Interop.JniArgumentValue (intPtr_string_p2);
                Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeAbstractObjectMethod ("a.(Lcom/salesforce/marketingcloud/MarketingCloudConfig;Lcom/salesforce/marketingcloud/h/c;Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/b;", this, __args);
                return global::Java.Lang.Object.GetObject<BB> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p2);
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Forwards to Java static method b(String, String) using the same string marshalling as
        /// A(string, string).
        /// </summary>
        [Register ("b", "(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/Object;", "")]
        public static unsafe Java.Lang.Object[] B (string p0, string p1) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            IntPtr intPtr_string_p1 = JNIEnv.NewString (p1);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [2];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                __args [1] = new Java.Interop.JniArgumentValue (intPtr_string_p1);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("b.(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/Object;", __args);
                return (Java.Lang.Object[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (Java.Lang.Object));
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
                JNIEnv.DeleteLocalRef (intPtr_string_p1);
            }
        }

        /// <summary>
        /// Java enum valueOf returns the constant with exactly the given name and throws for any
        /// name that matches no constant; that exception comes back through this JNI call.
        /// </summary>
        [Register ("valueOf", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/a;", "")]
        public static unsafe AA ValueOf (string p0) {
            IntPtr intPtr_string_p0 = JNIEnv.NewString (p0);
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
                __args [0] = new Java.Interop.JniArgumentValue (intPtr_string_p0);
                Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/salesforce/marketingcloud/e/a;", __args);
                return global::Java.Lang.Object.GetObject<AA> (__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (intPtr_string_p0);
            }
        }

        /// <summary>
        /// Returns every constant of the enum in Java declaration order. Java's values() builds a
        /// new array on each call, and GetArray wraps each element as AA.
        /// </summary>
        [Register ("values", "()[Lcom/salesforce/marketingcloud/e/a;", "")]
        public static unsafe AA[] Values () {
            Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/salesforce/marketingcloud/e/a;", null);
            return (AA[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (AA));
        }
    }
}
