// Stand-in for the Unity engine (UnityEngine.UI): the namespace MapScreenPopup imports; it uses none of its members.
namespace UnityEngine.UI
{
	class Namespace { }
}
