/*
 * Shows the kill count on the UILabel beside it; GUIInterface calls OnChange on each kill.
 */
using UnityEngine;

public class DisplayKills : MonoBehaviour
{
	public void OnChange(int kills)
	{
		GetComponent<UILabel>().text = kills.ToString();
	}
}
