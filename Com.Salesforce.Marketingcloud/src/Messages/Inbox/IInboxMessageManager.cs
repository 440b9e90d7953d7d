/*
 * Binds a Java inbox message manager and its two callback interfaces into C# through
 * Android.Runtime Register attributes, so each member call crosses JNI to the Java method and
 * signature named in its attribute. Calls go outward through IInboxMessageManager: count and list
 * reads, deletes, read marks, refresh and listener registration. Results come back inward: a C#
 * IInboxMessageManagerInboxRefreshListener handed to RefreshInbox receives OnRefreshComplete with
 * a Java boolean. A C# IInboxMessageManagerInboxResponseListener passed to
 * RegisterInboxResponseListener gets the changed list through OnInboxMessagesChanged, and the same
 * listener type goes to UnregisterInboxResponseListener. Overloads taking an InboxMessage or a
 * string reach one Java method name through different JNI signatures.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Salesforce.Marketingcloud.Messages.Inbox
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']"
	[Register ("com/salesforce/marketingcloud/messages/inbox/InboxMessageManager", "", "Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker")]
	public partial interface IInboxMessageManager : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		/// <summary>
		/// Getter only, bound to Java getDeletedMessageCount with signature "()I", so the Java int
		/// arrives as a 32-bit C# int and has no null case. The handler string names
		/// GetGetDeletedMessageCountHandler on IInboxMessageManagerInvoker in the
		/// MarketingCloudSDK.Android assembly; that string must match the real type and assembly,
		/// or Java cannot reach a C# class that implements this interface.
		/// </summary>
		int DeletedMessageCount { [Register ("getDeletedMessageCount", "()I", "GetGetDeletedMessageCountHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// "()Ljava/util/List;" carries only a raw java.util.List, so the InboxMessage element type
		/// comes from this C# declaration and not from the JNI signature. It is declared nullable,
		/// so callers check for null before enumerating. This list and DeletedMessageCount are two
		/// separate getter calls, and no member returns both together.
		/// </summary>
		IList<Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage>? DeletedMessages { [Register ("getDeletedMessages", "()Ljava/util/List;", "GetGetDeletedMessagesHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Same int mapping through getMessageCount "()I". Each read invokes the getter, and the
		/// interface caches nothing, so read it once into a local when a loop needs one steady
		/// value.
		/// </summary>
		int MessageCount { [Register ("getMessageCount", "()I", "GetGetMessageCountHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Nullable IList of InboxMessage from getMessages. Its elements have the bound type that
		/// DeleteMessage(InboxMessage) and SetMessageRead(InboxMessage) accept, so an item can be
		/// passed straight back. The string overloads reach the same Java methods through
		/// "(Ljava/lang/String;)V" instead.
		/// </summary>
		IList<Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage>? Messages { [Register ("getMessages", "()Ljava/util/List;", "GetGetMessagesHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getReadMessageCount "()I". SetMessageRead and MarkAllMessagesRead are this
		/// interface's calls that act on read state. Reading this count after them is another
		/// separate Java call.
		/// </summary>
		int ReadMessageCount { [Register ("getReadMessageCount", "()I", "GetGetReadMessageCountHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Nullable list from getReadMessages, typed like the other list getters, so code that
		/// handles one of them can handle all four.
		/// </summary>
		IList<Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage>? ReadMessages { [Register ("getReadMessages", "()Ljava/util/List;", "GetGetReadMessagesHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getUnreadMessageCount "()I"; a plain int, like the other three counts.
		/// </summary>
		int UnreadMessageCount { [Register ("getUnreadMessageCount", "()I", "GetGetUnreadMessageCountHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Nullable list from getUnreadMessages. OnInboxMessagesChanged also delivers an IList of
		/// InboxMessage that may be null, so handlers for that callback and for these getters can
		/// share one null check.
		/// </summary>
		IList<Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage>? UnreadMessages { [Register ("getUnreadMessages", "()Ljava/util/List;", "GetGetUnreadMessagesHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='deleteMessage' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.messages.inbox.InboxMessage']]"
		[Register ("deleteMessage", "(Lcom/salesforce/marketingcloud/messages/inbox/InboxMessage;)V", "GetDeleteMessage_Lcom_salesforce_marketingcloud_messages_inbox_InboxMessage_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void DeleteMessage (Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='deleteMessage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deleteMessage", "(Ljava/lang/String;)V", "GetDeleteMessage_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void DeleteMessage (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='markAllMessagesDeleted' and count(parameter)=0]"
		[Register ("markAllMessagesDeleted", "()V", "GetMarkAllMessagesDeletedHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void MarkAllMessagesDeleted ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='markAllMessagesRead' and count(parameter)=0]"
		[Register ("markAllMessagesRead", "()V", "GetMarkAllMessagesReadHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void MarkAllMessagesRead ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='refreshInbox' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.messages.inbox.InboxMessageManager.InboxRefreshListener']]"
		[Register ("refreshInbox", "(Lcom/salesforce/marketingcloud/messages/inbox/InboxMessageManager$InboxRefreshListener;)V", "GetRefreshInbox_Lcom_salesforce_marketingcloud_messages_inbox_InboxMessageManager_InboxRefreshListener_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void RefreshInbox (Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxRefreshListener? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='registerInboxResponseListener' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.messages.inbox.InboxMessageManager.InboxResponseListener']]"
		[Register ("registerInboxResponseListener", "(Lcom/salesforce/marketingcloud/messages/inbox/InboxMessageManager$InboxResponseListener;)V", "GetRegisterInboxResponseListener_Lcom_salesforce_marketingcloud_messages_inbox_InboxMessageManager_InboxResponseListener_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void RegisterInboxResponseListener (Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxResponseListener? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='setMessageRead' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.messages.inbox.InboxMessage']]"
		[Register ("setMessageRead", "(Lcom/salesforce/marketingcloud/messages/inbox/InboxMessage;)V", "GetSetMessageRead_Lcom_salesforce_marketingcloud_messages_inbox_InboxMessage_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void SetMessageRead (Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='setMessageRead' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setMessageRead", "(Ljava/lang/String;)V", "GetSetMessageRead_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void SetMessageRead (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager']/method[@name='unregisterInboxResponseListener' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.messages.inbox.InboxMessageManager.InboxResponseListener']]"
		[Register ("unregisterInboxResponseListener", "(Lcom/salesforce/marketingcloud/messages/inbox/InboxMessageManager$InboxResponseListener;)V", "GetUnregisterInboxResponseListener_Lcom_salesforce_marketingcloud_messages_inbox_InboxMessageManager_InboxResponseListener_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInvoker, MarketingCloudSDK.Android")]
		void UnregisterInboxResponseListener (Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxResponseListener? p0);
		
	}
	
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/messages/inbox/InboxMessageManager$InboxRefreshListener", "", "Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxRefreshListenerInvoker")]
	public partial interface IInboxMessageManagerInboxRefreshListener : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager.InboxRefreshListener']/method[@name='onRefreshComplete' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onRefreshComplete", "(Z)V", "GetOnRefreshComplete_ZHandler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxRefreshListenerInvoker, MarketingCloudSDK.Android")]
		void OnRefreshComplete (bool p0);
		
	}
	
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/messages/inbox/InboxMessageManager$InboxResponseListener", "", "Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxResponseListenerInvoker")]
	public partial interface IInboxMessageManagerInboxResponseListener : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.messages.inbox']/interface[@name='InboxMessageManager.InboxResponseListener']/method[@name='onInboxMessagesChanged' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.salesforce.marketingcloud.messages.inbox.InboxMessage&gt;']]"
		[Register ("onInboxMessagesChanged", "(Ljava/util/List;)V", "GetOnInboxMessagesChanged_Ljava_util_List_Handler:Com.Salesforce.Marketingcloud.Messages.Inbox.IInboxMessageManagerInboxResponseListenerInvoker, MarketingCloudSDK.Android")]
		void OnInboxMessagesChanged (IList<Com.Salesforce.Marketingcloud.Messages.Inbox.InboxMessage>? p0);
		
	}
}
