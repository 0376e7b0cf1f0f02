/*
 * Holds a record of a panel object with two marker transforms, and a controller that slides one of
 * four panel groups into view at a time. Awake caches each record's start and target world
 * positions. A button handler then calls OnSelectChange with an index, which sends the shown group
 * back and the new group out, each over one second.
 */
using UnityEngine;

[System.Serializable]
public class SlidingItem
{
	public GameObject gameObject;
	public Transform org;
	public Transform target;

	[HideInInspector]
	public Vector3 orgPosition;
	[HideInInspector]
	public Vector3 targetPosition;

	public void Init()
	{
		orgPosition = org.position;
		targetPosition = target.position;
	}
}

public class UIExtraPageController : MonoBehaviour {
	
	public SlidingItem[] armoryItems;
	public SlidingItem[] recordsItems;
	public SlidingItem[] archivedItems;
	public SlidingItem[] missionsItems;
	
	private SlidingItem[] currentItems;
	private int currentId = -1;

	// Use this for initialization
	void Awake()
	{
	
		foreach(SlidingItem item in armoryItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in recordsItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in archivedItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in missionsItems)
		{
			item.Init();
		}
	}
	
	void OnArmoryClick()
	{
		OnSelectChange(0);
	}
	
	void OnRecordsClick()
	{
		OnSelectChange (1);
	}
	
	void OnArchivesClick()
	{
		OnSelectChange (2);
	}
	
	void OnMissionsClick()
	{
		OnSelectChange (3);
	}
	/// <summary>
	/// Example: with group 1 shown, index 3 slides group 1 back and the missions group out; any
	/// index other than 0 to 2 falls through to the missions group.
	/// </summary>
	void OnSelectChange(int id)
	{
		if(currentId != id && currentItems != null)
		{
			slidingEffect(currentItems, false);
		}
		
		if(id == 0)
		{
			currentItems = armoryItems;
		}
		else if(id == 1)
		{
			currentItems = recordsItems;
		}
		else if (id == 2)
		{
			currentItems = archivedItems;
		}
		else
		{
			currentItems = missionsItems;
		}
		currentId = id;
		slidingEffect(currentItems, true);
	}
	
	private void slidingEffect(SlidingItem[] items, bool on)
	{
		foreach(SlidingItem item in items)
		{
			Vector3 position = on ? item.targetPosition : item.orgPosition;
			iTween.MoveTo(item.gameObject, iTween.Hash(
				"x", position.x, 
				"y", position.y,
				"z", position.z,
				"time", 1f,
				"easetype", iTween.EaseType.easeOutExpo)
			);
		}
	}
}
