// Stand-in for the Unity engine (no renderer): key codes.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27, Space = 32, Mouse0 = 323
	}
}
