// Stand-in for the A* Pathfinding library: the game uses nothing of it; this marker type only lets "using Pathfinding;" compile.
namespace Pathfinding
{
	public class PathfindingStandIn
	{
	}
}
