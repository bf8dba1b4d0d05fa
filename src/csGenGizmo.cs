/*
 * Holds inspector choices only: a category, a character or item type, an item index and an amount.
 */
using UnityEngine;

public class csGenGizmo : MonoBehaviour {
	public enum ItemType{ Weapone = 1,
		Drop = 2,
		Costume = 3,
		Active = 4,
		Door = 5,
		Journal = 6,
		Subway = 7,
		Event = 8
	}
	public enum Choice{
		Char = 1,
		Item = 2,
		UsePro = 3,
		DestoryObj = 4,
	}
	/// <summary>
	/// These values use the same numbers csBank uses to index CharData for each character folder.
	/// </summary>
	public enum CharType{
		Normal = 2,
		Outlaw = 3,
		Sordier = 4,
		Zombie = 5,
		Trader = 6,
		Random = 7,

	}
	public Choice choice = Choice.Item;
	public CharType charchoice = CharType.Normal;
	public ItemType itemtype = ItemType.Weapone;
	public int item_index;
	public int item_amout;
	private string obj_name;
}
