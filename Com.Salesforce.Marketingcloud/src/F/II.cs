/*
 * Exposes the two static Java methods named a on class com/salesforce/marketingcloud/f/i. One
 * takes an Android Parcelable and returns a byte array; the other takes a byte array and a
 * Parcelable.Creator and returns a Java object. Each call builds its JNI arguments on the stack
 * and invokes through the shared _members table, and the class has no public constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.F
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='i']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/f/i", DoNotGenerateAcw=true)]
    public class II : global::Java.Lang.Object
    {
        internal static new nint class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        protected II (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='i']/method[@name='a' and count(parameter)=1 and parameter[1][@type='android.os.Parcelable']]"
        [global::Android.Runtime.Register ("a", "(Landroid/os/Parcelable;)[B", "")]
        public static unsafe byte[] A (global::Android.OS.IParcelable p0)
        {
            const string __id = "a.(Landroid/os/Parcelable;)[B";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null p0 is passed to Java as a null reference rather than rejected here.
                __args [0] = new JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                // The Java byte array is copied into a new managed byte[], and TransferLocalRef
                // lets GetArray free the local reference afterwards.
                return (byte[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
                // Keeps p0's wrapper reachable until the Java call finishes, so the collector
                // cannot release its handle mid-call.
                global::System.GC.KeepAlive (p0);
			}
        }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='i']/method[@name='a' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='android.os.Parcelable.Creator']]"
        [global::Android.Runtime.Register ("a", "([BLandroid/os/Parcelable$Creator;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
        public static unsafe global::Java.Lang.Object A (byte[] p0, global::Android.OS.IParcelableCreator p1)
        {
            const string __id = "a.([BLandroid/os/Parcelable$Creator;)Ljava/lang/Object;";
            // The managed bytes are copied into a new Java array, because Java cannot read the
            // managed array directly.
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (__p0);
                __args [1] = new JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result comes back typed as Java.Lang.Object, so callers must convert it to
				// the type the creator builds, for example with JavaCast.
				return global::Java.Lang.Object.GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
                if (p0 != null) {
                    // Copies any changes Java made to the array back into p0, then frees the local
                    // reference. This is skipped when p0 is null.
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                global::System.GC.KeepAlive (p0);
                global::System.GC.KeepAlive (p1);
			}
        }

        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/f/i", typeof (global::Com.Salesforce.Marketingcloud.F.II));
    }
}
