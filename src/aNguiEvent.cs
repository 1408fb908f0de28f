/*
 * Carries one forwarded NGUI event: the object it came from, its type and an argument value, which
 * may be null.
 */
using UnityEngine;

public class aNguiEvent
{
    public GameObject fromGameObj;
    public NguiEventType eventType;
    public object value;

    public aNguiEvent(GameObject fromGameObj, NguiEventType eventType, object value)
    {
        this.fromGameObj = fromGameObj;
        this.eventType = eventType;
        this.value = value;
    }
}
