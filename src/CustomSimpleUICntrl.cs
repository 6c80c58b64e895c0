/*
 * Drives the customizer from a column of immediate-mode GUI buttons. Each button randomizes,
 * undresses, or steps one attribute or item type to its next value, then rebuilds the wrestler.
 * After every rebuild, the main textures of the torso and head-tattoo body parts are copied onto
 * two preview mesh renderers, so the composed textures can be viewed flat.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomSimpleUICntrl : CustomizationController
{
	public MeshRenderer TexPlaneTorso;
	public MeshRenderer TexPlaneHead;

	/// <summary>
	/// Returns the item after the given one in list order, matched by reference. When the given
	/// item is last, absent or null, it wraps to items[0], so the list must hold at least one item.
	/// </summary>
	ICustomItem FindNextItem(IList<ICustomItem> items, ICustomItem item)
	{
		bool next = false;
		foreach (var it in items)
		{
			if (next)
			{
				return it;
			}
				
			if (ReferenceEquals(it, item))
			{
				next = true;
			}
		}		
		
		return items[0];
	}

	/// <summary>
	/// For example, with haircuts A, B and C and B currently worn, C is chosen; with C worn, A is
	/// chosen.
	/// </summary>
	void NextItem(CommonBaseItem.CustomizationItemTypes type)
	{
		var item = _currentInfo.FindItemByType(type);
		var items = _assetsManager.FindItems(type);
		var next  = FindNextItem(items, item);

		_currentInfo.SetItemId(type, next.GetId());
		
		BuildCurrentWrestler();
	}

	/// <summary>
	/// Cycles Normal, Fat, Slim; any other value goes to Normal.
	/// </summary>
	void NextMass()
	{
		if(_currentInfo.BodyType == CustomizationItem.BodyTypes.Normal)
		{
			_currentInfo.BodyType = CustomizationItem.BodyTypes.Fat;
		}
		else if(_currentInfo.BodyType == CustomizationItem.BodyTypes.Fat)
		{
			_currentInfo.BodyType = CustomizationItem.BodyTypes.Slim;
		}
		else
		{
			_currentInfo.BodyType = CustomizationItem.BodyTypes.Normal;
		}

		BuildCurrentWrestler();
	}

	/// <summary>
	/// Cycles Normal, Tall, Small; any other value goes to Normal.
	/// </summary>
	void NextHeight()
	{
		if(_currentInfo.StatureType == CustomizationItem.StatureType.Normal)
		{
			_currentInfo.StatureType = CustomizationItem.StatureType.Tall;
		}
		else if(_currentInfo.StatureType == CustomizationItem.StatureType.Tall)
		{
			_currentInfo.StatureType = CustomizationItem.StatureType.Small;
		}
		else
		{
			_currentInfo.StatureType = CustomizationItem.StatureType.Normal;
		}

		BuildCurrentWrestler();
	}

	/// <summary>
	/// Cycles Middle, Long, Short; Short and any other value go to Middle.
	/// </summary>
	void NextPants()
	{
		if(_currentInfo.PantsType == BaseItem.ItemSubTypes.PantsMiddle)
		{
			_currentInfo.PantsType = BaseItem.ItemSubTypes.PantsLong;
		}
		else if(_currentInfo.PantsType == BaseItem.ItemSubTypes.PantsLong)
		{
			_currentInfo.PantsType = BaseItem.ItemSubTypes.PantsShort;
		}
		else
		{
			_currentInfo.PantsType = BaseItem.ItemSubTypes.PantsMiddle;
		}

		BuildCurrentWrestler();
	}

	/// <summary>
	/// Only the first body part of each type is read. If a lookup yields nothing, the failure is
	/// logged and that preview keeps its old texture.
	/// </summary>
	protected override void BuildCurrentWrestler()
	{
		base.BuildCurrentWrestler();
		try
		{
			var objs = _builderWrestler.FindBodyParts(CommonBaseItem.CustomizationItemTypes.Torso);
			var rend = objs[0].GetComponent<SkinnedMeshRenderer>();
			TexPlaneTorso.material.SetTexture("_MainTex", rend.material.GetTexture("_MainTex"));
			var objs2 = _builderWrestler.FindBodyParts(CommonBaseItem.CustomizationItemTypes.TatooHead);
			var rend2 = objs2[0].GetComponent<SkinnedMeshRenderer>();
			TexPlaneHead.material.SetTexture("_MainTex", rend2.material.GetTexture("_MainTex"));
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// OnGUI runs on every GUI event, so the layout is recomputed each time from these fixed
	/// values.
	/// </summary>
	void OnGUI()
	{
		int space = 30;
		int h = 25;
		int y = 10;
		int width = 120;

		if(GUI.Button(new Rect(10, y, width, h), "Random Wrestler"))
		{
			BuildRandomWrestler();
		}

		if(GUI.Button(new Rect(10, y + space, width, h), "Random Color"))
		{
			RandomColor();
		}

		// The second group starts at y = 100, and each later button adds space to y before
		// drawing, so they sit at 130, 160 and so on.
		y = 100;
		if(GUI.Button(new Rect(10, y, width, h), "Undressed"))
		{
			BuildUndressedWrestler();
		}

		if(GUI.Button(new Rect(10, y += space, width, h), "Body Mass Next"))
		{
			NextMass();
		}

		if(GUI.Button(new Rect(10, y += space, width, h), "Body Height Next"))
		{
			NextHeight();
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Haircut Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.Haircut);
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Beard Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.Beard);
		}

		if(GUI.Button(new Rect(10, y += space, width, h), "Torso Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.Torso);
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Tatoo Face Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.TattoFace);
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Tatoo Front Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.TatooTorsoFront);
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Tatoo Back Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.TattoTorsoBack);
		}
		
		if(GUI.Button(new Rect(10, y += space, width, h), "Tatoo Arms Next"))
		{
			NextItem(CommonBaseItem.CustomizationItemTypes.TattoArm);
		}

		if(GUI.Button(new Rect(10, y += space, width, h), "Pants Next"))
		{
			NextPants();
		}
	}
}
