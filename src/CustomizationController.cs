/*
 * Base MonoBehaviour for the wrestler customizer. On Start it creates the assets manager and a
 * builder bound to the Skeleton, makes a random wrestler, strips several of its item types, and
 * builds it. Each helper below changes _currentInfo and then calls BuildCurrentWrestler, which
 * subclasses override to add work after the build.
 */
using UnityEngine;

public class CustomizationController : MonoBehaviour
{
	public GameObject Skeleton;
	protected CustomDressedWrestlerBuilder _builderWrestler;
	protected CustomInfo _currentInfo;
	public string AssetsPath;
	protected AssetsManager _assetsManager;
	
	void Start()
	{
		InitOnStart();
	}

	/// <summary>
	/// Subclasses override this and call it first, since it creates every shared field they use.
	/// </summary>
	protected virtual void InitOnStart()
	{
		_assetsManager = new AssetsManager(AssetsPath);
		_builderWrestler = new CustomDressedWrestlerBuilder(Skeleton, _assetsManager);
		CreateRandomWrestler();
		WithoutRTT();
		BuildCurrentWrestler();
	}

	protected void CreateRandomWrestler()
	{
		_currentInfo = new RandomDressedWrestlerBuilder(_assetsManager).Build();
	}

	/// <summary>
	/// Only Torso and KShorts entries are removed; other items remain.
	/// </summary>
	protected void UndressCurrentWrestler()
	{
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.Torso);
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.KShorts);		
	}
	
	protected void WithoutRTT()
	{
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.Torso);
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.TattoArm);
	    _currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.TatooTorsoFront);		
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.TattoTorsoBack);
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.Haircut);
		_currentInfo.RemoveItemsType(CommonBaseItem.CustomizationItemTypes.Beard);
	}

	protected void BuildRandomWrestler()
	{
		CreateRandomWrestler();
		BuildCurrentWrestler();	
	}

	protected void BuildUndressedWrestler()
	{
		UndressCurrentWrestler();
		BuildCurrentWrestler();	
	}

	/// <summary>
	/// Each list entry gets its own color from MeshUtil's fixed palette; HeadId and the body
	/// settings are unchanged.
	/// </summary>
	protected void RandomColor()
	{
		foreach (var data in _currentInfo.ListItems)
		{
			data.HilightColor = MeshUtil.GetRandomColor();	
		}
		
		BuildCurrentWrestler();
	}
	protected virtual void BuildCurrentWrestler()
	{
		_builderWrestler.Build(_currentInfo);
	}
}
