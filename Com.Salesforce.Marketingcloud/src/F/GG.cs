/*
 * Wraps the Java class com/salesforce/marketingcloud/f/g, a java.lang.Runnable, so managed code
 * can construct it, read and write its string field e, call run, and subclass it by overriding A.
 * Calls into Java go through the static _members table, which resolves and caches IDs from the
 * __id strings that pair a name with its JNI signature. A is called in the other direction: Java
 * invokes a, the runtime uses the delegate from GetAHandler to reach n_A, and n_A finds the
 * managed peer and calls its override. GGInvoker supplies A for Java objects that have no managed
 * subclass by calling a back through JNI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.F
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/f/g", DoNotGenerateAcw=true)]
    public abstract class GG : global::Java.Lang.Object, global::Java.Lang.IRunnable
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
        /// Both threshold members name the Java class and managed type this wrapper level stands
        /// for. The runtime compares them with the actual object to tell a plain wrapper from a
        /// managed subclass.
        /// </summary>
        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        protected GG (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']/constructor[@name='g' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object...']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
        public unsafe GG (string p0, params global::Java.Lang.Object[] p1)
            : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java object exists, for example when Java
            // created it and the runtime is attaching this managed peer, so a second instance is
            // not created.
            if (Handle != global::System.IntPtr.Zero)
                return;

            const string __id = "(Ljava/lang/String;[Ljava/lang/Object;)V";
            var __p0 = global::Android.Runtime.JNIEnv.NewString (p0);
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (__p0);
                __args [1] = new JniArgumentValue (__p1);
                // The runtime type of this is passed so that a managed subclass gets an instance
                // of its own Java class. SetHandle binds the new object before
                // FinishCreateInstance completes the constructor call.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                if (p1 != null) {
                    // Copies the Java array's elements back into p1 so any changes the Java
                    // constructor made are visible to the caller, then frees the array's local
                    // reference. Both steps are skipped when p1 is null.
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
            }
        }

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']/field[@name='e']"
		[global::Android.Runtime.Register ("e")]
		public string E {
			[global::Android.Runtime.Register ("e.Ljava/lang/String;")]
			get {
				const string __id = "e.Ljava/lang/String;";
				// GetString takes ownership of the returned local reference (TransferLocalRef) and
				// releases it after copying the characters into a managed string.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
                return global::Android.Runtime.JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("e.Ljava/lang/String;")]
			set  {
                const string __id = "e.Ljava/lang/String;";
                // A temporary Java string is built from value and deleted in finally once it is
                // stored. The field keeps its own reference to the string on the Java side.
                IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue (__id, this, new global::Java.Interop.JniObjectReference (native_value));
                } finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']/method[@name='a' and count(parameter)=0]"
        [global::Android.Runtime.Register ("a", "()V", "GetAHandler")]
        // java name: 'a'
        protected abstract void A ();

        /// <summary>
        /// cb_a caches the delegate so it is built only once. The null check is not locked, so two
        /// threads arriving first may each build one, and the last one stored is kept.
        /// </summary>
        static global::System.Delegate cb_a;
#pragma warning disable 0169
        static global::System.Delegate GetAHandler ()
        {
            if (cb_a == null)
                cb_a = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_A);
            return cb_a;
        }

        /// <summary>
        /// Java reaches this entry point when a runs on an object that has a managed peer.
        /// DoNotTransfer is used because the handle belongs to the JNI call frame, not to the
        /// wrapper.
        /// </summary>
        static void n_A (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.F.GG __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.F.GG> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.A ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']/method[@name='run' and count(parameter)=0]"
        [global::Android.Runtime.Register ("run", "()V", "")]
        // java name: 'run'
        public unsafe void Run ()
        {
            const string __id = "run.()V";
            try {
                // The call is non-virtual, so Java's own run in class g executes even if a Java
                // subclass overrides run.
                _members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/f/g", typeof (global::Com.Salesforce.Marketingcloud.F.GG));
	}

    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']"
    [global::Android.Runtime.Register ("com/salesforce/marketingcloud/f/g", DoNotGenerateAcw=true)]
    internal class GGInvoker : global::Com.Salesforce.Marketingcloud.F.GG {

        /// <summary>
        /// Used when a Java g object reaches managed code and no managed subclass wraps it, so the
        /// abstract A still has a concrete body.
        /// </summary>
        public GGInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.f']/class[@name='g']/method[@name='a' and count(parameter)=0]"
        [global::Android.Runtime.Register ("a", "()V", "GetAHandler")]
        // java name: 'a'
        protected override unsafe void A ()
        {
            const string __id = "a.()V";
            try {
                // Dispatches a virtually on the Java object, so the implementation in its concrete
                // Java class runs.
                _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
            } finally {
            }
        }

        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/f/g", typeof (global::Com.Salesforce.Marketingcloud.F.GGInvoker));
    }
}
