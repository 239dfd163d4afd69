/*
 * Delegate types for callbacks that take a JSONObject, a Unity Object, nothing, a bool or a
 * GuiDialogSelection.
 */
using UnityEngine;

public delegate void CallbackJSON(JSONObject result);
public delegate void Callback(Object result);

public delegate void CallbackVoid();
public delegate void CallbackBool(bool result);
public delegate void CallbackSelection(GuiDialogSelection selection);
