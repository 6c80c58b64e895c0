/*
 * Holds one wrestler's look: the head id, body, race, stature and the two subtype choices, plus a
 * list of entries that each keep an item hash code and a highlight color. Entries resolve to items
 * through the AssetsManager on demand and cache the result. SetItemId keeps at most one entry per
 * item type, and it may switch the head dress or pants subtype so that the new item can be shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CustomInfo
{
	public class DataItem
	{
		/// <summary>
		/// Setting the hash clears the cached item, so the next FindItem looks it up again.
		/// </summary>
		public int HashCode
		{
			get { return _hashCode; }
			set 
			{ 
				_hashCode = value;
				ResetCache();
			}
		}
		
		public Color32 HilightColor;
		int _hashCode;
		ICustomItem _cacheItem;

		void ResetCache()
		{
			_cacheItem = null;
		}

		public DataItem(int hashCode) : this()
		{
			_hashCode = hashCode;
		}

		public DataItem(int hashCode, Color color) : this(hashCode)
		{
			HilightColor = color;
		}

		DataItem()
		{
			HilightColor = Color.white;
		}

		/// <summary>
		/// A null lookup is not cached, so an item that cannot be found is searched for again on
		/// every call.
		/// </summary>
		public ICustomItem FindItem(AssetsManager mgr)
		{
			if (_cacheItem == null)
			{
				_cacheItem = mgr.FindItem(_hashCode);
			}

			return _cacheItem;
		}

	}
	
	readonly List<DataItem> _lstItems;
	AssetsManager _assetsManager;

	public int HeadId;
	public CustomizationItem.BodyTypes BodyType = CustomizationItem.BodyTypes.Normal;
	public CustomizationItem.RaceTypes RaceType = CustomizationItem.RaceTypes.Caucasian;
	public CustomizationItem.StatureType StatureType = CustomizationItem.StatureType.Normal;
	public BaseItem.ItemSubTypes PantsType = BaseItem.ItemSubTypes.PantsShort;
	public BaseItem.ItemSubTypes HeadDressType = BaseItem.ItemSubTypes.HeadSimple;

	public CustomInfo(AssetsManager mgr)
	{
		_assetsManager = mgr;
		_lstItems = new List<DataItem>();
	}

	public List<DataItem> ListItems
	{
		get { return _lstItems; }
	}

	public ICustomItem FindItemByType(CommonBaseItem.CustomizationItemTypes type)
	{
		return _lstItems
			.Select(d => d.FindItem(_assetsManager))
				.FirstOrDefault(it => it.GetCustomType() == type);
	}
	
	/// <summary>
	/// Entries whose item cannot be resolved are kept, since their type cannot be read.
	/// </summary>
	public void RemoveItemsType(CommonBaseItem.CustomizationItemTypes type)
	{
		_lstItems.RemoveAll(it => 
		                    			it.FindItem(_assetsManager) != null &&
		                    			it.FindItem(_assetsManager).GetCustomType() == type);
	}

	/// <summary>
	/// The old item of this type is removed before the id check, so an id of zero or less just
	/// clears the type. An id that resolves to no item also leaves the type empty.
	/// </summary>
	public void SetItemId(CommonBaseItem.CustomizationItemTypes type, int id)
	{
		try
		{
			RemoveItemsType(type);
			if (id <= 0)
			{
				return;
			}

			var hashCode = BaseItem.CalculateIdHashCode(type, id);
			var newItem = new DataItem(hashCode);
			
			if(newItem.FindItem(_assetsManager) == null)
			{
				return;
			}

			_lstItems.Add(newItem);

			// If the item is a BaseItem that is hidden under the current head dress or pants
			// setting, its own subtype is adopted so that it shows.
			var bi = newItem.FindItem(_assetsManager) as BaseItem;
			if(bi && !bi.IsItemVisible(HeadDressType, PantsType))
			{
				SetCategory(bi.ItemSubType);
			}
			
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// HeadSimple and HeadMask set the head dress; any other defined subtype is taken as a pants
	/// type.
	/// </summary>
	public void SetCategory(BaseItem.ItemSubTypes itemSubTypes)
	{
		if(itemSubTypes == BaseItem.ItemSubTypes.Undefined)
		{
			return;
		}
		
		if(itemSubTypes == BaseItem.ItemSubTypes.HeadSimple ||
		   itemSubTypes == BaseItem.ItemSubTypes.HeadMask)
		{
			HeadDressType = itemSubTypes;
		}
		else
		{
			PantsType = itemSubTypes;
		}
	}
}
