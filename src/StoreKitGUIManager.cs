/*
 * Empty subclass of Prime31's MonoBehaviourGUI that adds no members.
 */
using Prime31;

public class StoreKitGUIManager : MonoBehaviourGUI
{
}
