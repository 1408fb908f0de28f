/*
 * Bridges forwarded NGUI events to a WndBase window: once BindBridgeWnd has stored a window, each
 * aNguiEvent sent by name to OnUjAddonForwardMessage is passed to its OnNguiWndEvent, and before
 * binding, or after binding null, events are dropped.
 */
using UnityEngine;
using EldaTor;
////////////////////////////////////////////////////////////////////////////////////////
/// UjAddon_UIPanel
/// 该类用于桥接WndBase类，使其可以相应NGUI事件。本类需要配合UjAddon_ForwardEvents类一起工作，置于主要NGUI组件中；
////////////////////////////////////////////////////////////////////////////////////////
[AddComponentMenu("NGUI/UjAddon/UjAddon_UIPanel")]
[ExecuteInEditMode]
public class UjAddon_UIPanel:MonoBehaviour
{
	//要桥接的 Wind Class
	private WndBase _bridgeWnd	= null;
	//UIPanel的对齐方式
	public UIAnchor.Side AnchorSide = UIAnchor.Side.Center;
	
	public void BindBridgeWnd(WndBase bridgeWnd) {
		_bridgeWnd = bridgeWnd;
    }
	
	private void OnUjAddonForwardMessage(aNguiEvent e)
	{
		if(_bridgeWnd!=null)
		{
			_bridgeWnd.OnNguiWndEvent(e);
		}	
	}
}
