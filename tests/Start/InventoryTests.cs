/*
 * Puts food (kind 44) in the bag, selects its inventory cell and uses it, then checks that the
 * food is gone and hunger rose by over 1.
 */
using Master;

public class InventoryTests : Launch
{
	[Fact]
	public void EatingFoodFromTheBagRaisesHungerAndUsesItUp()
	{
		LaunchToPlay();
		var here = new GameData.Vector3Save();
		string food = GameData.NewItem(2, here, here, 44, 1);
		Use.CCDH("1").GetItem(food);
		Run("send UI TotalMenuOpen 2", "wait 0.5", "send UI HelpSubClose");
		int cell = Array.IndexOf(UI<string[]>("num_invenitemnum"), food);
		// Hunger is set to 20 so that there is room for eating to raise it.
		Use.CCDH("1").steminahungry = 20f;
		float hunger = Use.CCDH("1").steminahungry;

		Run("send UI InventoryItem " + cell, "send UI InventoryUse", "send UI TotalMenuClose", "wait 3");

		Assert.True(cell > 0);
		Assert.False(Use.ItemCheckSimple(food));
		Assert.DoesNotContain(food, Use.CCDH("1").carryitem);
		Assert.True(Use.CCDH("1").steminahungry > hunger + 1f);
	}
}
