/*
 * Binds a Java registration manager, its editor and its event listener into C# through
 * Android.Runtime Register attributes. IRegistrationManager's getters read attributes, contact
 * key, device id, signed string, system token and tags across JNI. Changes go through Edit(),
 * which returns an IRegistrationManagerEditor whose mutators each return an editor, so calls
 * chain. Commit alone returns something else, a Java boolean from "()Z", so a chain such as
 * Edit()?.SetContactKey(k)?.AddTag(t)?.Commit() ends there. Edit and every mutator are declared
 * nullable, which is why each step uses ?. or a check. A C#
 * IRegistrationManagerRegistrationEventListener passed to RegisterForRegistrationEvents receives a
 * Registration through OnRegistrationReceived, and goes back to UnregisterForRegistrationEvents.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Salesforce.Marketingcloud.Registration
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager']"
	[Register ("com/salesforce/marketingcloud/registration/RegistrationManager", "", "Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker")]
	public partial interface IRegistrationManager : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		/// <summary>
		/// Bound to getAttributes "()Ljava/util/Map;", whose signature carries only a raw Map; the
		/// string keys and values come from this C# declaration, and a Java null map arrives as
		/// null. The property has only a getter, and the interface changes attributes through the
		/// editor: SetAttribute(key, value) for one pair, ClearAttribute(key) for one key, and
		/// ClearAttributes for several, taking either a Java IIterable or a params string array.
		/// For example, ClearAttributes("a", "b") builds a two-element string array and reaches the
		/// Java varargs signature "([Ljava/lang/String;)".
		/// </summary>
		IDictionary<string, string>? Attributes { [Register ("getAttributes", "()Ljava/util/Map;", "GetGetAttributesHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getContactKey "()Ljava/lang/String;": a Java String arrives as a C# string, and
		/// a Java null as null, as the nullable declaration allows. The only write path declared
		/// here is IRegistrationManagerEditor.SetContactKey. That method is reached only through
		/// the editor returned by Edit, and the chain ends with Commit.
		/// </summary>
		string? ContactKey { [Register ("getContactKey", "()Ljava/lang/String;", "GetGetContactKeyHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getDeviceId "()Ljava/lang/String;" and nullable. The editor declares no setter
		/// for this value, so it is one of two strings here, with SystemToken, that C# can read but
		/// not change through these interfaces.
		/// </summary>
		string? DeviceId { [Register ("getDeviceId", "()Ljava/lang/String;", "GetGetDeviceIdHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getSignedString and paired with the editor's SetSignedString(string?). Both
		/// sides carry a plain nullable string, and the binding declares no format or length for
		/// it, so any checks on its content are left to the caller or the Java side.
		/// </summary>
		string? SignedString { [Register ("getSignedString", "()Ljava/lang/String;", "GetGetSignedStringHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getSystemToken "()Ljava/lang/String;". It is nullable and has no editor setter,
		/// so read it as a value reported by the Java manager and not one this API lets C# assign.
		/// </summary>
		string? SystemToken { [Register ("getSystemToken", "()Ljava/lang/String;", "GetGetSystemTokenHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		/// <summary>
		/// Bound to getTags "()Ljava/util/Set;" and exposed as ICollection&lt;string&gt;. A
		/// java.util.Set holds no duplicate elements, so each tag appears at most once in the
		/// returned collection. Tags change through the editor: AddTag and RemoveTag take one tag,
		/// AddTags and RemoveTags take a Java IIterable or a params string array, and ClearTags
		/// takes none. For example, RemoveTags("x", "y", "z") becomes a three-element array for
		/// "([Ljava/lang/String;)". AddTags() with no arguments passes an empty array, not null,
		/// because C# params creates one.
		/// </summary>
		ICollection<string>? Tags { [Register ("getTags", "()Ljava/util/Set;", "GetGetTagsHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")] get; }
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager']/method[@name='edit' and count(parameter)=0]"
		[Register ("edit", "()Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetEditHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? Edit ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager']/method[@name='registerForRegistrationEvents' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.registration.RegistrationManager.RegistrationEventListener']]"
		[Register ("registerForRegistrationEvents", "(Lcom/salesforce/marketingcloud/registration/RegistrationManager$RegistrationEventListener;)V", "GetRegisterForRegistrationEvents_Lcom_salesforce_marketingcloud_registration_RegistrationManager_RegistrationEventListener_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")]
		void RegisterForRegistrationEvents (Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerRegistrationEventListener? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager']/method[@name='unregisterForRegistrationEvents' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.registration.RegistrationManager.RegistrationEventListener']]"
		[Register ("unregisterForRegistrationEvents", "(Lcom/salesforce/marketingcloud/registration/RegistrationManager$RegistrationEventListener;)V", "GetUnregisterForRegistrationEvents_Lcom_salesforce_marketingcloud_registration_RegistrationManager_RegistrationEventListener_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerInvoker, MarketingCloudSDK.Android")]
		void UnregisterForRegistrationEvents (Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerRegistrationEventListener? p0);
		
	}
	
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/registration/RegistrationManager$Editor", "", "Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker")]
	public partial interface IRegistrationManagerEditor : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='addTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("addTag", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetAddTag_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? AddTag (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='addTags' and count(parameter)=1 and parameter[1][@type='java.lang.Iterable&lt;java.lang.String&gt;']]"
		[Register ("addTags", "(Ljava/lang/Iterable;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetAddTags_Ljava_lang_Iterable_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? AddTags (Java.Lang.IIterable? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='addTags' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("addTags", "([Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetAddTags_arrayLjava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? AddTags (params string?[]? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='clearAttribute' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("clearAttribute", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetClearAttribute_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? ClearAttribute (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='clearAttributes' and count(parameter)=1 and parameter[1][@type='java.lang.Iterable&lt;java.lang.String&gt;']]"
		[Register ("clearAttributes", "(Ljava/lang/Iterable;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetClearAttributes_Ljava_lang_Iterable_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? ClearAttributes (Java.Lang.IIterable? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='clearAttributes' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("clearAttributes", "([Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetClearAttributes_arrayLjava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? ClearAttributes (params string?[]? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='clearTags' and count(parameter)=0]"
		[Register ("clearTags", "()Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetClearTagsHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? ClearTags ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='commit' and count(parameter)=0]"
		[Register ("commit", "()Z", "GetCommitHandler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		bool Commit ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='removeTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("removeTag", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetRemoveTag_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? RemoveTag (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='removeTags' and count(parameter)=1 and parameter[1][@type='java.lang.Iterable&lt;java.lang.String&gt;']]"
		[Register ("removeTags", "(Ljava/lang/Iterable;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetRemoveTags_Ljava_lang_Iterable_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? RemoveTags (Java.Lang.IIterable? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='removeTags' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("removeTags", "([Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetRemoveTags_arrayLjava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? RemoveTags (params string?[]? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='setAttribute' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("setAttribute", "(Ljava/lang/String;Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetSetAttribute_Ljava_lang_String_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? SetAttribute (string? p0, string? p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='setContactKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setContactKey", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetSetContactKey_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? SetContactKey (string? p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.Editor']/method[@name='setSignedString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setSignedString", "(Ljava/lang/String;)Lcom/salesforce/marketingcloud/registration/RegistrationManager$Editor;", "GetSetSignedString_Ljava_lang_String_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditorInvoker, MarketingCloudSDK.Android")]
		Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerEditor? SetSignedString (string? p0);
		
	}
	
	[global::Android.Runtime.Register ("com/salesforce/marketingcloud/registration/RegistrationManager$RegistrationEventListener", "", "Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerRegistrationEventListenerInvoker")]
	public partial interface IRegistrationManagerRegistrationEventListener : global::Android.Runtime.IJavaObject, IDisposable
	{
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.salesforce.marketingcloud.registration']/interface[@name='RegistrationManager.RegistrationEventListener']/method[@name='onRegistrationReceived' and count(parameter)=1 and parameter[1][@type='com.salesforce.marketingcloud.registration.Registration']]"
		[Register ("onRegistrationReceived", "(Lcom/salesforce/marketingcloud/registration/Registration;)V", "GetOnRegistrationReceived_Lcom_salesforce_marketingcloud_registration_Registration_Handler:Com.Salesforce.Marketingcloud.Registration.IRegistrationManagerRegistrationEventListenerInvoker, MarketingCloudSDK.Android")]
		void OnRegistrationReceived (Com.Salesforce.Marketingcloud.Registration.Registration? p0);
		
	}
}
