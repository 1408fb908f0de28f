/*
 * Reveals up to five pack cards one at a time. SettingPerformanceData stores the cards and
 * callbacks and hides every slot. ShowPerformanceAction1 shows the panel and runs the reveal
 * coroutine on Main.Instance, which labels each card with its id, marks the ones missing from the
 * owned-id list as new, and then calls the end callback.
 */
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

/// <summary>
/// Reveals the cards a pack gave one by one, marking the ones the player did not have before.
/// </summary>
public class WndShopPerformance : WndBase
{
	public const int CARD_SLOTS = 5;
	public const float REVEAL_TIME = 0.3f;

	public delegate void CB_clickIcon(int key);
	public delegate void CB_performEnd();

	List<PC> _cards;
	List<int> _haveIds;
	CB_clickIcon _onIcon;
	CB_performEnd _onEnd;

	public WndShopPerformance(ProcBase proc) : base(proc)
	{
		_prefabName = "Panel_ShopPerformance";
	}

	public void SettingPerformanceData(List<PC> cards, List<int> haveIds, CB_clickIcon onIcon, CB_performEnd onEnd, object titleData, object extraData)
	{
		_cards = cards;
		_haveIds = haveIds;
		_onIcon = onIcon;
		_onEnd = onEnd;
		for (int i = 0; i < CARD_SLOTS; ++i)
			_panelGameObj.transform.Find("Card" + i).gameObject.SetActive(false);
	}

	public void ShowPerformanceAction1()
	{
		Show();
		Main.Instance.StartCoroutine(Reveal());
	}

	IEnumerator Reveal()
	{
		// Cards after the fifth are never shown, but _onEnd still runs; with no cards it runs at
		// once, without any wait.
		for (int i = 0; i < _cards.Count && i < CARD_SLOTS; ++i)
		{
			yield return new WaitForSeconds(REVEAL_TIME);
			Transform card = _panelGameObj.transform.Find("Card" + i);
			card.Find("Label").GetComponent<UILabel>().text = _cards[i].CardID.ToString();
			card.Find("New").gameObject.SetActive(!_haveIds.Contains((int)_cards[i].CardID));
			card.gameObject.SetActive(true);
		}
		_onEnd();
	}

	public void leavePerformance(WndBackpack.CB_slideEnd cb)
	{
		Hide();
		cb();
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		if (e.eventType == NguiEventType.onClick && e.fromGameObj.name.StartsWith("Card"))
			_onIcon(int.Parse(e.fromGameObj.name.Substring(4)));
		return true;
	}
}
