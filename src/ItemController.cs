/*
 * Each click steps from the entry shown forward or back and stops at either end. It then hides every
 * entry's picture, name and caption and shows only those of the selected entry.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

	public Items[] items;
	private int index = 0;
	public bool next = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		index = System.Array.FindIndex(items, item => item.photo.activeSelf);
		if (next){
			if (index<items.Length-1)
				index++;
		}
		else
		{
			if (index>0)
				index--;
		}
		for(int i=0;i<items.Length;i++)
		{
			items[i].photo.SetActive(false);
			items[i].name.SetActive(false);
			items[i].tip.SetActive(false);
		}
		
		items[index].photo.SetActive(true);
		items[index].name.SetActive(true);
		items[index].tip.SetActive(true);
		
	}
}
