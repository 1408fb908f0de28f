/*
 * Thin wrappers over GameObject.SendMessage that call a named method on the components of obj,
 * with an optional value; the overloads without options require a receiver, so Unity logs an error
 * when none has the method, while the others take the caller's options.
 */
using UnityEngine;

public static class UjAddon_NGUITools
{
    public static void UjNotifyGuiEvent(GameObject obj, string methodName, object value, SendMessageOptions options)
    {
        obj.SendMessage(methodName, value, options);
    }

    public static void UjNotifyGuiEvent(GameObject obj, string methodName, SendMessageOptions options)
    {
        obj.SendMessage(methodName, null, options);
    }

    public static void UjNotifyGuiEvent(GameObject obj, string methodName, object value)
    {
        obj.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
    }

    public static void UjNotifyGuiEvent(GameObject obj, string methodName)
    {
        obj.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    }
}
