// Stand-in for the Unity engine (no renderer): the 3D box collider type; the stand-in runs no 3D physics, so it takes no part in raycasts or triggers.
namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }
}
