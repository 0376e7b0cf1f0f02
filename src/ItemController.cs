/*
 * Each click steps from the entry shown forward or back and stops at either end. It then hides every
 * entry's picture, name and caption and shows only those of the selected entry.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

	public Items[] items;
	private int count = 0;
	public bool next = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		count = System.Array.FindIndex(items, item => item.photo.activeSelf);
		if (next){
			if (count<items.Length-1)
				count++;
		}
		else
		{
			if (count>0)
				count--;
		}
		for(int i=0;i<items.Length;i++)
		{
			items[i].photo.SetActive(false);
			items[i].name.SetActive(false);
			items[i].tip.SetActive(false);
		}
		
		items[count].photo.SetActive(true);
		items[count].name.SetActive(true);
		items[count].tip.SetActive(true);
		
	}
}
