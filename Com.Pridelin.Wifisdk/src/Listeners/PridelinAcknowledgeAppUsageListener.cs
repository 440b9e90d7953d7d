/*
 * Binds the Java listener interface
 * com/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener, which has two no-argument
 * callbacks, onFailure and onSuccess, and is the listener type that
 * SelviRelSDK.AcknowledgeAppUsage takes. Calls run both ways. When Java calls a managed
 * implementation, the runtime gets a delegate from GetOnFailureHandler or GetOnSuccessHandler and
 * enters n_OnFailure or n_OnSuccess, which find the managed peer and call it. When Java hands over
 * its own implementation, the invoker wraps it, and its OnFailure and OnSuccess call into Java
 * through method IDs cached per wrapper.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Pridelin.Wifisdk.Listeners
{
    /// <summary>
    /// The third Register argument names the static connector method and the assembly-qualified
    /// invoker type that supplies the native callback. The method name and the ()V signature must
    /// match the Java method exactly.
    /// </summary>
    [Register("com/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener", DoNotGenerateAcw = true)]
    public interface IPridelinAcknowledgeAppUsageListener : IJavaObject, IJavaPeerable
    {
        [Register("onFailure", "()V", "GetOnFailureHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinAcknowledgeAppUsageListenerInvoker, SelviRel.Android.Binding")]
        void OnFailure();

        [Register("onSuccess", "()V", "GetOnSuccessHandler:Com.Pridelin.Wifisdk.Listeners.IPridelinAcknowledgeAppUsageListenerInvoker, SelviRel.Android.Binding")]
        void OnSuccess();
    }

    [Register("com/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener", DoNotGenerateAcw = true)]
    internal class IPridelinAcknowledgeAppUsageListenerInvoker : global::Java.Lang.Object, IPridelinAcknowledgeAppUsageListener
    {
        static nint java_class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers =>
            _members;

        protected override nint ThresholdClass =>
            class_ref;

        protected override System.Type ThresholdType =>
            _members.ManagedPeerType;

        nint class_ref;

        public static IPridelinAcknowledgeAppUsageListener GetObject(nint handle, JniHandleOwnership transfer)
        {
            return GetObject<IPridelinAcknowledgeAppUsageListener>(handle, transfer);
        }

        /// <summary>
        /// Called inside the base-constructor argument, so an object that does not implement the
        /// Java interface fails with InvalidCastException before the wrapper takes over the handle.
        /// </summary>
        static nint Validate(nint handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new System.InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type '{"com.pridelin.wifisdk.listeners.PridelinAcknowledgeAppUsageListener"}'.");
            return handle;
        }

        public IPridelinAcknowledgeAppUsageListenerInvoker(nint handle, JniHandleOwnership transfer)
            : base(Validate(handle), transfer)
        {
            // Uses the object's runtime class rather than the interface, so GetMethodID below
            // resolves against the concrete implementation. The global reference outlives this
            // call, and the local one is freed at once.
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

        /// <summary>
        /// DoNotTransfer leaves the incoming reference owned by the JNI caller. The lookup finds
        /// the managed object that Java is calling and runs its OnFailure.
        /// </summary>
        static void n_OnFailure(nint jnienv, nint native__this)
        {
            var __this = GetObject<IPridelinAcknowledgeAppUsageListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnFailure();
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
            var __this = GetObject<IPridelinAcknowledgeAppUsageListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer); __this.OnSuccess();
        }

        nint id_onSuccess;

        public void OnSuccess()
        {
            if (id_onSuccess == System.IntPtr.Zero)
                id_onSuccess = JNIEnv.GetMethodID(class_ref, "onSuccess", "()V");
            JNIEnv.CallVoidMethod(Handle, id_onSuccess);
        }

        static readonly JniPeerMembers _members = new XAPeerMembers("com/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener", typeof(IPridelinAcknowledgeAppUsageListenerInvoker));

    }
}
