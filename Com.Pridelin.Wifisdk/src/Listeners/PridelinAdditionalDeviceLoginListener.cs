/*
 * Binds the Java listener interface
 * com/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener, the callback type taken by
 * SelviRelSDK.AdditionalDeviceLogin. The interface maps OnFailure and OnSuccess to the Java
 * methods of the same names. The invoker carries calls from Java into managed implementations
 * through its static n_ methods, and carries managed calls into Java implementations through
 * JNIEnv.CallVoidMethod.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Pridelin.Wifisdk.Listeners
{
    [Register("com/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener", DoNotGenerateAcw = true)]
    public interface IPridelinAdditionalDeviceLoginListener : IJavaObject, IJavaPeerable
    {
        [Register("onFailure", "()V", "GetOnFailureHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinAdditionalDeviceLoginListenerInvoker, SelviRel.Android.Binding")]
        void OnFailure();

        [Register("onSuccess", "()V", "GetOnSuccessHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinAdditionalDeviceLoginListenerInvoker, SelviRel.Android.Binding")]
        void OnSuccess();
    }

    [Register("com/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener", DoNotGenerateAcw = true)]
    internal class IPridelinAdditionalDeviceLoginListenerInvoker : global::Java.Lang.Object, IPridelinAdditionalDeviceLoginListener
    {
        /// <summary>
        /// Handle of the Java interface class, resolved through _members; Validate tests incoming
        /// objects against it.
        /// </summary>
        static nint java_class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers =>
            _members;

        /// <summary>
        /// Points the base type's dispatch checks at the wrapped object's own class, held in
        /// class_ref, which the constructor fills.
        /// </summary>
        protected override nint ThresholdClass =>
            class_ref;

        protected override System.Type ThresholdType =>
            _members.ManagedPeerType;

        nint class_ref;

        /// <summary>
        /// Wraps or finds the managed peer for a raw handle; transfer says whether this call takes
        /// over the JNI reference.
        /// </summary>
        public static IPridelinAdditionalDeviceLoginListener GetObject(nint handle, JniHandleOwnership transfer)
        {
            return GetObject<IPridelinAdditionalDeviceLoginListener>(handle, transfer);
        }

        static nint Validate(nint handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new System.InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type '{"com.pridelin.wifisdk.listeners.PridelinAdditionalDeviceLoginListener"}'.");
            return handle;
        }

        public IPridelinAdditionalDeviceLoginListenerInvoker(nint handle, JniHandleOwnership transfer)
            : base(Validate(handle), transfer)
        {
            var jniPeerClass = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(jniPeerClass);
            JNIEnv.DeleteLocalRef(jniPeerClass);
        }

        static System.Delegate cb_onFailure;

        static System.Delegate GetOnFailureHandler()
        {
            // Created on first request and then reused. The cast picks the delegate shape for a
            // void method that takes the JNI environment and the object.
            if (cb_onFailure == null)
                cb_onFailure = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnFailure);
            return cb_onFailure;
        }

        static void n_OnFailure(nint jnienv, nint native__this)
        {
            var __this = GetObject<IPridelinAdditionalDeviceLoginListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnFailure();
        }

        nint id_onFailure;

        public void OnFailure()
        {
            if (id_onFailure == System.IntPtr.Zero)
                id_onFailure = JNIEnv.GetMethodID(class_ref, "onFailure", "()V");
            JNIEnv.CallVoidMethod(Handle, id_onFailure);
        }

        static System.Delegate cb_onSuccess;

        static System.Delegate GetOnSuccessHandler()
        {
            if (cb_onSuccess == null)
                cb_onSuccess = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnSuccess);
            return cb_onSuccess;
        }

        static void n_OnSuccess(nint jnienv, nint native__this)
        {
            var __this = GetObject<IPridelinAdditionalDeviceLoginListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnSuccess();
        }

        /// <summary>
        /// Zero until OnSuccess first runs; after that, the resolved ID for onSuccess on class_ref
        /// is reused for every call through this wrapper.
        /// </summary>
        nint id_onSuccess;

        public void OnSuccess()
        {
            if (id_onSuccess == System.IntPtr.Zero)
                id_onSuccess = JNIEnv.GetMethodID(class_ref, "onSuccess", "()V");
            JNIEnv.CallVoidMethod(Handle, id_onSuccess);
        }

        /// <summary>
        /// Describes the Java interface type and this invoker to the runtime; java_class_ref,
        /// JniPeerMembers and ThresholdType all read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener", typeof(IPridelinAdditionalDeviceLoginListenerInvoker));

    }
}
