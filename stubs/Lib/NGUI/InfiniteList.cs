// Stand-in for the NGUI "Infinite List" asset (InfiniteListPopulator, InfiniteItemBehavior). Headless there is
// no scrolling to recycle rows for, so InitTableView makes one item per data row under the list (named by
// its row index) from the item prefab, and fills each through PopulateListItemWithIndex.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteListPopulator : MonoBehaviour
{
	public GameObject itemPrefab;    // set by the scene: the row prefab, holding the subclass's row component
	protected ArrayList dataList;
	readonly List<GameObject> mItems = new List<GameObject>();

	public void InitTableView(ArrayList inDataList, List<int> inSectionsIndices, int inStartIndex)
	{
		foreach (GameObject old in mItems) NGUITools.Destroy(old);
		mItems.Clear();
		dataList = inDataList;
		for (int i = 0; i < dataList.Count; i++)
		{
			GameObject go = NGUITools.AddChild(gameObject, itemPrefab);
			go.name = i.ToString();
			mItems.Add(go);
			// A blank prefab gets its row component from the subclass's own GetComponent (a lookup first would
			// add a bare InfiniteItemBehavior): fill it once to make it, then again with its index set.
			PopulateListItemWithIndex(go.transform, i);
			InfiniteItemBehavior item = go.GetComponentInChildren<InfiniteItemBehavior>();
			item.itemDataIndex = i;
			PopulateListItemWithIndex(go.transform, i);
		}
	}

	public virtual void PopulateListItemWithIndex(Transform item, int dataIndex) { }
}

public class InfiniteItemBehavior : MonoBehaviour
{
	public int itemDataIndex;
	public UIPanel panel;

	public virtual bool verifyVisibility() => NGUITools.GetActive(gameObject);
}
