/*
 * Binds the Java enum com/pridelin/wifisdk/PridelinConnectivityStatus, whose five bound constants
 * are exposed as static properties and which SelviRelSDK.CurrentConnectivityStatus returns. Each
 * property reads the matching static field through _members on every access and wraps the returned
 * reference. ValueOf and Values call the enum's static valueOf and values methods over JNI.
 */
using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using Java.Interop;
using Java.Lang;

namespace Com.Pridelin.Wifisdk
{
    [Register("com/pridelin/wifisdk/PridelinConnectivityStatus", DoNotGenerateAcw = true)]
    public sealed class PridelinConnectivityStatus : Enum
    {
        /// <summary>
        /// The field lookup key is the name plus the JNI type descriptor. TransferLocalRef hands
        /// the returned local reference to the wrapper, so it is freed there.
        /// </summary>
        [Register("UNAUTHORIZED")]
        public static PridelinConnectivityStatus Unauthorized =>
            GetObject<PridelinConnectivityStatus>(_members.StaticFields.GetObjectValue("UNAUTHORIZED.Lcom/pridelin/wifisdk/PridelinConnectivityStatus;").Handle,
                                                 JniHandleOwnership.TransferLocalRef);

        [Register("CHECKING")]
        public static PridelinConnectivityStatus Checking =>
            GetObject<PridelinConnectivityStatus>(_members.StaticFields.GetObjectValue("CHECKING.Lcom/pridelin/wifisdk/PridelinConnectivityStatus;").Handle,
                                                 JniHandleOwnership.TransferLocalRef);

        [Register("OFFLINE")]
        public static PridelinConnectivityStatus Offline =>
            GetObject<PridelinConnectivityStatus>(_members.StaticFields.GetObjectValue("OFFLINE.Lcom/pridelin/wifisdk/PridelinConnectivityStatus;").Handle,
                                                 JniHandleOwnership.TransferLocalRef);

        [Register("ONLINE")]
        public static PridelinConnectivityStatus Online =>
            GetObject<PridelinConnectivityStatus>(_members.StaticFields.GetObjectValue("ONLINE.Lcom/pridelin/wifisdk/PridelinConnectivityStatus;").Handle,
                                                 JniHandleOwnership.TransferLocalRef);

        [Register("ONLINE_PRIVATE")]
        public static PridelinConnectivityStatus OnlinePrivate =>
            GetObject<PridelinConnectivityStatus>(_members.StaticFields.GetObjectValue("ONLINE_PRIVATE.Lcom/pridelin/wifisdk/PridelinConnectivityStatus;").Handle,
                                                 JniHandleOwnership.TransferLocalRef);

        /// <summary>
        /// Handle of the Java enum class, kept internal for other bindings in this assembly.
        /// </summary>
        internal static nint class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers =>
            _members;

        protected override nint ThresholdClass =>
            _members.JniPeerType.PeerReference.Handle;

        protected override System.Type ThresholdType =>
            _members.ManagedPeerType;

        /// <summary>
        /// Used by the runtime when it wraps a Java reference of this type; transfer decides
        /// whether the wrapper takes over that reference.
        /// </summary>
        internal PridelinConnectivityStatus(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        [Register("valueOf", "(Ljava/lang/String;)Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", "")]
        public static unsafe PridelinConnectivityStatus ValueOf(string p0)
        {
            // Converted to a Java string as a local reference, which the finally block deletes
            // whether valueOf returns or throws.
            var native_p0 = JNIEnv.NewString(p0);

            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_p0);
                // Java's enum valueOf matches the exact constant name, such as "ONLINE_PRIVATE",
                // and throws IllegalArgumentException for any other name.
                JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", __args);

                return GetObject<PridelinConnectivityStatus>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        [Register("values", "()[Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", "")]
        public static unsafe PridelinConnectivityStatus[] Values()
        {
            // Java's values() returns a new array on each call. JNIEnv.GetArray converts it to a
            // managed array of wrappers and frees the local reference.
            return (PridelinConnectivityStatus[])JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcom/pridelin/wifisdk/PridelinConnectivityStatus;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(PridelinConnectivityStatus));
        }

        static readonly JniPeerMembers _members = new XAPeerMembers("com/pridelin/wifisdk/PridelinConnectivityStatus", typeof(PridelinConnectivityStatus));
    }
}
