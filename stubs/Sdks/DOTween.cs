// Stand-in for DOTween: the game imports DG.Tweening without using a member of it; a namespace exists across assemblies only
// with a type in it.
namespace DG.Tweening
{
	internal static class DOTweenNamespace { }
}
