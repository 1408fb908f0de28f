/*
 * Tests the effect layer in the started game. EffectObjectPoolMgr loads effect templates for
 * skills and fight data; EffectManager clones them under a parent, moves them and destroys them
 * after a time; SM2_Demo_CS animates sprites; and tracking starts together with the game.
 * Templates arrive asynchronously, so each test polls IsExist before it casts. Time advances only
 * through Host.Run and PlayerLoop.Step, at 0.02 seconds a step.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;
using Xunit;

public class EffectTests
{
	/// <summary>
	/// Starts the game once for the whole run, then asks the pool to load each listed skill's
	/// effects.
	/// </summary>
	static EffectObjectPoolMgr Pool(params int[] skills)
	{
		Host.StartGame();
		EffectObjectPoolMgr pool = EffectObjectPoolMgr.instance;
		foreach (int skill in skills)
			pool.SetSkillData(skill);
		return pool;
	}

	[Fact]
	public void CastEffectClonesThePooledTemplateAndDestroysItAfterItsTime()
	{
		EffectObjectPoolMgr pool = Pool(101);
		// CastEffect clones a loaded template, so the test waits for the template before casting.
		Host.Run(() => pool.IsExist("fx_skill_11"));
		NGUITools.playedSounds.Clear();
		GameObject parent = new GameObject("unit");
		// The clone is added under parent as the template's name plus (Clone), with the depth from
		// skill 101's data. The wait below expects one sound to play and the clone to be destroyed
		// when its time runs out; clone == null relies on Unity's destroyed-object equality.
		EffectManager.CastEffect(11, parent, 0, 0.5f);
		Transform clone = parent.transform.Find("fx_skill_11(Clone)");
		Assert.True(clone.gameObject.activeSelf);
		Assert.Equal(101, clone.GetComponent<UIDepth_UJ>().depth);
		Host.Run(() => NGUITools.playedSounds.Count == 1 && clone == null);
		Assert.Equal("a2d_sn1008", NGUITools.playedSounds[0].name);

		GameObject reference = new GameObject("ref");
		reference.transform.parent = parent.transform;
		reference.transform.localScale = new Vector3(1, 4, 1);
		// With the reference object and 50 given, the clone goes under reference at local y -2,
		// and its depth is one less than the given value.
		EffectManager.CastEffect(11, parent, 0, 5f, true, reference, 50);
		Transform ground = reference.transform.Find("fx_skill_11(Clone)");
		Assert.Equal(-2f, ground.localPosition.y);
		Assert.Equal(49, ground.GetComponent<UIDepth_UJ>().depth);
		// RemoveAllEffect destroys live clones at once, without waiting for their time.
		EffectManager.RemoveAllEffect();
		Assert.True(ground == null);
	}

	[Fact]
	public void EffectsMoveToTheTargetThenCallBackOrAreDestroyed()
	{
		EffectObjectPoolMgr pool = Pool(102);
		Host.Run(() => pool.IsExist("fx_skill_12"));
		GameObject parent = new GameObject("from");
		GameObject target = new GameObject("to");
		target.transform.position = new Vector3(3, 4, 9);
		// The clone is rotated toward the target. From the origin to (3,4) the angle is
		// atan2(4,3), which is 53.13 degrees around z.
		EffectManager.CastEffectToTarget(12, parent, target, 0.2f, true, 0.1f);
		Transform clone = parent.transform.Find("fx_skill_12(Clone)");
		Assert.Equal(53.13f, clone.localRotation.eulerAngles.z, 1);
		// The clone moves until x and y match the target. z ends at -9.1, checked to three places,
		// and then the clone is destroyed.
		Host.Run(() => clone.position.x == 3 && clone.position.y == 4);
		Assert.Equal(-9.1f, clone.position.z, 3);
		Host.Run(() => clone == null);

		object[] parms = null;
		// With false and a callback, the clone stays alive. The callback gets parms holding the
		// clone first, then the extra argument "arg", then the 1f passed before it.
		EffectManager.CastEffectToTarget(12, parent, target, 0.2f, false, 1f, null, e => parms = e.parms, "arg");
		Host.Run(() => parms != null);
		Assert.Equal(new object[] { parms[0], "arg", 1f }, parms);
		Assert.Equal(3, ((GameObject)parms[0]).transform.position.x);

		GameObject moved = new GameObject("moved");
		// MoveObjToTarget destroys the moved object once it arrives.
		EffectManager.MoveObjToTarget(moved, target, 0.2f);
		Host.Run(() => moved == null);

		// With -1 as the time, the arrow stays alive after it reaches the target, as the extra
		// step below shows.
		EffectManager.CastEffectByName_ToTarget("fx", "fx_arrow_01", parent, target, 0.2f, false, -1f);
		Transform arrow = parent.transform.Find("fx_arrow_01(Clone)");
		Host.Run(() => arrow.position.x == 3);
		PlayerLoop.Step(0.02f);
		Assert.False(arrow == null);

		Transform source = new GameObject("source").transform;
		Transform to = new GameObject("to").transform;
		to.position = new Vector3(1, 1, 0);
		// GetAngle is measured from the source: (1,1) gives 45 degrees and (-1,0) gives 180.
		Assert.Equal(45f, EffectManager.GetAngle(source, to), 3);
		to.position = new Vector3(-1, 0, 0);
		Assert.Equal(180f, EffectManager.GetAngle(source, to), 3);
	}

	[Fact]
	public void FightDataQueuesTheSkillEffectsAndProtectsTheOwnerTeams()
	{
		// No skills are requested here, so the protected list comes only from team data.
		EffectObjectPoolMgr pool = Pool();
		Host.Server.ClearRequests();
		gDefines.FightCard[] team = { new gDefines.FightCard { nCardID = 1 } };
		// Card 1's team protects its two skill effects and its combo effect. Later calls, with
		// true or false, keep the entry added by hand.
		pool.SetTeamData(team, true);
		Assert.Equal(new List<string> { "fx_skill_11", "fx_skill_12", "fx_combo_21" }, pool.ProtectedList);
		pool.ProtectedList.Add("kept");
		pool.SetTeamData(team, true);
		Assert.Contains("kept", pool.ProtectedList);
		pool.SetTeamData(new gDefines.FightCard[] { new gDefines.FightCard { nCardID = 8 } }, false);
		Assert.Contains("kept", pool.ProtectedList);

		// The fight actions are one player skill and one enemy unite skill.
		ArrayList actions = new ArrayList
		{
			new gDefines.FightShow_Data { align = gDefines.FightSide.Player, act = gDefines.FightAct.Skill, nValue = 105 },
			new gDefines.FightShow_Data { align = gDefines.FightSide.Enemy, act = gDefines.FightAct.UniteSkill, nValue = 2 },
		};
		// DownloadEffectFromFightData replaces the protected list with fx_skill_15 and the drop
		// effects. It queues more names than it protects, including the other skills and the
		// combo.
		pool.DownloadEffectFromFightData(new gDefines.FightCard[] { new gDefines.FightCard { nCardID = 26 } }, actions);
		Assert.Equal(new List<string> { "fx_skill_15", "fx_drop_01", "fx_drop_02" }, pool.ProtectedList);
		string[] queued = { "fx_skill_13", "fx_skill_14", "fx_skill_15", "fx_combo_22", "fx_drop_01", "fx_drop_02" };
		Host.Run(() => System.Array.TrueForAll(queued, pool.IsExist));
		// Pooled templates stay inactive; only their clones are shown.
		Assert.All(queued, name => Assert.False(((GameObject)pool.GetObject(name)).activeSelf));
		// The combo icon atlases are fetched along with the effects, at version 1.
		Host.Run(() => AtlasFetcherMgr.Instance.GetAtlasByName("Icon_Combo_01") != null && AtlasFetcherMgr.Instance.GetAtlasByName("Icon_Combo_02") != null);
		Assert.Contains("/Android/_ngui/atlases/Icon/Icon_Combo_01.abd?v=1", Host.Server.requests);
		Assert.Contains("/Android/_ngui/atlases/Icon/Icon_Combo_02.abd?v=1", Host.Server.requests);
	}

	[Fact]
	public void SpriteDemoPosesMunchesPausesAndKeepsTheColliderCorner()
	{
		Host.StartGame();
		// The demo's sprites are built by hand. The resizing collider's size and center place its
		// top-left corner at the origin: 1.5 - 3/2 = 0 and -0.5 + 1/2 = 0.
		PackedSprite posed = new GameObject("posed").AddComponent<PackedSprite>();
		posed.animations = new UVAnimation[] { new UVAnimation { name = "Stand" }, new UVAnimation { name = "Sit" }, new UVAnimation { name = "Wave" } };
		TextMesh label = new GameObject("label").AddComponent<TextMesh>();
		label.text = "Poses";
		GameObject resizingObj = new GameObject("resizing");
		BoxCollider box = resizingObj.AddComponent<BoxCollider>();
		box.size = new Vector3(3, 1, 0.1f);
		box.center = new Vector3(1.5f, -0.5f, 0);
		PackedSprite resizing = resizingObj.AddComponent<PackedSprite>();
		PackedSprite funky = new GameObject("funky").AddComponent<PackedSprite>();
		funky.animations = new UVAnimation[] { new UVAnimation { name = "Look up", frameCount = 3, framerate = 10 }, new UVAnimation { name = "Munch", frameCount = 2, framerate = 10 } };
		SM2_Demo_CS demo = new GameObject("demo").AddComponent<SM2_Demo_CS>();
		demo.posedSprite = posed;
		demo.posedSpriteLabel = label;
		demo.resizingSprite = resizing;
		demo.funkySprite = funky;

		// One step runs the demo's start, which plays Look up on funky in reverse.
		PlayerLoop.Step(0.02f);
		Assert.Equal("Look up", funky.curAnim.name);
		Assert.True(funky.reverse);
		Color tint = funky.color;
		// On Munch, reverse is cleared and both the tint and the offset change.
		Host.Run(() => funky.curAnim.name == "Munch");
		Assert.False(funky.reverse);
		Assert.NotEqual(tint, funky.color);
		Assert.NotEqual(Vector3.zero, funky.offset);
		Host.Run(() => funky.curAnim.name == "Look up");

		Host.Run(() => label.text != "Poses");
		// The label appends the pose number, counted from 1 by the current animation's index.
		Assert.Equal("Poses\nPose " + (System.Array.IndexOf(posed.animations, posed.curAnim) + 1), label.text);
		// funky is paused at this point and starts animating again later.
		Assert.False(funky.IsAnimating());
		Host.Run(() => funky.IsAnimating());

		// SetSize(5,4) keeps the corner at the origin: the center becomes (5/2, -4/2) = (2.5, -2),
		// and the collider depth of 0.1 is unchanged.
		resizing.SetSize(5, 4);
		Assert.Equal(new Vector3(5, 4, 0.1f), box.size);
		Assert.Equal(new Vector3(2.5f, -2, 0), box.center);
	}

	[Fact]
	public void TrackingStartsOnceWithItsAppIdAndKey()
	{
		// StartGame runs only once per process, so Partytrack starts exactly once with these
		// settings however many tests call it.
		Host.StartGame();
		Assert.Equal(1, Partytrack.startCount);
		Assert.Equal(1, Partytrack.appId);
		Assert.Equal("sample", Partytrack.appKey);
	}
}
