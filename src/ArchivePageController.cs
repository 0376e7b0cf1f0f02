/*
 * Slides one of four groups of panels into view at a time. Each button handler picks a group by
 * index. The group shown before tweens back to its stored start positions, and the chosen group
 * tweens to its stored target positions. Awake captures the start and target positions once, so
 * later moves of the org and target transforms are ignored.
 */
using UnityEngine;

public class ArchivePageController : MonoBehaviour
{
	public SlidingItem[] pilotItems;
	public SlidingItem[] planeItems;
	public SlidingItem[] enemyItems;
	public SlidingItem[] backItems;

	private SlidingItem[] currentItems;
	/// <summary>
	/// -1 means no group is shown yet, so the first selection slides nothing back.
	/// </summary>
	private int currentId = -1;

    void Awake()
    {
		foreach(SlidingItem item in pilotItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in planeItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in enemyItems)
		{
			item.Init();
		}
		foreach(SlidingItem item in backItems)
		{
			item.Init();
		}
	}
	
	void OnPilotClick()
	{
		OnSelectChange(0);
	}
	
	void OnPlaneClick()
	{
		OnSelectChange (1);
	}

	void OnEnemyClick()
	{
		OnSelectChange (2);
	}

	void OnBackClick()
	{
		OnSelectChange (3);
	}

	void OnSelectChange(int id)
	{
		if(currentId != id && currentItems != null)
		{
			slidingEffect(currentItems, false);
		}
		
		if(id == 0)
		{
			currentItems = pilotItems;
		}
		else if(id == 1)
		{
			currentItems = planeItems;
		}
		else if (id == 2)
		{
			currentItems = enemyItems;
		}
		else
		{
			currentItems = backItems;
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
