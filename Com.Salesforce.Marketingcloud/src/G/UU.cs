/*
 * Wraps the abstract Java class com/salesforce/marketingcloud/g/u, whose single abstract method a
 * takes an SS and returns a boolean. A managed subclass implements A and is created through the
 * no-argument constructor. Java calls to a then reach it through
 * GetA_Lcom_salesforce_marketingcloud_g_s_Handler and its n_ method. UUInvoker covers Java objects
 * that have no managed subclass by calling a back through JNI, so A works on any u the runtime
 * wraps.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.G
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='u']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/u", DoNotGenerateAcw=true)]
    public abstract class UU : global::Java.Lang.Object
    {
        internal static new nint class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// The threshold members name the Java class and managed type of this level. The runtime
        /// checks them to tell a managed subclass from a plain wrapper.
        /// </summary>
        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java u reference, with transfer saying whether this wrapper owns it.
        /// </summary>
        protected UU (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='u']/constructor[@name='u' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe UU ()
            : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // Java creation is skipped when the handle is already bound, as when Java built the
            // object and the runtime is attaching this peer.
            if (Handle != global::System.IntPtr.Zero)
                return;

            const string __id = "()V";
            try {
                // The subclass's runtime type is passed so that its own Java class is
                // instantiated. The handle is bound before FinishCreateInstance completes
                // construction.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, null);
            } finally {
            }
        }

        /// <summary>
        /// Caches the handler delegate after first use. The unlocked check may create it twice if
        /// threads race, and the last one is kept.
        /// </summary>
        static global::System.Delegate cb_a_Lcom_salesforce_marketingcloud_g_s_;
#pragma warning disable 0169
        static global::System.Delegate GetA_Lcom_salesforce_marketingcloud_g_s_Handler ()
        {
            if (cb_a_Lcom_salesforce_marketingcloud_g_s_ == null)
                cb_a_Lcom_salesforce_marketingcloud_g_s_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_A_Lcom_salesforce_marketingcloud_g_s_);
            return cb_a_Lcom_salesforce_marketingcloud_g_s_;
        }

        static bool n_A_Lcom_salesforce_marketingcloud_g_s_ (nint jnienv, nint native__this, nint native_p0)
        {
            global::Com.Salesforce.Marketingcloud.G.UU __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.UU> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The SS argument is wrapped without taking over its handle, which stays owned by the
            // JNI call. A null Java argument gives a null p0.
            global::Com.Salesforce.Marketingcloud.G.SS p0 = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.SS> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The override's bool is returned to Java as a jboolean.
            bool __ret = __this.A (p0);
            return __ret;
        }
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='u']/method[@name='a' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.g.s']]"
        [global::Android.Runtime.Register ("a", "(Lcom/salesforce/marketingcloud/g/s;)Z", "GetA_Lcom_salesforce_marketingcloud_g_s_Handler")]
        // java name: 'a'
        public abstract bool A (global::Com.Salesforce.Marketingcloud.G.SS p0);

        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/g/u", typeof (global::Com.Salesforce.Marketingcloud.G.UU));
    }

    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='u']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/u", DoNotGenerateAcw=true)]
    internal class UUInvoker : global::Com.Salesforce.Marketingcloud.G.UU {

        /// <summary>
        /// Used when a Java u object has no managed subclass, giving the abstract A a concrete
        /// body.
        /// </summary>
        public UUInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='u']/method[@name='a' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.g.s']]"
        [global::Android.Runtime.Register ("a", "(Lcom/salesforce/marketingcloud/g/s;)Z", "GetA_Lcom_salesforce_marketingcloud_g_s_Handler")]
        // java name: 'a'
        public override unsafe bool A (global::Com.Salesforce.Marketingcloud.G.SS p0)
        {
            const string __id = "a.(Lcom/salesforce/marketingcloud/g/s;)Z";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null SS is passed to Java as a null reference.
                __args [0] = new JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // InvokeAbstractBooleanMethod dispatches a virtually, so the concrete Java class's
                // implementation runs and its boolean is returned unchanged.
                var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Keeps p0's wrapper reachable through the call so its handle is not released
                // while Java uses it.
                global::System.GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// A separate table bound to UUInvoker, so its ThresholdType reports the invoker type.
        /// </summary>
        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/g/u", typeof (global::Com.Salesforce.Marketingcloud.G.UUInvoker));
    }
}
