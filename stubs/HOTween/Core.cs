// Stand-in of HOTween's callback types, for running the project without HOTween.
namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallbackWParms(TweenEvent e);
	}

	public class TweenEvent
	{
		public object[] parms;

		public TweenEvent(object[] parms)
		{
			this.parms = parms;
		}
	}
}
