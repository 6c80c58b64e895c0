/*
 * Tests catalogue lookups on an AssetsManager loaded from "Items", the way CustomInfo.SetItemId
 * keeps at most one item per category, and the stature chosen by RandomDressedWrestlerBuilder. The
 * assembly attribute turns off parallel runs for every test class, so tests that read shared
 * static values, such as SceneManager.requested in ScreenTests, cannot interleave.
 */
using System.Linq;
using CommonBaseItem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CatalogueTests
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so each test gets its own manager.
	/// </summary>
	readonly AssetsManager _assets = new AssetsManager("Items");

	[Fact]
	public void FindsItemsHeadsAndBodies()
	{
		var haircuts = _assets.FindItems(CustomizationItemTypes.Haircut);
		Assert.Equal(new[] { "hair_long", "hair_short" }, new[] { ((BaseItem)haircuts[0]).name, ((BaseItem)haircuts[1]).name });
		// The same reference comes back from a second lookup, so repeated lookups return the
		// catalogue's own objects rather than fresh copies.
		Assert.Same(haircuts[1], _assets.FindItems(CustomizationItemTypes.Haircut)[1]);

		Assert.Equal(CustomizationItem.RaceTypes.Caucasian, _assets.FindHead(2).raceType);
		Assert.Null(_assets.FindHead(3));
		Assert.Equal("body_caucasian_slim", _assets.FindBody(CustomizationItem.RaceTypes.Caucasian, CustomizationItem.BodyTypes.Slim).name);
		Assert.Null(_assets.FindBody(CustomizationItem.RaceTypes.Afro, CustomizationItem.BodyTypes.Slim));
	}

	[Fact]
	public void SetItemIdReplacesDropsAndSwitchesCategory()
	{
		var info = new CustomInfo(_assets);
		// Setting a category a second time replaces its item, so only the goatee is left.
		info.SetItemId(CustomizationItemTypes.Beard, 1);
		info.SetItemId(CustomizationItemTypes.Beard, 2);
		Assert.Equal("beard_goatee", ((BaseItem)info.FindItemByType(CustomizationItemTypes.Beard)).name);
		Assert.Single(info.ListItems);

		// Id 0 removes the beard, and an id missing from the catalogue (42) adds nothing, so the
		// list ends up empty.
		info.SetItemId(CustomizationItemTypes.Beard, 0);
		info.SetItemId(CustomizationItemTypes.Haircut, 42);
		Assert.Empty(info.ListItems);

		// Each item's subtype also sets the matching slot: short trousers (1) give PantsShort,
		// long ones (2) give PantsLong, and glasses set HeadDressType to HeadMask.
		info.SetItemId(CustomizationItemTypes.Trousers, 1);
		Assert.Equal(BaseItem.ItemSubTypes.PantsShort, info.PantsType);
		info.SetItemId(CustomizationItemTypes.Trousers, 2);
		Assert.Equal(BaseItem.ItemSubTypes.PantsLong, info.PantsType);
		info.SetItemId(CustomizationItemTypes.Glass, 1);
		Assert.Equal(BaseItem.ItemSubTypes.HeadMask, info.HeadDressType);
	}

	[Fact]
	public void RandomWrestlerVariesTheStature()
	{
		// Twenty random builds must show at least two statures, so the check is random, but it
		// fails only if every build gets the same stature.
		var statures = Enumerable.Range(0, 20).Select(i => new RandomDressedWrestlerBuilder(_assets).Build().StatureType);
		Assert.True(statures.Distinct().Count() > 1);
	}
}
