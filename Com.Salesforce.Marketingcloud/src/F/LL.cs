/*
 * Wraps the Java class com/salesforce/marketingcloud/f/l, which is created either with no
 * arguments or with two ExecutorService objects. It exposes a and b, each returning an
 * ExecutorService, and c, which returns nothing. All three are virtual in both directions: managed
 * callers reach Java through _members, and Java calls on an object with a managed subclass reach
 * the override through the handler named in each Register attribute, such as GetBHandler, whose
 * delegate calls n_B. Each handler pair resolves the managed peer and calls the method, and for
 * object results it hands Java a new local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.F
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/f/l", DoNotGenerateAcw=true)]
    public class LL : global::Java.Lang.Object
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

        protected LL (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']/constructor[@name='l' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe LL ()
            : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // Creation is skipped when the handle is already bound, as happens when Java
            // constructed the object and the runtime is attaching this peer.
            if (Handle != global::System.IntPtr.Zero)
                return;

            const string __id = "()V";
            try {
                // The ()V constructor takes no arguments, so no argument array is passed.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, null);
            } finally {
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']/constructor[@name='l' and count(parameter)=2 and parameter[1][@type='java.util.concurrent.ExecutorService'] and parameter[2][@type='java.util.concurrent.ExecutorService']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/util/concurrent/ExecutorService;Ljava/util/concurrent/ExecutorService;)V", "")]
        public unsafe LL (global::Java.Util.Concurrent.IExecutorService p0, global::Java.Util.Concurrent.IExecutorService p1)
            : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != global::System.IntPtr.Zero)
                return;

            const string __id = "(Ljava/util/concurrent/ExecutorService;Ljava/util/concurrent/ExecutorService;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // Each executor is passed by its Java handle, and a null one is passed as a null
                // Java reference.
                __args [0] = new JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Keeps both executor wrappers reachable until the Java constructor returns, so
                // neither handle is released during the call.
                global::System.GC.KeepAlive (p0);
                global::System.GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Delegate cache for a, built on first request and reused afterwards. The unlocked check
        /// may build it more than once if threads race, and the last one is kept.
        /// </summary>
        static global::System.Delegate cb_a;
#pragma warning disable 0169
        static global::System.Delegate GetAHandler ()
        {
            if (cb_a == null)
                cb_a = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_A);
            return cb_a;
        }

        /// <summary>
        /// ToLocalJniHandle gives Java a new local reference to the returned executor, or a zero
        /// handle if the override returned null.
        /// </summary>
        static nint n_A (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.F.LL __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.F.LL> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']/method[@name='a' and count(parameter)=0]"
        [global::Android.Runtime.Register ("a", "()Ljava/util/concurrent/ExecutorService;", "GetAHandler")]
        // java name: 'a'
        public virtual unsafe global::Java.Util.Concurrent.IExecutorService A ()
        {
            const string __id = "a.()Ljava/util/concurrent/ExecutorService;";
            try {
                // When this object is a managed subclass, the invoke helper calls a non-virtually.
                // This way an override that calls base.A() reaches Java's implementation instead
                // of looping back into itself.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // GetObject reuses the wrapper already registered for the returned Java object if
                // there is one, otherwise it creates one, and it takes ownership of the local
                // reference.
                return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IExecutorService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        static global::System.Delegate cb_b;
#pragma warning disable 0169
        static global::System.Delegate GetBHandler ()
        {
            if (cb_b == null)
                cb_b = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_B);
            return cb_b;
        }

        static nint n_B (nint jnienv, nint native__this)
        {
            // DoNotTransfer leaves the incoming handle with the JNI frame, so the wrapper found or
            // made here does not free it.
            global::Com.Salesforce.Marketingcloud.F.LL __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.F.LL> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.B ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']/method[@name='b' and count(parameter)=0]"
        [global::Android.Runtime.Register ("b", "()Ljava/util/concurrent/ExecutorService;", "GetBHandler")]
        // java name: 'b'
        public virtual unsafe global::Java.Util.Concurrent.IExecutorService B ()
        {
            const string __id = "b.()Ljava/util/concurrent/ExecutorService;";
            try {
                // Dispatches the same way as A but through the b ID, so a and b resolve to
                // distinct Java methods even though their signatures match.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IExecutorService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        static global::System.Delegate cb_c;
#pragma warning disable 0169
        static global::System.Delegate GetCHandler ()
        {
            if (cb_c == null)
                cb_c = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_C);
            return cb_c;
        }

        static void n_C (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.F.LL __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.F.LL> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // c returns void, so n_C has nothing to convert back and simply calls the managed C.
            __this.C ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='l']/method[@name='c' and count(parameter)=0]"
        [global::Android.Runtime.Register ("c", "()V", "GetCHandler")]
        // java name: 'c'
        public virtual unsafe void C ()
        {
            const string __id = "c.()V";
            try {
                // Void counterpart of A's dispatch: a plain wrapper calls c virtually, and a call
                // from a managed subclass override goes non-virtually to Java's c.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        /// <summary>
        /// Shared ID table for class l. Its __id strings, such as
        /// a.()Ljava/util/concurrent/ExecutorService;, name a method together with its JNI
        /// signature.
        /// </summary>
        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/f/l", typeof (global::Com.Salesforce.Marketingcloud.F.LL));
    }
}
