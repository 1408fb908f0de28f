/*
 * Adds to NetLibBehaviour a static ProcMgr slot, through which other code reaches the proc
 * switcher.
 */
namespace EldaTor
{
	public class MainBaseBehaviour : NetLibBehaviour
	{
		public static ProcMgr procMgr;
	}
}
