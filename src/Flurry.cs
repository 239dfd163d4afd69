/*
 * Starts a Flurry Analytics session with the Android key when the component awakes; the static
 * Save ends it and needs no instance.
 */
using System;
using UnityEngine;

using Prime31;

public class Flurry : MonoBehaviour
{
    public string androidApplicationKey = string.Empty;
    public string iphoneApplicationKey = string.Empty;

    void Awake() {
        Console.Log("Flurry - start session");
        FlurryAnalytics.startSession( androidApplicationKey, false );
    }

    public static void Save() {
        Console.Log("Flurry - end session");
        FlurryAnalytics.onEndSession();
    }
}
