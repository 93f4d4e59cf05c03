// Stand-in for EZ GUI's UIScrollList: its items are its sceneItems, in order; scrolling to an item snaps to it at once.
using System.Collections.Generic;
using UnityEngine;

public delegate void ItemSnappedDelegate(IUIListObject item);

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	public GameObject[] sceneItems = new GameObject[0];
	public bool controlIsEnabled = true;
	List<IUIListObject> items;
	ItemSnappedDelegate itemSnappedDel;

	// A scene item as a list item; its index is its place in sceneItems.
	class SceneItem : IUIListObject
	{
		GameObject go;
		public SceneItem(GameObject go, int index) { this.go = go; Index = index; }
		public int Index { get; }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
	}

	List<IUIListObject> Items
	{
		get
		{
			if (items == null)
			{
				items = new List<IUIListObject>();
				for (int i = 0; i < sceneItems.Length; i++)
					items.Add(new SceneItem(sceneItems[i], i));
			}
			return items;
		}
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= Items.Count)
			return null;
		return Items[index];
	}

	// the stand-in draws no selection
	public void SetSelectedItem(int index)
	{
	}

	public void AddItemSnappedDelegate(ItemSnappedDelegate del)
	{
		itemSnappedDel += del;
	}

	// Stand-in: the list lands on the item at once (whatever the scroll time) and tells the snap delegates.
	public void ScrollToItem(int index, float scrollTime)
	{
		IUIListObject item = GetItem(index);
		if (item == null)
			return;
		if (itemSnappedDel != null)
			itemSnappedDel(item);
	}
}
