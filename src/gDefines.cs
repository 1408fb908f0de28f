public static class gDefines
{
	public enum eGameMode
	{
		Develop,
		Game,
	}

	public static eGameMode GameMode = eGameMode.Game;

	public enum FightSide
	{
		Player,
		Enemy,
	}

	public enum FightAct
	{
		Attack,
		Skill,
		UniteSkill,
	}

	public class FightCard
	{
		public uint nCardID;
	}

	/// <summary>
	/// One recorded fight action: who acts, what, and its skill or combination id.
	/// </summary>
	public class FightShow_Data
	{
		public FightSide align;
		public FightAct act;
		public int nValue;
	}

	public class EffectStep
	{
		public int nID;
	}

	public class EffectPart
	{
		public EffectStep[] steps = { new EffectStep(), new EffectStep(), new EffectStep() };
	}

	/// <summary>
	/// An effect's show: three parts of three steps.
	/// </summary>
	public class EffectPartAll
	{
		public EffectPart[] parts = { new EffectPart(), new EffectPart(), new EffectPart() };
	}

	/// <summary>
	/// The atlas of an icon: every icon is a one-sprite atlas of its own name.
	/// </summary>
	public static string GetAtlasName(string icon)
	{
		return icon;
	}

	public static string NguiPath { get { return UjApplicationSetting.DefaultNguiPath; } }

	public static string NguiFilePart { get { return AssetbundlePath.PatchHost; } }
}
