/// <summary>
/// Item codes by name, with the numbers the item data holds: CodeState is an item's itemtype
/// (1 weapon, 2 use item, 3 costume, as Use.GetInvenSlot reads them); Sword, Gun and Knock are
/// the lowtype of weapon types 1, 2 and 4, as the NPC scripts compare them in WoundAndAgrre.
/// </summary>
public class csItem {
	public enum CodeState{ Weapon = 1,
		Use = 2,
		Bank = 3
	}
	public enum Sword{ LIGHT = 1,
		MIDDLE = 2,
		HARD = 3
	}
	public enum Gun{ PISTOL = 1,
		PISTOLM = 2,
		RIFLE = 3,
		RIFLEM = 4,
		SHOTGUN = 5,
		BOW = 6
	}
	public enum Knock{ ELECT = 1,
		DISARM = 2,
		NAIL = 3,
		BIGNAIL = 4
	}
}
