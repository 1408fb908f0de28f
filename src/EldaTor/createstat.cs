/*
 * Load states of a panel; the panels here fill their contents only at LOADEND.
 */
namespace EldaTor
{
	public enum createstat
	{
		NONE,
		LOADING,
		LOADEND,
	}
}
