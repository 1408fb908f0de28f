public class DeckManager
{
	private int[,] _decks = new int[4, 6];
	private uint _helperUID = 0;

	/// <summary>
	/// The rows given replace the first decks; the arena deck in row 3 stays when only three are given.
	/// </summary>
	public void SetDecks(int[,] decks)
	{
		System.Array.Copy(decks, _decks, decks.Length);
	}

	public int[,] GetDecks()
	{
		return _decks;
	}

	public uint GetHelperUID()
	{
		return _helperUID;
	}
}
