// Stand-in of the CUDLR remote console's command attribute.
namespace CUDLR
{
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class CommandAttribute : System.Attribute
	{
	}
}
