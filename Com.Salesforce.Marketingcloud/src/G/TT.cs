/*
 * Wraps the Java class com/salesforce/marketingcloud/g/t, which is built from an OO and an
 * android.net.Uri. Most of its methods return a t: a with no arguments, a with two floats and an
 * int, a with two ints, b and c. The a taking an ImageView and d return nothing. Because those
 * methods return TT, calls can be chained on the result, although whether Java returns the same
 * object or a new one is decided on the Java side. Each method is virtual both ways: managed calls
 * go through _members with an __id that picks the exact Java overload, and Java calls on a managed
 * subclass come back through a cached delegate and its n_ method to the override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.G
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']"
    [global::Android.Runtime.Register("com/salesforce/marketingcloud/g/t", DoNotGenerateAcw = true)]
    public class TT : global::Java.Lang.Object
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
        /// ThresholdClass and ThresholdType name the Java class and managed type of this wrapper
        /// level. The invoke helpers use them to choose between virtual and non-virtual dispatch.
        /// </summary>
        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Attaches to an existing Java t reference, such as one returned by the chaining methods,
        /// with transfer saying who owns it.
        /// </summary>
        protected TT (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/constructor[@name='t' and count(parameter)=2 and parameter[1][@type='com.salesforce.marketingcloud.g.o'] and parameter[2][@type='android.net.Uri']]"
        [global::Android.Runtime.Register (".ctor", "(Lcom/salesforce/marketingcloud/g/o;Landroid/net/Uri;)V", "")]
        public unsafe TT (global::Com.Salesforce.Marketingcloud.G.OO p0, global::Android.Net.Uri p1)
            : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already bound means Java created the object and this peer is being
            // attached, so no second Java instance is made.
            if (Handle != global::System.IntPtr.Zero)
                return;

            const string __id = "(Lcom/salesforce/marketingcloud/g/o;Landroid/net/Uri;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null OO or Uri is passed as a null Java reference. Both arguments are passed
                // by handle, not copied.
                __args [0] = new JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
                // Passing the runtime type lets a managed subclass of TT get an instance of its
                // own Java class. SetHandle binds it before FinishCreateInstance completes the
                // constructor call.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Keeps both argument wrappers reachable until the constructor returns, so their
                // handles stay valid.
                global::System.GC.KeepAlive (p0);
                global::System.GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Each cb_ field caches one method's delegate, which is built on first use by the
        /// Get...Handler named in that method's Register attribute. The unlocked check may build a
        /// delegate twice if threads race, and the last one is kept.
        /// </summary>
        static global::System.Delegate cb_a;
#pragma warning disable 0169
        static global::System.Delegate GetAHandler ()
        {
            if (cb_a == null)
                cb_a = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_A);
            return cb_a;
        }

        static nint n_A (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The returned TT goes back to Java as a new local reference, or as a zero handle when
            // the override returns null.
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='a' and count(parameter)=0]"
        [global::Android.Runtime.Register ("a", "()Lcom/salesforce/marketingcloud/g/t;", "GetAHandler")]
        // java name: 'a'
        public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT A ()
        {
            const string __id = "a.()Lcom/salesforce/marketingcloud/g/t;";
            try {
                // For a plain wrapper this calls a virtually. For a managed subclass it calls
                // Java's a non-virtually, so an override that calls base.A() does not recurse.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // GetObject returns the wrapper already registered for that Java object if there
                // is one, otherwise it creates a TT, and it takes over the local reference.
                return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Each overload of a needs its own cache field and handler, so these names carry the
        /// parameter type, here an ImageView.
        /// </summary>
        static global::System.Delegate cb_a_Landroid_widget_ImageView_;
#pragma warning disable 0169
        static global::System.Delegate GetA_Landroid_widget_ImageView_Handler ()
        {
            if (cb_a_Landroid_widget_ImageView_ == null)
                cb_a_Landroid_widget_ImageView_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_A_Landroid_widget_ImageView_);
            return cb_a_Landroid_widget_ImageView_;
        }

        static void n_A_Landroid_widget_ImageView_ (nint jnienv, nint native__this, nint native_p0)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The ImageView argument is wrapped without taking ownership of its handle, which
            // belongs to the JNI call.
            global::Android.Widget.ImageView p0 = global::Java.Lang.Object.GetObject<global::Android.Widget.ImageView> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.A (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='a' and count(parameter)=1 and parameter[1][@type='android.widget.ImageView']]"
        [global::Android.Runtime.Register ("a", "(Landroid/widget/ImageView;)V", "GetA_Landroid_widget_ImageView_Handler")]
        // java name: 'a'
        public virtual unsafe void A (global::Android.Widget.ImageView p0)
        {
            const string __id = "a.(Landroid/widget/ImageView;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null ImageView is passed to Java as a null reference.
                __args [0] = new JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the ImageView wrapper alive through the call so its handle is not released
                // mid-call.
                global::System.GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Delegate cache for the overload registered as (FFI)Lcom/salesforce/marketingcloud/g/t;,
        /// the one taking two floats and an int.
        /// </summary>
        static global::System.Delegate cb_a_FFI;
#pragma warning disable 0169
        static global::System.Delegate GetA_FFIHandler ()
        {
            if (cb_a_FFI == null)
                cb_a_FFI = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFI_L) n_A_FFI);
            return cb_a_FFI;
        }

        /// <summary>
        /// The floats and the int arrive as plain values and are passed to the override unchanged;
        /// only the result needs conversion.
        /// </summary>
        static nint n_A_FFI (nint jnienv, nint native__this, float p0, float p1, int p2)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A (p0, p1, p2));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='a' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='int']]"
        [global::Android.Runtime.Register ("a", "(FFI)Lcom/salesforce/marketingcloud/g/t;", "GetA_FFIHandler")]
        // java name: 'a'
        public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT A (float p0, float p1, int p2)
        {
            // Example: A(1.5f, 2f, 3) selects this overload and its (FFI) ID, while A(1, 2) with
            // two ints resolves in C# to the (II) overload below. The IDs keep the two Java
            // methods named a apart.
            const string __id = "a.(FFI)Lcom/salesforce/marketingcloud/g/t;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                // Primitives go into the argument array by value, so no references need freeing or
                // keeping alive afterwards.
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (p2);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Delegate cache for the overload with two int parameters.
        /// </summary>
        static global::System.Delegate cb_a_II;
#pragma warning disable 0169
        static global::System.Delegate GetA_IIHandler ()
        {
            if (cb_a_II == null)
                cb_a_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_L) n_A_II);
            return cb_a_II;
        }

        static nint n_A_II (nint jnienv, nint native__this, int p0, int p1)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A (p0, p1));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='a' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
        [global::Android.Runtime.Register ("a", "(II)Lcom/salesforce/marketingcloud/g/t;", "GetA_IIHandler")]
        // java name: 'a'
        public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT A (int p0, int p1)
        {
            // Follows the same pattern as the float overload: the two ints are stored by value in
            // JniArgumentValue slots, and the resulting t is wrapped as a TT.
            const string __id = "a.(II)Lcom/salesforce/marketingcloud/g/t;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// b and c have the same shape as the no-argument a, each returning a t; only the method
        /// name in the ID differs.
        /// </summary>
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
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.B ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='b' and count(parameter)=0]"
        [global::Android.Runtime.Register ("b", "()Lcom/salesforce/marketingcloud/g/t;", "GetBHandler")]
        // java name: 'b'
        public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT B ()
        {
            // Resolves b by its own ID, so it reaches Java's b even though its signature matches a
            // and c.
            const string __id = "b.()Lcom/salesforce/marketingcloud/g/t;";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        static global::System.Delegate cb_c;
#pragma warning disable 0169
        static global::System.Delegate GetCHandler ()
        {
            if (cb_c == null)
                cb_c = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_C);
            return cb_c;
        }

        static nint n_C (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.C ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='c' and count(parameter)=0]"
        [global::Android.Runtime.Register ("c", "()Lcom/salesforce/marketingcloud/g/t;", "GetCHandler")]
        // java name: 'c'
        public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT C ()
        {
            // Dispatched like A and B, and the result is wrapped or reused by GetObject in the
            // same way.
            const string __id = "c.()Lcom/salesforce/marketingcloud/g/t;";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Delegate cache for d, the only no-argument method of this class that returns void.
        /// </summary>
        static global::System.Delegate cb_d;
#pragma warning disable 0169
        static global::System.Delegate GetDHandler ()
        {
            if (cb_d == null)
                cb_d = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_D);
            return cb_d;
        }

        /// <summary>
        /// With no result to convert, n_D just resolves the peer and calls D.
        /// </summary>
        static void n_D (nint jnienv, nint native__this)
        {
            global::Com.Salesforce.Marketingcloud.G.TT __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.D ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='t']/method[@name='d' and count(parameter)=0]"
        [global::Android.Runtime.Register ("d", "()V", "GetDHandler")]
        // java name: 'd'
        public virtual unsafe void D ()
        {
            const string __id = "d.()V";
            try {
                // Void dispatch makes the same choice between virtual and non-virtual calls as the
                // object-returning methods.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        /// <summary>
        /// Shared ID table for class t, used by every constructor and method above.
        /// </summary>
        static readonly global::Android.Runtime.XAPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/salesforce/marketingcloud/g/t", typeof (global::Com.Salesforce.Marketingcloud.G.TT));
    }
}
