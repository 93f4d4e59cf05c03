// Stand-in for the HOTween tween library: the game uses nothing of it; this marker type only lets "using Holoville.HOTween;" compile.
namespace Holoville.HOTween
{
	public class HOTweenStandIn
	{
	}
}
