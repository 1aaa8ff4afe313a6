/*
 * On start, makes a game item for each listed ID with a random quality and level, equips it on
 * this object's equipment (adding that component if it is missing), then removes this script.
 */
using UnityEngine;

/// <summary>
/// This script demonstrates how it's possible to equip items simply by listing their IDs.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int rarity = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem template = InvDatabase.FindByID(itemID);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(itemID, template);
					// The integer Random.Range excludes its upper bound, so the quality cast comes
					// from 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, rarity);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		Destroy(this);
	}
}
