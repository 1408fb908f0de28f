// Stand-in of Prime31's plug-in GUI base class (an in-app purchase demo helper): no behaviour.
namespace Prime31
{
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour
	{
	}
}
