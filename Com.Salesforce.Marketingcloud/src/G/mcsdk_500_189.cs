/*
 * Managed wrappers that let .NET code read and write fields of Java objects and call their methods
 * through JNI. Each class keeps one static JniPeerMembers table bound to its Java class name, and
 * every field or method lookup goes through that table with a "name.signature" string. Each
 * overridable Java method comes as a pair: a public virtual method that calls into Java, and a
 * static n_ callback with a lazily built delegate, named in the Register attribute, through which
 * Java reaches a managed subclass override. Arguments become JNI handles, local references are
 * deleted in finally blocks, and GC.KeepAlive holds managed arguments until the Java call returns.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.G {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/o", DoNotGenerateAcw=true)]
	public class OO : global::Java.Lang.Object {
		/// <summary>
		/// Lookup table for the Java class com/salesforce/marketingcloud/g/o; each field and method
		/// access below resolves against this class name, so it must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/g/o", typeof (OO));

		/// <summary>
		/// JNI handle of the Java class; declared new so that this class's handle hides the one
		/// inherited from the base wrapper.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's table, so inherited helpers resolve members
		/// against class o and not a base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// With ThresholdType, the invoke helpers use this to choose between a virtual and a
		/// non-virtual Java call, so a managed subclass override that calls base does not loop back
		/// into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor: adopts an existing Java reference, and transfer says whether the
		/// wrapper takes ownership of it; this is how GetObject builds wrappers for references Java
		/// returns.
		/// </summary>
		protected OO (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/field[@name='h']"
		[global::Android.Runtime.Register ("h")]
		public global::Java.Lang.Ref.ReferenceQueue H {
			get {
				// GetObjectValue returns a new local reference; TransferLocalRef makes the wrapper
				// own it and release it, and a null Java field yields null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Ref.ReferenceQueue> (_members.InstanceFields.GetObjectValue ("h.Ljava/lang/ref/ReferenceQueue;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The setter creates a temporary local handle for value and deletes it in finally
				// even if SetValue throws; the Java field holds its own reference once it is set.
				IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("h.Ljava/lang/ref/ReferenceQueue;", this, new global::Java.Interop.JniObjectReference (local_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='a' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.salesforce.marketingcloud.h.j']]"
		[global::Android.Runtime.Register ("a", "(Landroid/content/Context;Lcom/salesforce/marketingcloud/h/j;)Lcom/salesforce/marketingcloud/g/o;", "")]
		public static unsafe global::Com.Salesforce.Marketingcloud.G.OO A (global::Android.Content.Context p0, global::Com.Salesforce.Marketingcloud.H.JJ p1)
		{
			// The id is the Java method name, a dot, then the JNI signature: two parameters
			// (Context and h/j) and a return of type g/o, which is this class.
			const string __id = "a.(Landroid/content/Context;Lcom/salesforce/marketingcloud/h/j;)Lcom/salesforce/marketingcloud/g/o;";
			// stackalloc puts the argument array on the stack, with one slot per Java parameter,
			// so the call allocates nothing on the heap.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null argument is passed as IntPtr.Zero, which Java receives as null.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// A static call, so no instance is passed; the result comes back as a local reference.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// GetObject takes ownership of the local reference and returns the existing managed
			// wrapper for that Java object if there is one, otherwise it makes one through the
			// activation constructor.
			var __r = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Only raw handles were passed to Java, so without KeepAlive the garbage collector
			// could finalize p0 or p1 during the call and invalidate the handles in use.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __r;
		}

		/// <summary>
		/// Cached delegate for the callback below; it is built once, on first request.
		/// </summary>
		static Delegate cb_a_Lcom_salesforce_marketingcloud_g_n_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on A(NN) names this method; the runtime calls it when it
		/// registers native methods for a managed subclass of o, so Java calls to a() reach n_A.
		/// </summary>
		static Delegate GetA_Lcom_salesforce_marketingcloud_g_n_Handler ()
		{
			if (cb_a_Lcom_salesforce_marketingcloud_g_n_ == null)
				cb_a_Lcom_salesforce_marketingcloud_g_n_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_A_Lcom_salesforce_marketingcloud_g_n_);
			return cb_a_Lcom_salesforce_marketingcloud_g_n_;
		}

		/// <summary>
		/// Java calls this when a() runs on an object backed by a managed subclass. DoNotTransfer
		/// is used because Java still owns both references, and the call to A goes through the
		/// virtual table so the subclass override runs.
		/// </summary>
		static void n_A_Lcom_salesforce_marketingcloud_g_n_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.OO __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Salesforce.Marketingcloud.G.NN p0 = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.NN> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='a' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.g.n']]"
		[global::Android.Runtime.Register ("a", "(Lcom/salesforce/marketingcloud/g/n;)V", "GetA_Lcom_salesforce_marketingcloud_g_n_Handler")]
		public virtual unsafe void A (global::Com.Salesforce.Marketingcloud.G.NN p0)
		{
			// Void instance method a taking one g/n argument.
			const string __id = "a.(Lcom/salesforce/marketingcloud/g/n;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// A virtual call on this instance; ThresholdType decides whether a managed subclass
			// gets a non-virtual call to the Java base implementation.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Cached delegate for the string overload's callback.
		/// </summary>
		static Delegate cb_a_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetA_Ljava_lang_String_Handler ()
		{
			if (cb_a_Ljava_lang_String_ == null)
				cb_a_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_A_Ljava_lang_String_);
			return cb_a_Ljava_lang_String_;
		}

		/// <summary>
		/// Returns a raw handle to Java: the managed result is turned into a new local reference,
		/// and Java takes ownership of it as the return value.
		/// </summary>
		static IntPtr n_A_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.OO __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string into a .NET string and leaves the Java reference alone; a null
			// handle gives null.
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='a' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("a", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/g/t;", "GetA_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Salesforce.Marketingcloud.G.TT A (string p0)
		{
			// a(String) returns a g/t, which arrives here as a TT wrapper.
			const string __id = "a.(Ljava/lang/String;)Lcom/salesforce/marketingcloud/g/t;";
			// NewString makes a local Java string for the call; the finally block deletes it after
			// the call, whether the call returns or throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The return sits inside try, so the result is wrapped before the finally deletes
				// the argument's local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.TT> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for the collection overload's callback.
		/// </summary>
		static Delegate cb_a_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetA_Ljava_util_Collection_Handler ()
		{
			if (cb_a_Ljava_util_Collection_ == null)
				cb_a_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_A_Ljava_util_Collection_);
			return cb_a_Ljava_util_Collection_;
		}

		static void n_A_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.OO __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming java.util.Collection is exposed as ICollection<string> for the managed
			// override; Java keeps ownership of the reference.
			global::System.Collections.Generic.ICollection<string> p0 = global::Android.Runtime.JavaCollection<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='a' and count(parameter)=1 and parameter[1][@type='java.util.Collection']]"
		[global::Android.Runtime.Register ("a", "(Ljava/util/Collection;)V", "GetA_Ljava_util_Collection_Handler")]
		public virtual unsafe void A (global::System.Collections.Generic.ICollection<string> p0)
		{
			// Void method a taking a java.util.Collection; it is distinct from the List overload
			// below by its JNI signature.
			const string __id = "a.(Ljava/util/Collection;)V";
			// Produces a local Java handle for the managed collection, which the finally block
			// below deletes.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection<string>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				// KeepAlive sits in finally here, so p0 stays reachable until after the call even
				// if the call throws.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for the list overload's callback.
		/// </summary>
		static Delegate cb_a_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetA_Ljava_util_List_Handler ()
		{
			if (cb_a_Ljava_util_List_ == null)
				cb_a_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_A_Ljava_util_List_);
			return cb_a_Ljava_util_List_;
		}

		static IntPtr n_A_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.OO __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<string> p0 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Lambda the override returns is handed back to Java as a new local reference.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.A (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='a' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[global::Android.Runtime.Register ("a", "(Ljava/util/List;)Lkotlin/jvm/internal/Lambda;", "GetA_Ljava_util_List_Handler")]
		public virtual unsafe global::Kotlin.Jvm.Internal.Lambda A (global::System.Collections.Generic.IList<string> p0)
		{
			// a(List) returns a kotlin.jvm.internal.Lambda; only the signature names that type.
			const string __id = "a.(Ljava/util/List;)Lkotlin/jvm/internal/Lambda;";
			IntPtr native_p0 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p0);
			// Declared outside the try so the list's local reference can be deleted before
			// returning and p0 kept alive after the call.
			global::Kotlin.Jvm.Internal.Lambda __r;
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				__r = global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Internal.Lambda> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
			GC.KeepAlive (p0);
			return __r;
		}

		/// <summary>
		/// Cached delegate for b's callback.
		/// </summary>
		static Delegate cb_b_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetB_Ljava_lang_String_Handler ()
		{
			if (cb_b_Ljava_lang_String_ == null)
				cb_b_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_B_Ljava_lang_String_);
			return cb_b_Ljava_lang_String_;
		}

		static IntPtr n_B_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.OO __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.OO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed override's Bitmap goes back to Java as a new local reference, or as a
			// zero handle when it returns null.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.B (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='o']/method[@name='b' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("b", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetB_Ljava_lang_String_Handler")]
		public virtual unsafe global::Android.Graphics.Bitmap B (string p0)
		{
			// b takes a String and returns an android.graphics.Bitmap, wrapped here as the managed
			// Bitmap type.
			const string __id = "b.(Ljava/lang/String;)Landroid/graphics/Bitmap;";
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef means the Bitmap wrapper owns the returned reference; the
				// string argument's reference is deleted in finally.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='p']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/p", DoNotGenerateAcw=true)]
	public class PP : global::Com.Salesforce.Marketingcloud.G.AA {
		/// <summary>
		/// Lookup table for com/salesforce/marketingcloud/g/p; p declares no members of its own
		/// here beyond the peer plumbing, so all behaviour comes from base AA.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/g/p", typeof (PP));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This constructor only adopts an existing Java reference; it never creates a Java object.
		/// </summary>
		protected PP (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='q']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/q", DoNotGenerateAcw=true)]
	public class QQ : global::Com.Salesforce.Marketingcloud.G.UU {
		/// <summary>
		/// Lookup table for com/salesforce/marketingcloud/g/q, a subclass of UU.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/g/q", typeof (QQ));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected QQ (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='q']/constructor[@name='q' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.g.r']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/salesforce/marketingcloud/g/r;)V", "")]
		public unsafe QQ (global::Com.Salesforce.Marketingcloud.G.RR p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, for instance when Java built
			// it and is now making the managed peer, so building another would leave two Java
			// objects.
			if (Handle != IntPtr.Zero)
				return;

			// The constructor's JNI signature: one g/r parameter, void return.
			const string __id = "(Lcom/salesforce/marketingcloud/g/r;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Passing the runtime type lets a managed subclass of QQ create its own Java class in
			// place of plain q.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// The new local reference is handed to this wrapper, which owns it from then on.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes the construction begun by StartCreateInstance, using the same id and
			// arguments.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Cached delegate for the callback of A(SS).
		/// </summary>
		static Delegate cb_a_Lcom_salesforce_marketingcloud_g_s_;
#pragma warning disable 0169
		static Delegate GetA_Lcom_salesforce_marketingcloud_g_s_Handler ()
		{
			if (cb_a_Lcom_salesforce_marketingcloud_g_s_ == null)
				cb_a_Lcom_salesforce_marketingcloud_g_s_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_A_Lcom_salesforce_marketingcloud_g_s_);
			return cb_a_Lcom_salesforce_marketingcloud_g_s_;
		}

		/// <summary>
		/// Java's boolean return (Z) maps straight to bool, with no handle to convert.
		/// </summary>
		static bool n_A_Lcom_salesforce_marketingcloud_g_s_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Salesforce.Marketingcloud.G.QQ __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.QQ> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Salesforce.Marketingcloud.G.SS p0 = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.SS> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.A (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='q']/method[@name='a' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.g.s']]"
		[global::Android.Runtime.Register ("a", "(Lcom/salesforce/marketingcloud/g/s;)Z", "GetA_Lcom_salesforce_marketingcloud_g_s_Handler")]
		public override unsafe bool A (global::Com.Salesforce.Marketingcloud.G.SS p0)
		{
			const string __id = "a.(Lcom/salesforce/marketingcloud/g/s;)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// InvokeVirtualBooleanMethod returns the Java boolean directly; there is no reference
			// to release.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			GC.KeepAlive (p0);
			return __rm;
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='r']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/r", DoNotGenerateAcw=true)]
	public class RR : global::Java.Lang.Object {
		/// <summary>
		/// Lookup table for com/salesforce/marketingcloud/g/r, the type that QQ's constructor
		/// takes.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/g/r", typeof (RR));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java r; RR declares no Java members of its own.
		/// </summary>
		protected RR (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/g/s", DoNotGenerateAcw=true)]
	public class SS : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='c']"
		[global::Android.Runtime.Register ("c")]
		public string C {
			get {
				// GetObjectValue returns a local reference to the Java string in field c;
				// GetString with TransferLocalRef reads it and takes ownership of it, and a null
				// field gives null.
				var __v = _members.InstanceFields.GetObjectValue ("c.Ljava/lang/String;", this);
				return global::Android.Runtime.JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// A temporary Java string is made for value and always deleted in finally; the
				// field keeps its own reference.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("c.Ljava/lang/String;", this, new global::Java.Interop.JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='e']"
		[global::Android.Runtime.Register ("e")]
		public int E {
			get {
				return _members.InstanceFields.GetInt32Value ("e.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("e.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='f']"
		[global::Android.Runtime.Register ("f")]
		public int F {
			get {
				return _members.InstanceFields.GetInt32Value ("f.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("f.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='g']"
		[global::Android.Runtime.Register ("g")]
		public int G {
			get {
				return _members.InstanceFields.GetInt32Value ("g.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("g.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='h']"
		[global::Android.Runtime.Register ("h")]
		public bool H {
			get {
				// Field h of Java class s is boolean; it is separate from o's field h, which is a
				// ReferenceQueue.
				return _members.InstanceFields.GetBooleanValue ("h.Z", this);
			}
			set {
				_members.InstanceFields.SetValue ("h.Z", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='i']"
		[global::Android.Runtime.Register ("i")]
		public bool I {
			get {
				return _members.InstanceFields.GetBooleanValue ("i.Z", this);
			}
			set {
				_members.InstanceFields.SetValue ("i.Z", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='j']"
		[global::Android.Runtime.Register ("j")]
		public float J {
			get {
				// J here is the Java field named j, read with the float accessor because its type
				// code is F.
				return _members.InstanceFields.GetSingleValue ("j.F", this);
			}
			set {
				_members.InstanceFields.SetValue ("j.F", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='k']"
		[global::Android.Runtime.Register ("k")]
		public float K {
			get {
				return _members.InstanceFields.GetSingleValue ("k.F", this);
			}
			set {
				_members.InstanceFields.SetValue ("k.F", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='l']"
		[global::Android.Runtime.Register ("l")]
		public int L {
			get {
				return _members.InstanceFields.GetInt32Value ("l.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("l.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/field[@name='m']"
		[global::Android.Runtime.Register ("m")]
		public long M {
			get {
				// The code J marks a 64-bit long field, so Int64 accessors are used.
				return _members.InstanceFields.GetInt64Value ("m.J", this);
			}
			set {
				_members.InstanceFields.SetValue ("m.J", this, value);
			}
		}

		/// <summary>
		/// Declared after the properties that use it; static initialization runs before any
		/// instance member, so this order in the class is harmless.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/g/s", typeof (SS));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SS (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for b()'s callback.
		/// </summary>
		static Delegate cb_b;
#pragma warning disable 0169
		static Delegate GetBHandler ()
		{
			if (cb_b == null)
				cb_b = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_B);
			return cb_b;
		}

		/// <summary>
		/// The callback has no argument beyond the instance; it resolves the wrapper without taking
		/// ownership and calls B virtually so a subclass override runs.
		/// </summary>
		static bool n_B (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Salesforce.Marketingcloud.G.SS __this = global::Java.Lang.Object.GetObject<global::Com.Salesforce.Marketingcloud.G.SS> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.B ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.g']/class[@name='s']/method[@name='b' and count(parameter)=0]"
		[global::Android.Runtime.Register ("b", "()Z", "GetBHandler")]
		public virtual unsafe bool B ()
		{
			// b takes no parameters and returns a boolean (Z).
			const string __id = "b.()Z";
			// Passes null for the argument pointer because b has no parameters.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}
	}
}
