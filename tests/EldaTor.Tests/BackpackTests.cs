/*
 * Drives the game's backpack screens and the card-info bottom bar as a player would, on the stub
 * player loop, with Host.Server recording every request the game sends. The constructor starts the
 * game through Host, snapshots the shared PlayerData (gold, bean, level, card collection, items,
 * equipment) and the server's pack card list, then empties the backpack and equipment. Dispose
 * returns to the main page, puts that data back and removes the cards the tests made. Helpers find
 * UI objects by hierarchy path, send them OnClick, and wait with Host.Run or PlayerLoop.RunUntil
 * for a process switch, unlocked input or a panel at rest. Assertions read label text, player data
 * and the request log, which Sent filters by command number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using EldaTor;
using UnityEngine;
using Xunit;
using DS = EldaTor.DefConst.DefString;
using WT = ProcBackpack.WindowType;
using WndType = EldaTor.DefConst.CardInfoOpenWndType;

public class BackpackTests : IDisposable
{
	/// <summary>
	/// Ends at the anchor's name prefix, so appending Center, Top or Bottom and a panel path
	/// completes it, e.g. Ui + "Bottom/..." for the card-info bar.
	/// </summary>
	const string Ui = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-";
	const string Bag = Ui + "Center/Panel_Backpack(Clone)/";
	/// <summary>
	/// List rows are named Entry0, Entry1 and so on, so Entry + i + "/Label" reaches row i's label.
	/// </summary>
	const string Entry = Bag + "ScrollView/Grid/Entry";
	const string Box = Ui + "Center/Panel_MsgBox(Clone)/";
	const string Popup = Ui + "Center/Panel_BackpackPopup(Clone)/";
	const string Perf = Ui + "Center/Panel_ShopPerformance(Clone)/";
	const string Bar = Ui + "Bottom/CardInfo_Bottom(Clone)/BottomUpgrade";
	/// <summary>
	/// When each object was last clicked; the map is static, so the spacing holds for every later
	/// click on that object in the run.
	/// </summary>
	static readonly Dictionary<GameObject, DateTime> Clicked = new Dictionary<GameObject, DateTime>();

	static ProcMgr Mgr { get { return MainBaseBehaviour.procMgr; } }
	/// <summary>
	/// Trims a trailing slash so the panel constants ending in / can name the panel itself, e.g.
	/// Find(Perf) looks up the Panel_ShopPerformance(Clone) object.
	/// </summary>
	static GameObject Find(string path) { return GameObject.Find(path.TrimEnd('/')); }

	// A player's click; a second click on one object waits out the 0.2 s in which the game drops it.
	static void Click(string path)
	{
		GameObject go = Find(path);
		Assert.True(go != null, path);
		DateTime last;
		// Sleeps until 250 ms after the object's last click, 50 ms past the game's 0.2 s window;
		// e.g. a click 100 ms ago gives a 150 ms sleep, one 300 ms ago a negative span and no
		// sleep.
		TimeSpan wait = (Clicked.TryGetValue(go, out last) ? last : DateTime.UtcNow).AddMilliseconds(250) - DateTime.UtcNow;
		if (wait > TimeSpan.Zero)
			Thread.Sleep(wait);
		// DontRequireReceiver lets a click reach an object with no OnClick handler without an
		// error; the message bypasses colliders and input locks, so only the game's own handlers
		// decide whether the click counts.
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Clicked[go] = DateTime.UtcNow;
	}

	/// <summary>
	/// Gives null for a missing object, so absent rows or buttons compare as null in the
	/// assertions, as Btn3 does when the box has two buttons.
	/// </summary>
	static string Text(string path) { return Find(path) == null ? null : Find(path).GetComponent<UILabel>().text; }
	static string[] Shown() { return new[] { Text(Box + "Label_Title"), Text(Box + "Label_Text") }; }
	/// <summary>
	/// Reads rows Entry0 to Entry5 and drops missing ones, so a two-row list gives a two-element
	/// array and a seventh row is never seen.
	/// </summary>
	static string[] Entries() { return Enumerable.Range(0, 6).Select(i => Text(Entry + i + "/Label")).Where(t => t != null).ToArray(); }
	/// <summary>
	/// Label of an equipment row: table name, then " Lv" and the level, e.g. Name(1, 2) for
	/// equipment 1 at level 2.
	/// </summary>
	static string Name(uint equipmentId, int level) { return DesignTableMgr.Instance.GetEquipmentData(equipmentId).name + " Lv" + level; }

	// The params of the requests of one command, in the order sent.
	static List<string> Sent(eNetCmd cmd)
	{
		// A request belongs to the command when it contains k=, the command's number and &; its
		// params are everything after &p=, URL-unescaped, e.g. a request ending k=7&p=%7B%7D gives
		// {} for command 7.
		lock (Host.Server)
			return Host.Server.requests.Where(r => r.Contains("k=" + (int)cmd + "&")).Select(r => Uri.UnescapeDataString(r.Substring(r.IndexOf("&p=") + 3))).ToList();
	}

	// Lets pending panels load and slides end, then leaves for the main page.
	static void ToMainPage()
	{
		// Each wait here allows up to 3000 frames of 0.02 s, 60 s of game time.
		PlayerLoop.RunUntil(() => UIMgr.Instance.DLFinish && !Mgr.IsLockInput(), 0.02f, 3000);
		if (Mgr.curProcID != eProcID.MainPage)
			Mgr.switchToProc(eProcID.MainPage);
		// The switch completes over later frames, so curProcID is polled rather than read once.
		PlayerLoop.RunUntil(() => Mgr.curProcID == eProcID.MainPage, 0.02f, 3000);
	}

	// Until the backpack shows, at rest and open to input.
	static void Rest()
	{
		// A panel at local origin counts as one whose slide has ended; the process check alone
		// would pass while the panel is still moving in.
		Host.Run(() => Mgr.curProcID == eProcID.Backpack && !Mgr.IsLockInput() && Find(Bag) != null && Find(Bag).transform.localPosition == Vector3.zero);
	}

	// From the main page, or pushed over the current screen.
	static void Open(bool push, params object[] param)
	{
		// Pushing keeps the current process to come back to, which the card-info tests rely on
		// when Back returns to CardInfo; the params give the window type first, then that window's
		// values such as a worn piece's UID and a slot position.
		if (push)
			Mgr.pushAndSwitchToProc(eProcID.Backpack, new ArrayList(param));
		else
		{
			// Going through the main page makes it the screen Back leads out to, as the first test
			// checks.
			ToMainPage();
			Mgr.switchToProc(eProcID.Backpack, new ArrayList(param));
		}
		Rest();
	}

	/// <summary>
	/// The one shared PlayerData; every test changes it, so the fields below hold what Dispose
	/// restores.
	/// </summary>
	readonly PlayerData p = PlayerData.instance;
	/// <summary>
	/// Gold, bean and level, at the indexes Dispose reads them back from.
	/// </summary>
	readonly int[] saved;
	readonly List<int> collection, pack;
	readonly List<Item> items;
	readonly List<Equipment> equipment;

	// Each test starts with an empty backpack and no equipment; Dispose puts the shared state back.
	public BackpackTests()
	{
		Host.StartGame();
		saved = new[] { p.gold, p.bean, p.level };
		// Copied, since the first test clears and refills the live collection list.
		collection = new List<int>(p.CardCollectionList);
		items = p.backpackMgr.getBackpackList();
		equipment = p.equipmentMgr.GetEquipmentList();
		// Only the reference is kept: tests replace the server's list with a new one rather than
		// editing it, so putting the reference back restores the original.
		pack = Host.Server.packCardIds;
		p.backpackMgr.ClearAllItem();
		p.equipmentMgr.ClearAllEquipment();
	}

	public void Dispose()
	{
		ToMainPage();
		p.gold = saved[0]; p.bean = saved[1]; p.level = saved[2];
		p.CardCollectionList.Clear(); p.CardCollectionList.AddRange(collection);
		p.backpackMgr.ClearAllItem(); items.ForEach(p.backpackMgr.AddItem);
		p.equipmentMgr.ClearAllEquipment(); equipment.ForEach(p.equipmentMgr.AddEquipment);
		Host.Server.packCardIds = pack;
		// Removes the cards Card creates, UIDs 9001 to 9003; cards made in other ways are left to
		// the test that made them.
		for (uint uid = 9001; uid <= 9003; ++uid)
			p.pcMgr.RemovePC(uid);
	}

	static PC Card(uint uid, int rare)
	{
		// Always card 1 at level 1; the rarity matters when equipping, where the rarity-2 card is
		// refused the equipment-4 piece.
		PC pc = new PC { UID = uid, CardID = 1, nowRare = rare, level = 1 };
		PlayerData.instance.pcMgr.AddPC(pc);
		return pc;
	}

	// Equipment as its table row makes it, worn by the card if one is given.
	static Equipment Gear(uint uid, uint id, uint level, PC wearer = null)
	{
		EquipmentRow row = DesignTableMgr.Instance.GetEquipmentData(id);
		// Position and rarity come from the table row, so callers give only id and level; the
		// piece is put on before AddEquipment, so it enters the manager already worn, e.g.
		// Gear(502, 1, 1, bearer) becomes card 9001's weapon.
		Equipment e = new Equipment { UID = uid, equipmentID = id, position = (uint)row.position, rarity = row.rarity, level = level };
		if (wearer != null)
			e.setWearing(e.position, wearer);
		PlayerData.instance.equipmentMgr.AddEquipment(e);
		return e;
	}

	[Fact]
	public void ItemListUsesACardPackThroughTheRevealAndBackLeadsOutToTheMainPage()
	{
		// Two of pack item 4001 and one of item 3004; the pack's count falls to 1 once it is used.
		p.backpackMgr.AddItem(ItemManager.CreateItem(4001, 2, 0, 0, null));
		p.backpackMgr.AddItem(ItemManager.CreateItem(3004, 1, 0, 0, null));
		// Only card 1 is collected beforehand, so of the pack's cards 1 and 8 only card 8 is new.
		p.CardCollectionList.Clear();
		p.CardCollectionList.Add(1);
		Host.Server.packCardIds = new List<int> { 1, 8 };
		ItemRow pack = DesignTableMgr.Instance.GetItemData(4001);
		string gem = DesignTableMgr.Instance.GetItemData(3004).name;

		Open(false, (int)WT.CHOOSELIST);
		// The category list shows four rows labelled 1 to 4; row 0 opens the item list.
		Assert.Equal(new[] { "1", "2", "3", "4" }, Entries());
		Click(Entry + 0);
		Rest();
		Assert.Equal(new[] { gem + " x1", pack.name + " x2" }, Entries());
		Click(Entry + 1);
		// The title is the pack's name; the body is the sale-price label, the cannot-sell text, a
		// newline and the description.
		Assert.Equal(new[] { pack.name, DS.SalePrice + DS.CantSell + "\n" + pack.description }, Shown());
		Assert.Equal(new[] { DS.Use, DS.Close, null }, new[] { Text(Box + "Btn1/Label"), Text(Box + "Btn2/Label"), Text(Box + "Btn3/Label") });

		// The pack's cards are revealed one by one, those not collected before marked new.
		Click(Box + "Btn1");
		// Waits for the second card's slot; Card2 stays absent because the server's pack gives two
		// cards.
		Host.Run(() => Find(Perf + "Card1") != null);
		Assert.Equal(new[] { "1", "8", null }, new[] { Text(Perf + "Card0/Label"), Text(Perf + "Card1/Label"), Text(Perf + "Card2/Label") });
		Assert.Equal((false, true), (Find(Perf + "Card0/New") != null, Find(Perf + "Card1/New") != null));
		// A revealed card's screen shows a card the player now holds, and its title bar leads back to the reveal.
		Click(Perf + "Card1");
		Host.Run(() => Mgr.curProcID == eProcID.CardList_ViewCardInfo && !Mgr.IsLockInput());
		PC card = ((ProcCardInfo)Mgr.curProc).showData;
		// Card 8 is held under the UID the card screen shows, and the collection has become 1,8.
		Assert.Equal((8u, "1,8"), (p.pcMgr.GetPC(card.UID).CardID, string.Join(",", p.CardCollectionList)));
		// The pack's two cards are removed here, card 1's having the UID just below card 8's,
		// since Dispose clears only UIDs 9001 to 9003.
		p.pcMgr.RemovePC(card.UID - 1);
		p.pcMgr.RemovePC(card.UID);
		// The first Back returns to the reveal, with Card1 still there; the second leaves it for
		// the item list, where the pack count has dropped from 2 to 1.
		Click(Ui + "Top/Panel_MainTitle(Clone)/Btn_Left");
		Rest();
		Assert.NotNull(Find(Perf + "Card1"));
		Click(Ui + "Top/Panel_MainTitle(Clone)/Btn_Left");
		Rest();
		Assert.Null(Find(Perf));
		Assert.Equal(new[] { gem + " x1", pack.name + " x1" }, Entries());

		Click(Bag + "Btn_Back");
		Rest();
		Assert.Equal(new[] { "1", "2", "3", "4" }, Entries());
		Click(Bag + "Btn_Back");
		Host.Run(() => Mgr.curProcID == eProcID.MainPage);
	}

	[Fact]
	public void SellingPaysAndRemovesWornGearComesOffFirstAndUpgradingChecksInOrderThenPays()
	{
		// Card 9001 wears 502 and card 9002 wears 503; 501 and 504 are loose; gold and bean start
		// at 1000 and 5.
		PC bearer = Card(9001, 1);
		PC upgraded = Card(9002, 1);
		Gear(501, 3, 2);
		Gear(502, 1, 1, bearer);
		Gear(503, 1, 2, upgraded);
		Gear(504, 3, 1);
		p.gold = 1000; p.bean = 5;

		Open(false, (int)WT.CHOOSELIST);
		Click(Entry + 3);
		Rest();
		// With this order Entry2 is piece 501 and, once it is sold, Entry1 is the worn piece 502.
		Assert.Equal(new[] { Name(1, 2), Name(1, 1), Name(3, 2), Name(3, 1) }, Entries());
		Click(Entry + 2);
		Assert.Equal(DS.EquipmentSellConfirm + "\n" + string.Format(DS.CanGetGoldOfAmount, 240) + "\n" + string.Format(DS.CanGetBeanOfAmount, 2) + "\n" + DS.SellEquipmentOverRare, Shown()[1]);
		Click(Box + "Btn1");
		Host.Run(() => p.equipmentMgr.GetEquipment(501) == null);
		Assert.Equal(DS.SellSuccess + "\n" + string.Format(DS.GetGoldOfAmount, 240) + "\n" + string.Format(DS.GetBeanOfAmount, 2), Shown()[1]);
		// 1000 + 240 = 1240 gold and 5 + 2 = 7 bean.
		Assert.Equal((1240, 7), (p.gold, p.bean));
		Assert.Equal(new[] { Name(1, 2), Name(1, 1), Name(3, 1) }, Entries());
		Click(Box + "Btn1");

		Click(Entry + 1);
		// Piece 502 offers only 50 gold, with no bean line and no SellEquipmentOverRare line.
		Assert.Equal(DS.EquipmentSellConfirm + "\n" + string.Format(DS.CanGetGoldOfAmount, 50), Shown()[1]);
		Click(Box + "Btn1");
		Host.Run(() => p.equipmentMgr.GetEquipment(502) == null);
		// The worn piece is first taken off, then sold; the two FindLastIndex calls check that
		// order in the log.
		Assert.Equal("{\"502\":0}", Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Last());
		Assert.Equal("{\"0\":502,\"1\":50,\"2\":0}", Sent(eNetCmd.NC_SELL_EQUIPMENT).Last());
		Assert.True(Host.Server.requests.FindLastIndex(r => r.Contains("k=132&")) < Host.Server.requests.FindLastIndex(r => r.Contains("k=134&")));
		Assert.Equal((0, (Equipment)null), (bearer.weapon, bearer.weaponEquipment));
		// 1240 + 50 = 1290 gold, bean unchanged at 7.
		Assert.Equal((DS.SellSuccess + "\n" + string.Format(DS.GetGoldOfAmount, 50), 1290, 7), (Shown()[1], p.gold, p.bean));
		Click(Box + "Btn1");

		// Each upgrade case also fails every later check, so the message it gets shows the order.
		Click(Bag + "Btn_Back");
		Rest();
		// After both sales the list holds 503, worn by card 9002, and 504, so Entry0 is the sword
		// being upgraded.
		Click(Entry + 2);
		Rest();
		Assert.Equal(new[] { Name(1, 2), Name(3, 1) }, Entries());
		Equipment sword = p.equipmentMgr.GetEquipment(503);
		// The last case leaves 50 of 250 gold and 0 of 20 bean, so a level-2 upgrade costs 200
		// gold and 20 bean, which is why 199 and 19 fail; case (2, 2, ...) also lacks items, bean
		// and gold yet shows the player-level message, placing that check ahead of the item check.
		foreach (var c in new (int player, uint level, uint gems, int bean, int gold, string text)[] { (10, 10, 0, 0, 0, DS.EquipmentLevelisMax),
			(2, 2, 0, 0, 0, DS.EquipmentLevelReachPlayerLevel), (5, 2, 1, 0, 0, DS.NotEnoughItem3004), (5, 2, 2, 19, 0, DS.NoEnoughBean),
			(5, 2, 2, 20, 199, DS.GoldNotEnough), (5, 2, 2, 20, 250, DS.CheckEquipmentUpgrade) })
		{
			p.level = c.player;
			sword.level = c.level;
			if (c.gems > 0)
				p.backpackMgr.AddItem(ItemManager.CreateItem(3004, c.gems, 0, 0, null));
			p.bean = c.bean; p.gold = c.gold;
			Click(Entry + 0);
			Click(Popup + "Btn1");
			Assert.Equal(c.text, Shown()[1]);
			// Failing cases are dismissed; the last case's confirmation stays open for the click
			// below.
			if (c.text != DS.CheckEquipmentUpgrade)
				Click(Box + "Btn1");
		}
		Assert.Empty(Sent(eNetCmd.NC_EQUIPMENT_UPGRADE));
		Click(Box + "Btn1");
		Host.Run(() => p.equipmentMgr.GetEquipment(503).level == 3);
		// The request names piece 503 and its level before the upgrade, 2.
		Assert.Equal("{\"0\":503,\"1\":2}", Sent(eNetCmd.NC_EQUIPMENT_UPGRADE).Single());
		Assert.Equal((string.Format(DS.EquipmentLevelChangeInfo, 2, 3), (Item)null, 0, 50), (Shown()[1], p.backpackMgr.GetItem(3004), p.bean, p.gold));
		// The card's worn piece is the very object the manager now holds at level 3.
		Assert.Same(p.equipmentMgr.GetEquipment(503), upgraded.weaponEquipment);
		Click(Box + "Btn1");

		Assert.Equal(new[] { Name(1, 3), Name(3, 1) }, Entries());

		// An accessory needs no special item.
		p.bean = 20; p.gold = 200;
		Click(Entry + 1);
		Click(Popup + "Btn1");
		Assert.Equal(DS.CheckEquipmentUpgrade, Shown()[1]);
		Click(Box + "Btn1");
		Host.Run(() => p.equipmentMgr.GetEquipment(504).level == 2);
		Assert.Equal((0, 0), (p.bean, p.gold));
	}

	[Fact]
	public void EquippingFromCardInfoChecksRarityAndBackGoesWhereTheListCameFrom()
	{
		PC pc = Card(9003, 2);
		Equipment sword = Gear(505, 4, 1);
		Equipment armor = Gear(506, 2, 1);

		Open(false, (int)WT.CHOOSELIST);
		Click(Entry + 1);
		Rest();
		Assert.Equal(new[] { Name(4, 1), Name(2, 1) }, Entries());
		Click(Bag + "Btn_Back");
		Rest();
		Assert.Equal(new[] { "1", "2", "3", "4" }, Entries());

		// The card screen shows its own copy of the card, so only Back can hand it the equipped one.
		ToMainPage();
		// A new PC object with UID 9003, not the one pcMgr holds.
		Mgr.pushAndSwitchToProc(eProcID.CardInfo, new ArrayList { DefConst.CardInfoParamType.ViewCard, new PC { UID = 9003, CardID = 1, nowRare = 2 } });
		Host.Run(() => Mgr.curProcID == eProcID.CardInfo && ((ProcCardInfo)Mgr.curProc).showData?.UID == 9003);
		// A piece chosen there goes back to the card screen, which puts it on the card or, when worn, takes it off.
		foreach (var c in new (int wearing, string button, string sent)[] { (0, DS.Attach, "{\"506\":9003}"), (506, DS.Detach, "{\"506\":0}") })
		{
			int count = Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Count;
			// Each run pushes the armour chooser with the UID of the piece worn, 0 for none, so
			// the box offers Attach first and Detach once 506 is worn.
			Open(true, (int)WT.CHOOSE_EQUIPMENT, c.wearing, (int)DefConst.EquipmentPositionType.ARMOR);
			Click(Entry + 0);
			Assert.Equal(c.button, Text(Box + "Btn1/Label"));
			Click(Box + "Btn1");
			// Done once the card screen is back, one more equip request has gone out and the
			// loading circle is gone.
			Host.Run(() => Mgr.curProcID == eProcID.CardInfo && Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Count == count + 1 && Find(Ui + "Center/Panel_LoadingCircle(Clone)") == null);
			Assert.Equal(c.sent, Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Last());
		}
		// The armour position filters the list, so only 506 shows and the equipment-4 piece does
		// not.
		Open(true, (int)WT.CHOOSE_EQUIPMENT, 0, (int)DefConst.EquipmentPositionType.ARMOR);
		Assert.Equal(new[] { Name(2, 1) }, Entries());
		Click(Bag + "Btn_Back");
		Host.Run(() => Mgr.curProcID == eProcID.CardInfo);

		// Row 0 of the card's own list is piece 505, which the rarity-2 card can't wear, so the
		// box shows an empty title and the rarity message and nothing is put on.
		Open(true, (int)WT.EQUIPMENTLIST, 9003u);
		Click(Entry + 0);
		Assert.Equal(new[] { string.Empty, DS.CardRarityNotEnough }, Shown());
		Click(Box + "Btn1");
		Assert.Equal((0u, 0), (sword.wearingCardUid, pc.weapon));
		int sent = Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Count;
		// Row 1, armour 506, goes on at a click with no box, sending one equip request.
		Click(Entry + 1);
		Host.Run(() => Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Count == sent + 1 && Find(Ui + "Center/Panel_LoadingCircle(Clone)") == null);
		Assert.Equal("{\"506\":9003}", Sent(eNetCmd.NC_EQUIP_WITH_EQUIPMENT).Last());
		Assert.Equal((9003u, 506, armor), (armor.wearingCardUid, pc.armor, pc.armorEquipment));

		Click(Bag + "Btn_Back");
		Host.Run(() => Mgr.curProcID == eProcID.CardInfo);
		// Back hands the card screen pcMgr's own card object in place of the copy it was opened
		// with.
		Assert.Same(pc, ((ProcCardInfo)Mgr.curProc).showData);

		// Another armour put on from the card screen releases the one the card wore.
		Equipment spare = Gear(507, 2, 2);
		// Row 1 is now armour 507; putting it on frees 506 and sets the card's armour to 507.
		Open(true, (int)WT.EQUIPMENTLIST, 9003u);
		Click(Entry + 1);
		Host.Run(() => spare.wearingCardUid == 9003 && Find(Ui + "Center/Panel_LoadingCircle(Clone)") == null);
		Assert.Equal((0u, 507), (armor.wearingCardUid, pc.armor));
		Click(Bag + "Btn_Back");
		Host.Run(() => Mgr.curProcID == eProcID.CardInfo);
	}

	[Fact]
	public void CardInfoBarShowsCostMaterialsAndModeButtonsAndPassesClicksUnlessInputIsLocked()
	{
		ToMainPage();
		// Pushed from the main page with the shop param, card 9005, an empty card list, the
		// enabled open type and the upgrade window.
		Mgr.pushAndSwitchToProc(eProcID.CardInfo, new ArrayList { DefConst.CardInfoParamType.SHOP, new PC { UID = 9005, CardID = 1 }, new List<PC>(), DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, WndType.CARDUPGRADE });
		ProcCardInfo proc = (ProcCardInfo)Mgr.curProc;
		// The bar is a private field of the card screen, so it is read by reflection.
		CardInfoBottomButtonWnd bar = (CardInfoBottomButtonWnd)typeof(ProcCardInfo).GetField("_bottomWnd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proc);
		Host.Run(() => bar.createstate == (int)createstat.LOADEND && Find(Bar) != null);
		GameObject up = Find(Bar);
		Func<string, GameObject> at = path => up.transform.Find(path).gameObject;
		UILabel coins = at("DataInfo/Text_CoinNum").GetComponent<UILabel>();
		UILabel materia = at("DataInfo/Text_MateriaNum").GetComponent<UILabel>();
		UISprite attribute = at("DataInfo/Sprite_Attribute").GetComponent<UISprite>();
		Host.Run(() => at("DataInfo/Sprite_Coin").GetComponent<UISprite>().spriteName == "iat101");

		// Label colour when the amount is covered: RGB 251, 255, 214 out of 255.
		Color normal = new Color(251f / 255f, 1f, 214f / 255f, 1f);
		p.gold = 500;
		// With 500 gold a cost of 501 shows red and a cost of 500 the normal colour, so an equal
		// amount is enough.
		bar.setCoinNum(501);
		Assert.Equal(("501", Color.red), (coins.text, coins.color));
		bar.setCoinNum(500);
		Assert.Equal(("500", normal), (coins.text, coins.color));

		// Upgrade counts a material in any of the six slots, evolution only in the first.
		foreach (var c in new (WndType wnd, int slot, bool on)[] { (WndType.CARDUPGRADE, -1, false), (WndType.CARDUPGRADE, 5, true), (WndType.CARDEVOLUCTION, 5, false), (WndType.CARDEVOLUCTION, 0, true) })
		{
			proc._nowWnd = c.wnd;
			// Row 0 of the two-row grid holds the material per slot; a fresh grid is all zero and
			// leaves OK disabled, e.g. evolution with only slot 5 set stays gray with its collider
			// off.
			proc.materialData = new int[2, ProcCardInfo.MATERIAL_SLOTS];
			if (c.slot >= 0)
				proc.materialData[0, c.slot] = 7;
			bar.setBtnEnable();
			Assert.Equal((c.on ? Color.white : Color.gray, c.on), (at("Btn_OK").GetComponent<UISprite>().color, at("Btn_OK").collider.enabled));
		}

		// The card-info window hides the bar; potential shows it, with the material label and
		// attribute sprite only for type 1; upgrade shows the bar without them.
		foreach (var c in new (WndType wnd, int type, bool bottom, bool materia)[] { (WndType.CARDINFO, 1, false, false), (WndType.POTENTIAL, -1, true, false), (WndType.POTENTIAL, 1, true, true), (WndType.CARDUPGRADE, 1, true, false) })
		{
			proc._nowWnd = c.wnd;
			proc.potentialType = c.type;
			bar.SetBottomBtnObjVisible();
			Assert.Equal((c.bottom, c.materia, c.materia), (up.activeSelf, materia.gameObject.activeSelf, attribute.gameObject.activeSelf));
		}
		bar.SetPotentialMateria(2);
		Assert.Equal((true, true), (materia.gameObject.activeSelf, attribute.gameObject.activeSelf));
		// The sprite changes over later frames, so it is polled rather than read once.
		Host.Run(() => attribute.spriteName == "iba101");
		bar.SetPotentialMateria(1);
		Host.Run(() => attribute.spriteName == "iba201");

		// Potential type 1 spends item 3001, type 2 item 3002; needing none is always enough.
		p.backpackMgr.AddItem(ItemManager.CreateItem(3001, 3, 0, 0, null));
		// With three of item 3001, type 1 needing 3 is enough and needing 4 is red; type 2 needing
		// 1 is red until the last case adds one 3002.
		foreach (var c in new (uint more3002, int type, int num, bool enough)[] { (0, 1, 3, true), (0, 1, 4, false), (0, 2, 1, false), (0, 7, 0, true), (1, 2, 1, true) })
		{
			if (c.more3002 > 0)
				p.backpackMgr.AddItem(ItemManager.CreateItem(3002, c.more3002, 0, 0, null));
			proc.potentialType = c.type;
			bar.SetPotentialMateriaNum(c.num);
			Assert.Equal((c.num.ToString(), c.enough ? normal : Color.red), (materia.text, materia.color));
		}

		proc._nowWnd = WndType.CARDUPGRADE;
		proc.materialData = new int[2, ProcCardInfo.MATERIAL_SLOTS];
		proc.materialData[0, 0] = 4;
		proc.potentialType = -1;
		int sent = Sent(eNetCmd.NC_CARD_UPGRADE).Count;
		// Clicks on OK and Cancel while input is locked do nothing; 20 frames run afterwards so a
		// late effect would show before the check.
		Mgr.LockInput("test");
		Click(Bar + "/Btn_OK");
		Click(Bar + "/Btn_Cancel");
		Mgr.UnLockInput("test");
		PlayerLoop.RunUntil(() => false, 0.02f, 20);
		Assert.Equal((sent, eProcID.CardInfo), (Sent(eNetCmd.NC_CARD_UPGRADE).Count, Mgr.curProcID));
		Click(Bar + "/Btn_OK");
		Host.Run(() => Sent(eNetCmd.NC_CARD_UPGRADE).Count == sent + 1);
		// Params: card UID 9005, row 0 of the material grid, and potential type -1.
		Assert.Equal("{\"0\":9005,\"1\":[4,0,0,0,0,0],\"2\":-1}", Sent(eNetCmd.NC_CARD_UPGRADE).Last());
		Host.Run(() => proc.materialData[0, 0] == 0);
		// Cancel leaves the card screen for the main page it was pushed from.
		Click(Bar + "/Btn_Cancel");
		Assert.Equal(eProcID.MainPage, Mgr.curProcID);
	}
}
