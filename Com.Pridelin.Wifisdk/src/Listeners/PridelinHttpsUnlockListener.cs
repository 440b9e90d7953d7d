/*
 * Binds the Java listener interface com/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener,
 * the callback type taken by SelviRelSDK.HttpsUnlock. It follows the same two-way pattern as the
 * other listener bindings. Static connectors and n_ entry points route Java calls to managed
 * implementations, while the invoker wraps Java implementations and forwards OnFailure and
 * OnSuccess through cached method IDs.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Pridelin.Wifisdk.Listeners
{
    [Register("com/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener", DoNotGenerateAcw = true)]
    public interface IPridelinHttpsUnlockListener : IJavaObject, IJavaPeerable
    {
        [Register("onFailure", "()V", "GetOnFailureHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinHttpsUnlockListenerInvoker, SelviRel.Android.Binding")]
        void OnFailure();

        [Register("onSuccess", "()V", "GetOnSuccessHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinHttpsUnlockListenerInvoker, SelviRel.Android.Binding")]
        void OnSuccess();
    }

    [Register("com/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener", DoNotGenerateAcw = true)]
    internal class IPridelinHttpsUnlockListenerInvoker : global::Java.Lang.Object, IPridelinHttpsUnlockListener
    {
        static nint java_class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers =>
            _members;

        protected override nint ThresholdClass =>
            class_ref;

        /// <summary>
        /// The managed type registered in _members, used by the base type together with
        /// ThresholdClass when it dispatches calls.
        /// </summary>
        protected override System.Type ThresholdType =>
            _members.ManagedPeerType;

        nint class_ref;

        public static IPridelinHttpsUnlockListener GetObject(nint handle, JniHandleOwnership transfer)
        {
            return GetObject<IPridelinHttpsUnlockListener>(handle, transfer);
        }

        static nint Validate(nint handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new System.InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type '{"com.pridelin.wifisdk.listeners.PridelinHttpsUnlockListener"}'.");
            return handle;
        }

        /// <summary>
        /// Validate runs first, so the base constructor only ever receives a handle whose object
        /// implements the Java interface.
        /// </summary>
        public IPridelinHttpsUnlockListenerInvoker(nint handle, JniHandleOwnership transfer)
            : base(Validate(handle), transfer)
        {
            var jniPeerClass = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(jniPeerClass);
            JNIEnv.DeleteLocalRef(jniPeerClass);
        }

        static System.Delegate cb_onFailure;

        static System.Delegate GetOnFailureHandler()
        {
            if (cb_onFailure == null)
                cb_onFailure = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnFailure);
            return cb_onFailure;
        }

        static void n_OnFailure(nint jnienv, nint native__this)
        {
            var __this = GetObject<IPridelinHttpsUnlockListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnFailure();
        }

        nint id_onFailure;

        /// <summary>
        /// Forwards to the Java object's onFailure. The method ID is resolved once per wrapper
        /// against class_ref and then reused.
        /// </summary>
        public void OnFailure()
        {
            if (id_onFailure == System.IntPtr.Zero)
                id_onFailure = JNIEnv.GetMethodID(class_ref, "onFailure", "()V");
            JNIEnv.CallVoidMethod(Handle, id_onFailure);
        }

        /// <summary>
        /// Shared by every instance; holds the wrapped n_OnSuccess once GetOnSuccessHandler has
        /// been asked for it.
        /// </summary>
        static System.Delegate cb_onSuccess;

        static System.Delegate GetOnSuccessHandler()
        {
            if (cb_onSuccess == null)
                cb_onSuccess = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnSuccess);
            return cb_onSuccess;
        }

        /// <summary>
        /// Java-to-managed path for onSuccess. The managed object is found by its handle without
        /// taking ownership of the reference.
        /// </summary>
        static void n_OnSuccess(nint jnienv, nint native__this)
        {
            var __this = GetObject<IPridelinHttpsUnlockListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnSuccess();
        }

        nint id_onSuccess;

        /// <summary>
        /// Managed-to-Java path: calling this on the invoker runs the Java implementation's
        /// onSuccess, not n_OnSuccess.
        /// </summary>
        public void OnSuccess()
        {
            if (id_onSuccess == System.IntPtr.Zero)
                id_onSuccess = JNIEnv.GetMethodID(class_ref, "onSuccess", "()V");
            JNIEnv.CallVoidMethod(Handle, id_onSuccess);
        }

        /// <summary>
        /// Names the same Java type as the Register attributes above and binds it to this invoker
        /// type.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener", typeof(IPridelinHttpsUnlockListenerInvoker));

    }
}
