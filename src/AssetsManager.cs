/*
 * Loads every BaseItem under one Resources path once, in the loader's order, and answers lookups
 * by filtering that list: by category, by the combined id hash, by head id, or by race and body
 * type. A miss gives null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonBaseItem;

/// <summary>
/// The item catalogue: every item under one Resources path, loaded once and kept in load order.
/// </summary>
public class AssetsManager
{
	readonly List<BaseItem> _items;

	public AssetsManager(string path)
	{
		_items = Resources.LoadAll<BaseItem>(path).ToList();
	}

	public IList<ICustomItem> FindItems(CustomizationItemTypes type)
	{
		return _items.Where(it => it.GetCustomType() == type).Cast<ICustomItem>().ToList();
	}

	public ICustomItem FindItem(int hashCode)
	{
		return _items.FirstOrDefault(it => it.IdHashCode == hashCode);
	}

	public CustomizationItem FindHead(int id)
	{
		// Ids are compared only among Head items, so the same id in another category does not
		// match.
		return FindItems(CustomizationItemTypes.Head).FirstOrDefault(it => it.GetId() == id) as CustomizationItem;
	}

	public CustomizationItem FindBody(CustomizationItem.RaceTypes race, CustomizationItem.BodyTypes bodyType)
	{
		return FindItems(CustomizationItemTypes.Body)
			.OfType<CustomizationItem>()
			.FirstOrDefault(it => it.raceType == race && it.bodyType == bodyType);
	}
}
