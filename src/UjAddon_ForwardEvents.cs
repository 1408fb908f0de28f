////////////////////////////////////////////////////////////////////////////////////////
/// UjAddon_ForwardEviews
/// 该类用于将NGUI事件传递到aNguiEvent类型的事件中，方便参事件处理类进行参数统一处理。
/// 本类需要置于主要NGUI组件中同时添加UjAddon_UIPanel类，否则将不能正常工作。
////////////////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Attach this script to any gameobject that has a collider and you will be able to capture
/// and forward all of the events provided by the UICamera.
/// </summary>

[AddComponentMenu("NGUI/UjAddon/UjAddon_ForwardEvents")]
public class UjAddon_ForwardEvents : MonoBehaviour
{
    //节流处理
    private Dictionary<int, Dictionary<NguiEventType, float>> _eventKeeper
        = new Dictionary<int, Dictionary<NguiEventType, float>>();
    /// <summary>
    /// Minimum gap, in seconds of real time, between two forwarded clicks from the same source
    /// object.
    /// </summary>
    public const float NGuiEventTimeSpanLimit = 0.2f;
    //所在运动的Panel（UjAddon_UIPanel）
    public GameObject panelGameobj;
    [HideInInspector] public NguiInteractionType type = NguiInteractionType.Unknow;

    //标记
    public GameObject fromGameObj;
	/// <summary>
	/// Each flag turns forwarding of its event on, and events whose flag is false are ignored
	/// without running Init, except OnDrag, which always runs Init first.
	/// </summary>
	public bool  onHover		= false;
	public bool  onPress 		= false;
	public bool  onClick 		= false;
	public bool  onDoubleClick 	= false;
    public bool  onSelect		= false;
	public bool  onDrag			= false;
	public bool  onDrop			= false;	
	public bool  onInput		= false;
	public bool  onSubmit		= false;
	public bool  onTooltip 		= false;
	public bool	 onSelectionChange = false;
    bool _initDone;
    /// <summary>
    /// Set only when Init has to search the parents for the panel.
    /// </summary>
    UjAddon_UIPanel _panel;

    /// <summary>
    /// Wraps the event, its source and its value in an aNguiEvent and sends it to
    /// OnUjAddonForwardMessage on panelGameobj, with no receiver required; without a panel it only
    /// logs a warning.
    /// </summary>
    private void send_event(NguiEventType eventType, object value)
    {
        if (panelGameobj==null)
        {
            Debug.LogWarning(string.Format("{0} {1}",this.gameObject,eventType));
            return; 
        }
        //节流
        if (eventType == NguiEventType.onClick)
        {
            // Only clicks are throttled, keyed by the source object's instance id: the time of the
            // last click that got through is kept, and a click less than the limit after it
            // returns without updating that time, so clicks at 0.0, 0.15 and 0.25 s forward the
            // first and third.
            int uid = fromGameObj.GetInstanceID();
            if (_eventKeeper.ContainsKey(uid) == true)
            {
                if (_eventKeeper[uid].ContainsKey(eventType) == true)
                {
                    if (Time.realtimeSinceStartup - _eventKeeper[uid][eventType] < NGuiEventTimeSpanLimit)
                    {
                        return;
                    }
                    _eventKeeper[uid][eventType] = Time.realtimeSinceStartup;
                }
                else
                {
                    _eventKeeper[uid].Add(eventType,Time.realtimeSinceStartup);
                }
            }
            else
            {
                _eventKeeper.Add(uid,new Dictionary<NguiEventType, float>
                                        {
                                            {eventType,Time.realtimeSinceStartup}
                                        });
            }
        }
        UjAddon_NGUITools.UjNotifyGuiEvent(
            obj: panelGameobj,
            methodName: "OnUjAddonForwardMessage",
            value: new aNguiEvent(fromGameObj,eventType, value),
            options: SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Runs on the first event that reaches it and sets _initDone before searching, so it never
    /// retries: without an assigned panel it takes the nearest UjAddon_UIPanel from
    /// NGUITools.FindInParents, and if none is found panelGameobj stays null and every later send
    /// only warns; without fromGameObj this object is reported as the source.
    /// </summary>
    private void Init()
    {
        _initDone = true;
        if (panelGameobj == null)
        {
            _panel = NGUITools.FindInParents<UjAddon_UIPanel>(gameObject);
            if (_panel != null)
            {
                panelGameobj = _panel.gameObject;
            }
        }
        if (fromGameObj == null)
        {
            fromGameObj = gameObject;
        }
    }

    /// <summary>
    /// Each handler forwards its argument as the event value; click, double click and submit have
    /// no argument and send null.
    /// </summary>
    void OnHover (bool isOver)
	{
        if (onHover)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onHover, isOver);
        }
	}

	void OnPress (bool pressed)
	{
        if (onPress)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onPress, pressed);
        }
	}

	void OnClick ()
	{
        if (onClick)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onClick, null);
        }
	}

	void OnDoubleClick ()
	{
        if (onDoubleClick)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onDoubleClick, null);
        }
	}

    void OnSelect(bool selected)
	{
        if (onSelect)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onSelect, selected);
        }
	}

	/// <summary>
	/// Unlike the other handlers, Init runs here even when drag forwarding is off.
	/// </summary>
	void OnDrag (Vector2 delta)
	{
		if (!_initDone) Init();
        if (onDrag)
        {
            send_event(NguiEventType.onDrag, delta);
        }
	}

    void OnDrop(GameObject go)
    {
        if (onDrop)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onDrop, go);
        }
    }

    void OnInput(string text)
	{
        if (onInput)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onInput, text);
        }
	}

    void OnSubmit()
	{
        if (onSubmit)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onSubmit, null);
        }
	}

    void OnTooltip(bool val)
	{
        if (onTooltip)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onTooltip, val);
        }
	}

    void OnSelectionChange(string val)
	{
        if (onSelectionChange)
        {
            if (!_initDone) Init();
            send_event(NguiEventType.onSelectionChange, val);
        }
	}
}
