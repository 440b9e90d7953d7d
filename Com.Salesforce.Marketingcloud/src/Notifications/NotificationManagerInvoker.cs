/*
 * Wraps a Java object whose runtime class extends the abstract NotificationManager and forwards
 * each abstract member to the Java method through JNI. Every call passes a "name.signature" key to
 * the shared static _members, which finds the method on that Java class. Listener arguments go
 * across as JNI handles, with null sent as a null reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Salesforce.Marketingcloud.Notifications {
	/// <summary>
	/// DoNotGenerateAcw tells the build not to emit a Java wrapper class, because this type only
	/// wraps existing Java instances of the named class.
	/// </summary>
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/notifications/NotificationManager", DoNotGenerateAcw=true)]
	internal class NotificationManagerInvoker : global::Com.Salesforce.Marketingcloud.Notifications.NotificationManager {

		/// <summary>
		/// The handle points to an existing Java object, and transfer states whether this wrapper
		/// takes over that reference or copies it.
		/// </summary>
		public NotificationManagerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Returns the shared static _members, so every instance resolves methods against the same
		/// Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives typeof(NotificationManagerInvoker), the type passed to _members at the end of this
		/// class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[global::Android.Runtime.Register ("areNotificationsEnabled", "()Z", "GetAreNotificationsEnabledHandler")]
		public override unsafe bool AreNotificationsEnabled ()
		{
			// The abstract-method invoke dispatches virtually, so the override in the object's
			// actual Java class runs. The args are null because "()Z" takes no parameters and
			// returns a boolean.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("areNotificationsEnabled.()Z", this, null);
		}

		[global::Android.Runtime.Register ("disableNotifications", "()V", "GetDisableNotificationsHandler")]
		public override unsafe void DisableNotifications ()
		{
			// "()V" means no parameters and no return value.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("disableNotifications.()V", this, null);
		}

		[global::Android.Runtime.Register ("enableNotifications", "()V", "GetEnableNotificationsHandler")]
		public override unsafe void EnableNotifications ()
		{
			_members.InstanceMethods.InvokeAbstractVoidMethod ("enableNotifications.()V", this, null);
		}

		[global::Android.Runtime.Register ("registerNotificationMessageDisplayedListener", "(Lcom/salesforce/marketingcloud/notifications/NotificationManager$NotificationMessageDisplayedListener;)V", "GetRegisterNotificationMessageDisplayedListener_Lcom_salesforce_marketingcloud_notifications_NotificationManager_NotificationMessageDisplayedListener_Handler")]
		public override unsafe void RegisterNotificationMessageDisplayedListener (global::Com.Salesforce.Marketingcloud.Notifications.NotificationManager.INotificationMessageDisplayedListener p0)
		{
			const string __id = "registerNotificationMessageDisplayedListener.(Lcom/salesforce/marketingcloud/notifications/NotificationManager$NotificationMessageDisplayedListener;)V";
			// One stack slot matches the single listener parameter and lasts only for this call.
			var __args = stackalloc JniArgumentValue [1];
			// A null listener becomes IntPtr.Zero. Any other listener must derive from
			// Java.Lang.Object, or the cast throws InvalidCastException.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// Keeps p0 reachable until the Java call returns, so its handle stays valid while Java
			// uses it.
			GC.KeepAlive (p0);
		}

		[global::Android.Runtime.Register ("setShouldShowNotificationListener", "(Lcom/salesforce/marketingcloud/notifications/NotificationManager$ShouldShowNotificationListener;)V", "GetSetShouldShowNotificationListener_Lcom_salesforce_marketingcloud_notifications_NotificationManager_ShouldShowNotificationListener_Handler")]
		public override unsafe void SetShouldShowNotificationListener (global::Com.Salesforce.Marketingcloud.Notifications.NotificationManager.IShouldShowNotificationListener p0)
		{
			const string __id = "setShouldShowNotificationListener.(Lcom/salesforce/marketingcloud/notifications/NotificationManager$ShouldShowNotificationListener;)V";
			var __args = stackalloc JniArgumentValue [1];
			// The same handle conversion as in registration.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		[global::Android.Runtime.Register ("unregisterNotificationMessageDisplayedListener", "(Lcom/salesforce/marketingcloud/notifications/NotificationManager$NotificationMessageDisplayedListener;)V", "GetUnregisterNotificationMessageDisplayedListener_Lcom_salesforce_marketingcloud_notifications_NotificationManager_NotificationMessageDisplayedListener_Handler")]
		public override unsafe void UnregisterNotificationMessageDisplayedListener (global::Com.Salesforce.Marketingcloud.Notifications.NotificationManager.INotificationMessageDisplayedListener p0)
		{
			const string __id = "unregisterNotificationMessageDisplayedListener.(Lcom/salesforce/marketingcloud/notifications/NotificationManager$NotificationMessageDisplayedListener;)V";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Java receives the handle of the listener passed here.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Binds the Java class name to this managed type once, for all instances.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/salesforce/marketingcloud/notifications/NotificationManager", typeof (NotificationManagerInvoker));
	}
}
