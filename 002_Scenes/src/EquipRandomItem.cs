using UnityEngine;

/// <summary>
/// This script demonstrates how easy it is to create a random item on click and equip it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		
		// Get the list of all items
		var items = InvDatabase.list[0].items;
		// Only the first database in InvDatabase.list is drawn from. If it is empty, nothing is
		// equipped.
		if (items.Count == 0) return;
		
		// Random rarity
		var rarity = 12;

		// Pick a random item ID (or just get the 0th one, but this is a demonstration, so let's be random)
		int random = Random.Range(0, items.Count);
		InvBaseItem template = items[random];
		
		// Create the item
		InvGameItem item = new InvGameItem(random, template);
		// Random.Range with ints excludes the maximum, so quality falls in 0 to 11.
		item.quality = (InvGameItem.Quality)Random.Range(0, rarity);
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

		// Equip the item
		equipment.Equip(item);
	}
}
