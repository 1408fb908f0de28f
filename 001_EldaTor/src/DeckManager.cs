public class DeckManager
{
	private int[,] _decks = new int[4, 6];
	private uint _helperUID = 0;

	public void SetDecks(int[,] decks)
	{
		_decks = decks;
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
