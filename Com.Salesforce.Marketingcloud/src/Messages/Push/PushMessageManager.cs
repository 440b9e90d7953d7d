/*
 * Lets managed code call an instance of an abstract Java class whose concrete Java type is known
 * only at run time, by wrapping that object's JNI handle. Each property and method builds a key of
 * Java method name plus JNI signature. It passes that key and a stack-allocated argument array to
 * the shared _members table, which resolves the Java method and invokes it virtually on the
 * wrapped object. Strings and maps become temporary JNI local references that are deleted in
 * finally blocks. Returned local references are handed to wrappers that take ownership of them.
 * Listener arguments pass their existing Java handle, or a null reference when null.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.Messages.Push {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.push']/class[@name='PushMessageManager']"
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/messages/push/PushMessageManager", DoNotGenerateAcw=true)]
	internal class PushMessageManagerInvoker : global::Com.Salesforce.Marketingcloud.Messages.Push.PushMessageManager {

		/// <summary>
		/// Used when a Java object reaches managed code typed as this abstract class; transfer
		/// tells the base class whether to take over, copy or leave the ownership of handle.
		/// </summary>
		public PushMessageManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Both overrides point the base class at this invoker's own member table, so lookups
		/// resolve against the Java class registered below.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public override unsafe bool IsPushEnabled {
			[global::Android.Runtime.Register ("isPushEnabled", "()Z", "GetIsPushEnabledHandler")]
			get {
				const string __id = "isPushEnabled.()Z";
				// Null is passed because the Java getter takes no arguments; the Z in the
				// signature marks a Java boolean result.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		public override unsafe global::Org.Json.JSONObject PushDebugInfo {
			[global::Android.Runtime.Register ("getPushDebugInfo", "()Lorg/json/JSONObject;", "GetGetPushDebugInfoHandler")]
			get {
				const string __id = "getPushDebugInfo.()Lorg/json/JSONObject;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef lets the new wrapper own and release the local reference
				// returned by the call; a zero handle from Java gives null.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe string PushToken {
			[global::Android.Runtime.Register ("getPushToken", "()Ljava/lang/String;", "GetGetPushTokenHandler")]
			get {
				const string __id = "getPushToken.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// The Java string is copied into a managed string, and the local reference is
				// released because of TransferLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushToken", "(Ljava/lang/String;)V", "GetSetPushToken_Ljava_lang_String_Handler")]
			set {
				const string __id = "setPushToken.(Ljava/lang/String;)V";
				// NewString creates a local Java string, and a null value becomes a zero handle,
				// which Java receives as null.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
				} finally {
					// The finally block runs even when the Java call throws, so repeated sets do
					// not leak entries in the local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("disablePush", "()V", "GetDisablePushHandler")]
		public override unsafe void DisablePush ()
		{
			const string __id = "disablePush.()V";
			// There are no arguments, so the wrapped Java object's own override of disablePush
			// does all the work.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[global::Android.Runtime.Register ("enablePush", "()V", "GetEnablePushHandler")]
		public override unsafe void EnablePush ()
		{
			const string __id = "enablePush.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[global::Android.Runtime.Register ("handleMessage", "(Ljava/util/Map;)Z", "GetHandleMessage_Ljava_util_Map_Handler")]
		public override unsafe bool HandleMessage (IDictionary<string, string> p0)
		{
			const string __id = "handleMessage.(Ljava/util/Map;)Z";
			// The dictionary is copied into a new Java map held as a local reference, which the
			// finally block deletes after the call.
			IntPtr native_p0 = JavaDictionary<string, string>.ToLocalJniHandle (p0);
			bool __result;
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				__result = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
			// Keeps p0 reachable until the Java call that used the map built from it has returned.
			GC.KeepAlive (p0);
			return __result;
		}

		[global::Android.Runtime.Register ("registerSilentPushListener", "(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$SilentPushListener;)V", "GetRegisterSilentPushListener_Lcom_salesforce_marketingcloud_messages_push_PushMessageManager_SilentPushListener_Handler")]
		public override unsafe void RegisterSilentPushListener (global::Com.Salesforce.Marketingcloud.Messages.Push.PushMessageManager.ISilentPushListener p0)
		{
			const string __id = "registerSilentPushListener.(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$SilentPushListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The cast needs p0 to be backed by a Java.Lang.Object so that it has a Java handle; a
			// null listener is sent as a null Java reference.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// Stops the garbage collector from reclaiming the listener wrapper, and with it the
			// handle passed to Java, before the call returns.
			GC.KeepAlive (p0);
		}

		[global::Android.Runtime.Register ("registerTokenRefreshListener", "(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$PushTokenRefreshListener;)V", "GetRegisterTokenRefreshListener_Lcom_salesforce_marketingcloud_messages_push_PushMessageManager_PushTokenRefreshListener_Handler")]
		public override unsafe void RegisterTokenRefreshListener (global::Com.Salesforce.Marketingcloud.Messages.Push.PushMessageManager.IPushTokenRefreshListener p0)
		{
			const string __id = "registerTokenRefreshListener.(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$PushTokenRefreshListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Same handle rule as for silent-push listeners: the listener's existing handle is
			// passed, and no new reference is created or deleted.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[global::Android.Runtime.Register ("unregisterSilentPushListener", "(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$SilentPushListener;)V", "GetUnregisterSilentPushListener_Lcom_salesforce_marketingcloud_messages_push_PushMessageManager_SilentPushListener_Handler")]
		public override unsafe void UnregisterSilentPushListener (global::Com.Salesforce.Marketingcloud.Messages.Push.PushMessageManager.ISilentPushListener p0)
		{
			const string __id = "unregisterSilentPushListener.(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$SilentPushListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// To match a listener on the Java side, pass the same managed wrapper that was
			// registered, since its handle is what Java receives.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[global::Android.Runtime.Register ("unregisterTokenRefreshListener", "(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$PushTokenRefreshListener;)V", "GetUnregisterTokenRefreshListener_Lcom_salesforce_marketingcloud_messages_push_PushMessageManager_PushTokenRefreshListener_Handler")]
		public override unsafe void UnregisterTokenRefreshListener (global::Com.Salesforce.Marketingcloud.Messages.Push.PushMessageManager.IPushTokenRefreshListener p0)
		{
			const string __id = "unregisterTokenRefreshListener.(Lcom/salesforce/marketingcloud/messages/push/PushMessageManager$PushTokenRefreshListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// Keeps p0 alive until unregistering finishes, for the same reason as in the register
			// methods.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Shared by every instance; it binds the Java class path to this invoker type and resolves
		/// methods by the __id strings used above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/salesforce/marketingcloud/messages/push/PushMessageManager", typeof (PushMessageManagerInvoker));
	}
}
