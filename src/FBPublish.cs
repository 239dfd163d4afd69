/*
 * Posting helpers that only run once FB reports a login. Each public action returns early when
 * FB.logined is false and, when FB.publish is false, calls FB.LoginPublish with itself as the
 * callback to retry after permission is granted. Screenshot runs ScreenshotComplete as a coroutine
 * on the instance set in Awake. That coroutine hides the GUI for one frame, captures a timestamped
 * PNG, and then restores the GUI and FB.loading values it saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class FBPublish : MonoBehaviour
{

    public static FBPublish instance;
	public string invitePostURL = string.Empty; 
	public string invitePostImageURL = string.Empty; 

	
    void Awake() {
        instance = this;
    }

	public static void completionHandler( string error, object result ) {
		// A null error means success, so the result is logged instead.
		if( error != null )
			Debug.LogError( error );
		else
			Utils.logObject( result );
	}


	// Invite friends
	public static void InviteFriends() {
		if (!FB.logined) return;
		if (!FB.publish) { FB.LoginPublish(InviteFriends); return; }
	}
    
    // Post to wall
    public static void Screenshot() {
        if (!FB.logined) return;
        if (!FB.publish) { FB.LoginPublish(Screenshot); return; }
        instance.StartCoroutine(ScreenshotComplete());
	}

    public static IEnumerator ScreenshotComplete() {

        // generate unique filename
        string screenshotDate = System.DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss");
        string screenshotFilename = "screenshot_" + screenshotDate + ".png";

        // disable pause/resume
        bool loading = FB.loading;
        FB.loading = true;

        // disable GUI
        bool guiDisplay = Gui.display;
        Gui.display = false;

        // make screenshot
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot(screenshotFilename);

        // enable GUI
        Gui.display = guiDisplay;

        string pathToImage = Application.persistentDataPath + "/" + screenshotFilename;

        // FB.loading stays forced on for one more frame after the capture call.
        yield return new WaitForEndOfFrame();

        // enable pause/resume
        FB.loading = loading;

    }
    
}
