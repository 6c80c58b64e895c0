using UnityEngine;
using CommonBaseItem;

[System.Serializable]
public class BaseItem : ScriptableObject, ICustomItem
{
	public enum ItemSubTypes
	{
		Undefined,
		HeadSimple,
		HeadMask,
		PantsShort,
		PantsMiddle,
		PantsLong
	}

	public int id;
	public CustomizationItemTypes itemType;
	public ItemSubTypes ItemSubType = ItemSubTypes.Undefined;
	public string MaskTexture;
	public string iconUIName;

	public int GetId()
	{
		return id;
	}

	public CustomizationItemTypes GetCustomType()
	{
		return itemType;
	}

	public string GetIconUIName()
	{
		return iconUIName;
	}

	public int IdHashCode
	{
		get { return CalculateIdHashCode(); }
	}

	protected virtual int CalculateIdHashCode()
	{
		return CalculateIdHashCode(itemType, id);
	}

	/// <summary>
	/// Type and id stay apart and below 10000 (ids under 100), so CustomizationItem's 10000-scaled
	/// body and race flags never overlap them.
	/// </summary>
	public static int CalculateIdHashCode(CustomizationItemTypes type, int id)
	{
		return 100 * (int)type + id;
	}

	/// <summary>
	/// An Undefined item always shows; a head subtype only under that head dress, any other subtype
	/// only with those pants.
	/// </summary>
	public bool IsItemVisible(ItemSubTypes headDress, ItemSubTypes pants)
	{
		if (ItemSubType == ItemSubTypes.Undefined)
		{
			return true;
		}
		if (ItemSubType == ItemSubTypes.HeadSimple || ItemSubType == ItemSubTypes.HeadMask)
		{
			return ItemSubType == headDress;
		}
		return ItemSubType == pants;
	}
}
