/*
 * Stand-in for DOTween: the scripts only name DG.Tweening in a using and call nothing of it, so
 * the namespace is all there is (a namespace exists only with a type in it).
 */
namespace DG.Tweening
{
	internal static class TweeningNamespace
	{
	}
}
