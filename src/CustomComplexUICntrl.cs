/*
 * Builds a uGUI item picker for the wrestler customizer. After the base controller has created the
 * first wrestler, each panel gets one scroll view, filled with a grid of icon buttons for each
 * item type assigned to that panel. A button click, or a change on the mass or height slider,
 * writes into the shared _currentInfo and then calls BuildCurrentWrestler to rebuild the model.
 * Panels are built once, on start, from whatever the assets manager lists at that moment.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomComplexUICntrl : CustomizationController
{
	public enum ClothesPanel
	{
		HeadPanel = 1,
		TorsoPanel = 2,
		ArmPanel = 3,
		LegPanel = 4
	}

	public GameObject clothesPanel;
	public GameObject headPanel;
	public GameObject legPanel;
	public GameObject armPanel;
	public GameObject bodyPanel;
	public GameObject scrollViewPrefab;
	public GameObject gridPrefab;
	public GameObject buttonPrefab;
	public Text textHeightValue;
	public Text textMassValue;

	/// <summary>
	/// The base call must run first, because it creates _assetsManager and _currentInfo, which the
	/// panel builders and button handlers read. The clothes panel's parent is activated only after
	/// every scroll view has been attached.
	/// </summary>
	protected override void InitOnStart()
	{
		base.InitOnStart();
		
		InitBodyPanel();
		InitClothesPanel();

		clothesPanel.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Adds one icon button for an item. Items whose icon sprite cannot be loaded from Resources
	/// get no button. The id is copied into a local so that the click listener keeps this item's
	/// value. Any failure is logged, and only this button is skipped.
	/// </summary>
	void InstantiateButton(ICustomItem it, GameObject grid, CommonBaseItem.CustomizationItemTypes type)
	{
		try
		{   
			var spr = Resources.Load<Sprite>(it.GetIconUIName());
			if(null == spr)
			{
				return;
			}
			
			var button = GameObject.Instantiate<GameObject>(buttonPrefab);
			button.transform.SetParent(grid.transform);
			var img = button.transform.Find("Image").GetComponent<Image>();
			img.sprite = spr;
			
			var b = button.GetComponent<Button>();
			var id = it.GetId();
			
			b.onClick.AddListener(()=> OnButton(id, type));
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Grows the content height to fit the buttons: three per row, 100 units per row, plus 20 of
	/// padding. For example, 7 buttons give 2 full rows and a leftover of 1, so 3 rows, and 320 is
	/// added to the current height. The count passed in includes items that later get no button
	/// because their sprite is missing.
	/// </summary>
	void ChangeContentSize(GameObject content, int buttonNum)
	{
		// grid of 3 items in line
		const int INLINE_ITEMS = 3;
		var lines = buttonNum/INLINE_ITEMS;
		var leftover = buttonNum%INLINE_ITEMS;
		
		if(leftover > 0)
		{
			++lines;
		}

		var rect = content.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.rect.width, rect.rect.height + lines*100 + 20f);
	}

	/// <summary>
	/// Runs once per item type, so each type adds its own grid and its own height to the shared
	/// scroll content.
	/// </summary>
	void InstantiateButtons(GameObject parent, CommonBaseItem.CustomizationItemTypes type)
	{
		var content = GameObject.Instantiate(gridPrefab);
		var items = _assetsManager.FindItems(type);
		ChangeContentSize(parent, items.Count);

		foreach (var it in items)
		{
			InstantiateButton(it, content, type);
		}

		content.transform.SetParent(parent.transform);
	}
	
	/// <summary>
	/// Zeroes the height so that the per-type calls to ChangeContentSize start from nothing.
	/// </summary>
	void ResetContentHeight(GameObject content)
	{
		var rect = content.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.rect.width, 0);
	}
	
	void InitClothesPanel()
	{
		InitTorsoPanel();
		InitHeadPanel();
		InitArmPanel();
		InitLegPanel();
	}

	/// <summary>
	/// The content group is looked up by its path inside the prefab; if it is missing, the lookup
	/// throws and CreatePanel logs it.
	/// </summary>
	GameObject CreateScrollView(out GameObject group)
	{
		var scrollView = GameObject.Instantiate<GameObject>(scrollViewPrefab);
		group = scrollView.transform.Find("ScrollRect/VertGroup").gameObject;
		ResetContentHeight(group);
		
		return scrollView;
	}

	/// <summary>
	/// Any failure while building a panel is logged, and that panel is left without its scroll
	/// view.
	/// </summary>
	void CreatePanel(IEnumerable<CommonBaseItem.CustomizationItemTypes> types, Transform parent)
	{
		try
		{
			GameObject scrollViewGroup;
			var scrollView = CreateScrollView(out scrollViewGroup);
			
			foreach(var type in types)
			{
				InstantiateButtons(scrollViewGroup, type);	
			}

			// Passing false to SetParent keeps local values, so this position, set while the view
			// has no parent, becomes a (15, 5, 0) offset inside the panel.
			scrollView.transform.position = new Vector3(15f, 5f, 0f);
			scrollView.transform.SetParent(parent.transform, false);
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}
	
	/// <summary>
	/// The body panel lists only Head items, which OnButton stores in HeadId rather than in the
	/// item list.
	/// </summary>
	void InitBodyPanel()
	{
		CommonBaseItem.CustomizationItemTypes[] headClothes = new CommonBaseItem.CustomizationItemTypes[]
		{
			CommonBaseItem.CustomizationItemTypes.Head
		};	
		
		CreatePanel(headClothes, bodyPanel.transform);
	}
	
	void InitTorsoPanel()
	{
		CommonBaseItem.CustomizationItemTypes[] torsoClothes = new CommonBaseItem.CustomizationItemTypes[]
		{
			CommonBaseItem.CustomizationItemTypes.Torso,
			CommonBaseItem.CustomizationItemTypes.TatooTorsoFront,
			CommonBaseItem.CustomizationItemTypes.TattoTorsoBack
		};

		CreatePanel(torsoClothes, clothesPanel.transform);
	}

	void InitHeadPanel()
	{
		CommonBaseItem.CustomizationItemTypes[] headClothes = new CommonBaseItem.CustomizationItemTypes[]
		{
			CommonBaseItem.CustomizationItemTypes.Haircut,
			CommonBaseItem.CustomizationItemTypes.Beard,
			CommonBaseItem.CustomizationItemTypes.Glass,
			CommonBaseItem.CustomizationItemTypes.TattoFace
		};
		
		CreatePanel(headClothes, headPanel.transform);
	}
	
	void InitArmPanel()
	{
		CommonBaseItem.CustomizationItemTypes[] armClothes = new CommonBaseItem.CustomizationItemTypes[]
		{
			CommonBaseItem.CustomizationItemTypes.TattoArm,
			CommonBaseItem.CustomizationItemTypes.Arms,
			CommonBaseItem.CustomizationItemTypes.Elbow
		};
		
		CreatePanel(armClothes, armPanel.transform);
	}

	void InitLegPanel()
	{
		CommonBaseItem.CustomizationItemTypes[] legClothes = new CommonBaseItem.CustomizationItemTypes[]
		{
			CommonBaseItem.CustomizationItemTypes.Trousers
		};

		CreatePanel(legClothes, legPanel.transform);
	}

	/// <summary>
	/// SetItemId replaces any item of the same type, and an id of zero or less clears that type.
	/// </summary>
	public void OnButton(int itemID, CommonBaseItem.CustomizationItemTypes type)
	{
		try
		{
			if(type == CommonBaseItem.CustomizationItemTypes.Head)
			{
				_currentInfo.HeadId = itemID;
			}
			else
			{
				_currentInfo.SetItemId(type, itemID);
			}
			
			BuildCurrentWrestler();
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}
	
	/// <summary>
	/// Slider values 0 and 1 map to the first two options, and every other value, negative ones
	/// included, falls to the last; the three converters below follow the same rule.
	/// </summary>
	CustomizationItem.BodyTypes ValueToBodyType(int value)
	{
		if(value == 0)
			return CustomizationItem.BodyTypes.Slim;
		else if(value == 1)
			return CustomizationItem.BodyTypes.Normal;
		else
			return CustomizationItem.BodyTypes.Fat;
	}
	
	CustomizationItem.StatureType ValueToStatureType(int value)
	{
		if(value == 0)
			return CustomizationItem.StatureType.Small;
		else if(value == 1)
			return CustomizationItem.StatureType.Normal;
		else
			return CustomizationItem.StatureType.Tall;
	}
	
	string  ValueToMassText(int value)
	{
		if(value == 0)
			return "LIGHT";
		else if(value == 1)
			return "MEDIUM";
		else
			return "HEAVY";
	}
	
	string ValueToHeightText(int value)
	{
		if(value == 0)
			return "SHORT";
		else if(value == 1)
			return "AVERAGE";
		else
			return "TALL";
	}

	/// <summary>
	/// The slider value is truncated to an int, so 1.7 counts as 1. The label and body type are
	/// updated before the rebuild.
	/// </summary>
	public void OnSliderMassValueChanged (Slider slider)
	{
		textMassValue.text = ValueToMassText((int)slider.value);
		_currentInfo.BodyType = ValueToBodyType((int)slider.value);
		BuildCurrentWrestler();
	}

	public void OnSliderHeightValueChanged(Slider slider)
	{
		textHeightValue.text = ValueToHeightText((int)slider.value);
		_currentInfo.StatureType = ValueToStatureType((int)slider.value);
		BuildCurrentWrestler();
	}
}
