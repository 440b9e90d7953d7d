/*
 * Binds the Java singleton com/pridelin/wifisdk/SelviRelSDK. Managed code gets the one Java object
 * through Instance and calls its methods. Each method marshals its arguments, makes one nonvirtual
 * JNI call, and converts or frees what comes back. Contexts and listeners cross as the handles of
 * their managed wrappers. Strings, and the map for Start, become Java local references that
 * finally blocks delete. GC.KeepAlive holds the managed wrappers until the Java call has returned.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using Java.Interop;
using Java.Lang;
using Java.Util;

namespace Com.Pridelin.Wifisdk
{
    [Register("com/pridelin/wifisdk/SelviRelSDK", DoNotGenerateAcw = true)]
    public sealed class SelviRelSDK : Object
    {
        /// <summary>
        /// Reads the Java static INSTANCE field through JNI on every access and wraps the
        /// reference; TransferLocalRef hands the local reference to the wrapper.
        /// </summary>
        [Register("INSTANCE")]
        public static SelviRelSDK Instance =>
            GetObject<SelviRelSDK>(_members.StaticFields.GetObjectValue("INSTANCE.Lcom/pridelin/wifisdk/SelviRelSDK;").Handle, JniHandleOwnership.TransferLocalRef);

        internal static nint class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers =>
            _members;

        /// <summary>
        /// Uses the class handle from _members, so the base type's dispatch checks compare against
        /// this type's own Java class.
        /// </summary>
        protected override nint ThresholdClass =>
            _members.JniPeerType.PeerReference.Handle;

        protected override System.Type ThresholdType =>
            _members.ManagedPeerType;

        /// <summary>
        /// Only the runtime creates instances, when it wraps a Java reference. There is no public
        /// constructor, so Instance is the way in.
        /// </summary>
        internal SelviRelSDK(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public unsafe PridelinConnectivityStatus CurrentConnectivityStatus
        {
            [Register("getCurrentConnectivityStatus", "()Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", "")]
            get
            {
                // InvokeNonvirtualObjectMethod calls this exact Java class's implementation,
                // bypassing any override, and uses the name-plus-signature key to find the cached
                // method ID.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getCurrentConnectivityStatus.()Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", this, null);

                // TransferLocalRef gives the returned enum reference to the wrapper; compare the
                // result with the PridelinConnectivityStatus constants.
                return GetObject<PridelinConnectivityStatus>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string CurrentConnectivityStatusDescription
        {
            [Register("getCurrentConnectivityStatusDescription", "()Ljava/lang/String;", "")]
            get
            {
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getCurrentConnectivityStatusDescription.()Ljava/lang/String;", this, null);

                // Converts the Java string to a .NET string and, because of TransferLocalRef,
                // deletes the local reference afterwards.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string SdkStatusNotification
        {
            [Register("getSdkStatusNotification", "()Ljava/lang/String;", "")]
            get
            {
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getSdkStatusNotification.()Ljava/lang/String;", this, null);

                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Each read makes a JNI call; nothing is cached on the managed side.
        /// </summary>
        public unsafe string TAG
        {
            [Register("getTAG", "()Ljava/lang/String;", "")]
            get
            {
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getTAG.()Ljava/lang/String;", this, null);

                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register("acknowledgeAppUsage", "(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener;)V", "")]
        public unsafe void AcknowledgeAppUsage(Context context, IPridelinAcknowledgeAppUsageListener listener)
        {
            try
            {
                // The arguments live on the stack for this call only, and the array length must
                // equal the number of parameters in the JNI signature.
                var __args = stackalloc JniArgumentValue[2];
                // A null context is passed as a null Java reference. The cast always succeeds for
                // a non-null Context, because Context derives from Java.Lang.Object.
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                // A listener that is not also a Java.Lang.Object raises InvalidCastException here,
                // before any JNI call, so managed implementations need to derive from
                // Java.Lang.Object.
                __args[1] = new JniArgumentValue(listener == null ? System.IntPtr.Zero : ((Object)listener).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("acknowledgeAppUsage.(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinAcknowledgeAppUsageListener;)V", this, __args);
            }
            finally
            {
                // Keeps the managed wrappers alive until the call returns, so their Java
                // references cannot be released while Java is still using the raw handles in
                // __args.
                System.GC.KeepAlive(context);
                System.GC.KeepAlive(listener);
            }
        }

        [Register("additionalDeviceLogin", "(Landroid/content/Context;Ljava/lang/String;Lcom/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener;)V", "")]
        public unsafe void AdditionalDeviceLogin(Context context, string code, IPridelinAdditionalDeviceLoginListener listener)
        {
            // Created before the try so the finally block can delete it. This local reference is
            // owned by this method.
            var native_code = JNIEnv.NewString(code);

            try
            {
                var __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(native_code);
                __args[2] = new JniArgumentValue(listener == null ? System.IntPtr.Zero : ((Object)listener).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("additionalDeviceLogin.(Landroid/content/Context;Ljava/lang/String;Lcom/pridelin/wifisdk/listeners/PridelinAdditionalDeviceLoginListener;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_code);
                System.GC.KeepAlive(context);
                System.GC.KeepAlive(listener);
            }
        }

        [Register("generateAnonymousUniqueCode", "()Ljava/lang/String;", "")]
        public unsafe string GenerateAnonymousUniqueCode()
        {
            // Takes no arguments. The string Java returns is converted and its local reference
            // freed, and nothing is stored on the managed side.
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("generateAnonymousUniqueCode.()Ljava/lang/String;", this, null);

            return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register("getCurrentUsername", "(Landroid/content/Context;)Ljava/lang/String;", "")]
        public unsafe string GetCurrentUsername(Context context)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getCurrentUsername.(Landroid/content/Context;)Ljava/lang/String;", this, __args);

                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                System.GC.KeepAlive(context);
            }
        }

        [Register("httpsUnlock", "(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener;)V", "")]
        public unsafe void HttpsUnlock(Context context, IPridelinHttpsUnlockListener listener)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(listener == null ? System.IntPtr.Zero : ((Object)listener).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("httpsUnlock.(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinHttpsUnlockListener;)V", this, __args);
            }
            finally
            {
                System.GC.KeepAlive(context);
                System.GC.KeepAlive(listener);
            }
        }

        /// <summary>
        /// Returns void, so nothing comes back from this call itself; the listener handle is the
        /// only thing passed that Java could call back on.
        /// </summary>
        [Register("isConnectedToSupportedNetwork", "(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinNetworkTypeListener;)V", "")]
        public unsafe void IsConnectedToSupportedNetwork(Context context, IPridelinNetworkTypeListener listener)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(listener == null ? System.IntPtr.Zero : ((Object)listener).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("isConnectedToSupportedNetwork.(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/PridelinNetworkTypeListener;)V", this, __args);
            }
            finally
            {
                System.GC.KeepAlive(context);
                System.GC.KeepAlive(listener);
            }
        }

        /// <summary>
        /// Takes an ISelviRelLogoutListener; the same null and cast rules as the other listener
        /// parameters apply.
        /// </summary>
        [Register("logout", "(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/SelviRelLogoutListener;)V", "")]
        public unsafe void Logout(Context context, ISelviRelLogoutListener listener)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(listener == null ? System.IntPtr.Zero : ((Object)listener).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("logout.(Landroid/content/Context;Lcom/pridelin/wifisdk/listeners/SelviRelLogoutListener;)V", this, __args);
            }
            finally
            {
                System.GC.KeepAlive(context);
                System.GC.KeepAlive(listener);
            }
        }

        [Register("removeStoredUsername", "(Landroid/content/Context;)V", "")]
        public unsafe void RemoveStoredUsername(Context context)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("removeStoredUsername.(Landroid/content/Context;)V", this, __args);
            }
            finally
            {
                System.GC.KeepAlive(context);
            }
        }

        [Register("setCredentials", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe void SetCredentials(Context context, string username, string password)
        {
            // Both strings become Java local references before the try. They are not passed to
            // GC.KeepAlive like context, because the Java strings are owned by this method and
            // deleted in the finally block.
            var native_username = JNIEnv.NewString(username);
            var native_password = JNIEnv.NewString(password);

            try
            {
                var __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(native_username);
                __args[2] = new JniArgumentValue(native_password);
                // Username and password are passed in that order, matching the two String
                // parameters that follow the Context in the JNI signature.
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("setCredentials.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_username);
                JNIEnv.DeleteLocalRef(native_password);
                System.GC.KeepAlive(context);
            }
        }

        [Register("start", "(Landroid/content/Context;Ljava/lang/String;Ljava/util/Map;)V", "")]
        public unsafe void Start(Context context, string uniqueCode, IDictionary<string, string> additionalInfo)
        {
            var native_uniqueCode = JNIEnv.NewString(uniqueCode);
            // JavaDictionary.ToLocalJniHandle gives a Java Map local reference for the dictionary,
            // which the finally block deletes along with the unique-code string.
            var native_additionalInfo = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle(additionalInfo);

            try
            {
                var __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                __args[1] = new JniArgumentValue(native_uniqueCode);
                __args[2] = new JniArgumentValue(native_additionalInfo);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("start.(Landroid/content/Context;Ljava/lang/String;Ljava/util/Map;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_uniqueCode);
                JNIEnv.DeleteLocalRef(native_additionalInfo);
                System.GC.KeepAlive(context);
                // Kept alive until Java returns, like context, since its JNI handle was taken from
                // it before the call.
                System.GC.KeepAlive(additionalInfo);
            }
        }

        [Register("stop", "(Landroid/content/Context;)V", "")]
        public unsafe void Stop(Context context)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : ((Android.Runtime.IJavaObject)context).Handle);
                // Same pattern as RemoveStoredUsername: one Context argument, a void result, and
                // the context kept alive until the call returns.
                _members.InstanceMethods.InvokeNonvirtualVoidMethod("stop.(Landroid/content/Context;)V", this, __args);
            }
            finally
            {
                System.GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Describes the Java class and this managed type. Every StaticFields, StaticMethods and
        /// InstanceMethods lookup above goes through it and is keyed by name plus JNI signature.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/pridelin/wifisdk/SelviRelSDK", typeof(SelviRelSDK));
    }

}
