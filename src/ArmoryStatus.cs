/*
 * What the player owns, on the "Saved Game" object beside SaveGameController, which loads and
 * saves it. The values below are those of a new player.
 */
using UnityEngine;

public class ArmoryStatus : MonoBehaviour
{
	// Items: 0 regeneration, 1 sight, 2 magnet, 3 extra gun, 4 minigun, 5 laser, 6 spare.
	public bool[] itemBought = new bool[7];
	public bool[] itemEquipped = new bool[7];
	// Consumables: 0 mega bombs, 1 repair kits, 2 flares.
	public int[] consumablesAmount = new int[3];
	// The one taken into a game: 0 none, 1 mega bomb, 2 field repair, 3 flare.
	public int consumablesEquipped = 0;
	public int playerGold = 0;
	// Pilots: 0 US, 1 RUS, 2 UK, 3 French, 4 Indonesian; the first one is free.
	public bool[] pilotUnlocked = new bool[]{true, false, false, false, false};
	// Prices: [0..8] the armory's goods, [9 + pilot] the pilots.
	public int[] itemPrice = new int[]{500, 500, 750, 1000, 1000, 1500, 2000, 100, 100, 0, 2000, 3000, 4000, 5000};
}
