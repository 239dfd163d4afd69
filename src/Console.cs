/*
 * Messages from the game and the console window are appended to one shared log string, each with a
 * timestamp. Exec splits a typed command and broadcasts it as a Unity message, so any component
 * with a matching method runs it.
 */
using System;
using UnityEngine;

public class Console : MonoBehaviour
{
	public static Console instance;

	private static string log = string.Empty;
	
	public void Awake () {
		instance = this;
	}

	public static void Log(string msg, Boolean hidetime=false) {
		if(!hidetime) {
			string time = Time.time.ToString();
			if(time.Length > 6) {
				// The timestamp is cut to six characters, so "123.456789" becomes "123.45".
				time = time.Substring(0, 6);
			}
			msg = time+" "+msg;
		}
		if(log != string.Empty) {
			log += "\n";
		}
		log += msg;
	}

	public static string GetLog() {
		return log;
	}

	public static void Error(string msg, Boolean fatal=false) {
		msg = "Error: "+msg;
		Log(msg);
		Debug.Log(msg);
	}

	public static void Exec(string msg) {
		Log("> "+msg);
		string[] execs = msg.Split(new char[] {' '});
		// For example, "spawn a,b" calls methods named Consolespawn with ["a","b"]; words after
		// the second are ignored.
		string execMethod = "Console"+execs[0];
		string[] execArgs = null;
		if(execs.Length > 1) {
			execArgs = execs[1].Split(new char[] {','});
		}
		BroadcastToAll(execMethod, execArgs);
	}

	public static void BroadcastToAll(string functionName, object ArgsList) {
		// ищем в чайлдах тех, кто имеет вышеуказанный метод
		GameObject[] goes = (GameObject[])
			GameObject.FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject go in goes) {
			// Only root objects are used because BroadcastMessage already reaches their children,
			// so each object gets the message once.
			if(go && go.transform.parent == null) {
				go.gameObject.BroadcastMessage(functionName, ArgsList, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
