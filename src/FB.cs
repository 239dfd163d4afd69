/*
 * Keeps Facebook session state in static fields that other code reads, such as FBPublish, which
 * checks logined and publish before posting and temporarily sets loading during a screenshot. Init
 * restores the stored user id from PlayerPrefs, and GetUserId stops early once an id is known. The
 * static event handlers take plugin error or result objects and write them to the console.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Prime31;

public class FB : MonoBehaviour {

	static string[] loginPermissions = new string[] { "email", "user_birthday", "basic_info" };
	static string[] publishPermissions = new string[] { "publish_actions", "publish_stream", "manage_friendlists" };
	
	public static Prime31.P31Error lastError;
	public static CallbackVoid publishCallback; 
	
	/// <summary>
	/// Empty means no id is known yet; GetUserId tests against this value.
	/// </summary>
	public static string userId = string.Empty;

	/// <summary>
	/// PlayerPrefs key under which the user id is read.
	/// </summary>
	public static string userIdPrefsName = "FacebookLoginName";

	public static bool inited = false;
	/// <summary>
	/// Starts true; FBPublish.ScreenshotComplete saves it, forces it true while capturing, then
	/// restores it.
	/// </summary>
	public static bool loading = true;
	public static bool logined = false;
	public static bool publish = false;
	
	// Initializes Facebook
	public static void Init() {
		Console.Log("Facebook - init");
        // PlayerPrefs.GetString returns an empty string when the key is absent, so userId stays
        // empty until an id has been stored.
        userId = PlayerPrefs.GetString(userIdPrefsName);
	}

	// Attempts a login to Facebook
	public static void Login() {
		Console.Log("Facebook - login");
	}

    // Get Facebook User ID (not login!)
    public static void GetUserId() {
        if (userId != string.Empty) return;
        Console.Log("Facebook - me Graph Request starting");
    }

	// Login with publish permissions
	public static void LoginPublish(CallbackVoid callback = null) {
        Console.Log("Facebook - login with publish permissions");
	}

	// Check publish permissions
	public static void CheckPublishPermissions() {

	}

	// Logout of Facebook
	public static void Logout() {
        
	}
	

	public static void sessionOpenedEvent() {
		Console.Log( "Facebook - successfully logged" );
	}
	
	
	public static void loginFailedEvent( P31Error error ) {
        // Reads error.message, so a null error throws here.
        Console.Log("Facebook login failed: " + error.message);
	}
	
	
	public static void reauthorizationSucceededEvent() {
		Console.Log( "reauthorizationSucceededEvent" );
	}
	
	
	public static void reauthorizationFailedEvent( P31Error error ) {
		Console.Log( "reauthorizationFailedEvent: " + error.message );
	}

	public static void shareDialogFailedEvent( P31Error error ) {
		Console.Log( "shareDialogFailedEvent: " + error.message );
	}
	

	public static void shareDialogSucceededEvent( Dictionary<string, object> dict ) {
		Console.Log( "shareDialogSucceededEvent" );
	}
	
}
