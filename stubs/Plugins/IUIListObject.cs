// Stand-in for EZ GUI's IUIListObject: an item of a UIScrollList.
using UnityEngine;

public interface IUIListObject
{
	int Index { get; }
	GameObject gameObject { get; }
	Transform transform { get; }
}
