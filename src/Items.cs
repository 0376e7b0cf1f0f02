/*
 * One entry of ItemController's gallery: its picture, its name and its caption.
 */
using UnityEngine;

[System.Serializable]
public class Items
{
	public GameObject photo;
	public GameObject name;
	public GameObject tip;
}
