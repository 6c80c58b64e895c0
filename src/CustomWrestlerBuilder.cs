/*
 * Builds the bare wrestler. It removes any earlier RootItems object and creates a new one under
 * the skeleton. It then loads the head, then a body matching the head's race and the info's body
 * type, and scales the skeleton for the stature. The head and body transforms and the info stay
 * cached for derived builders.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonBaseItem;

// Builds wrestler from CustomInfo
public class CustomWrestlerBuilder : WrestlerBuilder {
	#region statures

	/// <summary>
	/// Ratio handed to ChangeCharacterHeight; Normal leaves the bones at scale 1.
	/// </summary>
	readonly IDictionary<CustomizationItem.StatureType, float> _dictStatureRatios = new Dictionary<CustomizationItem.StatureType, float> {
		{CustomizationItem.StatureType.Small, 0.9f},
		{CustomizationItem.StatureType.Normal, 1f},
		{CustomizationItem.StatureType.Tall, 1.1f}
	};

	#endregion

	protected AssetsManager _assetsManager;
	#region cache
	protected Transform _cacheHead;
	protected Transform _cacheBody;
    protected Transform _root;
    protected CustomInfo _info;
	#endregion


	#region ctor
	private const string kRootName = "RootItems";

	public CustomWrestlerBuilder(GameObject skeleton, AssetsManager mgr) : base(skeleton) {
		_assetsManager = mgr;
	}

    public override void Destroy() {
		Transform[] trans = _skeleton.GetComponentsInChildren<Transform>();
		foreach (Transform tran in trans ) {
			if (tran.name.Equals(kRootName)) {
				GameObject obj = tran.gameObject;
				// Object.Destroy takes effect at the end of the frame, so the object is
				// deactivated first to disappear at once.
				obj.SetActive(false);
				Object.Destroy(obj);
			}
		}
	}

    public override void Build(CustomInfo info) {
		try {
            _info = info;

			Destroy();

			//root is the parent game object of cloth
			_root = new GameObject(kRootName).transform;
            _root.parent = _skeleton.transform;

            //head build
            CustomizationItem headItem = _assetsManager.FindHead( _info.HeadId );
			// A missing head is only logged. headItem.Widget3D then throws, and the catch ends the
			// build with an empty root.
			if (null == headItem) {
                Debug.LogError(string.Format("BuildWrestler: Head item is not found. race:{0}, type:{1}",
					_info.RaceType, _info.BodyType));
			}

            _cacheHead = CombineMesh(headItem.Widget3D, false, headItem).transform;
			_cacheHead.parent = _root;

            //body build
            CustomizationItem bodyItem = _assetsManager.FindBody(headItem.raceType, _info.BodyType);
			if (null == bodyItem) {
                Debug.LogWarning(string.Format("inBodyParts: Body item is not found. race:{0}, type:{1}",
					_info.RaceType, _info.BodyType));
                return;
            }

            _cacheBody = CombineMesh(bodyItem.Widget3D, false, bodyItem).transform;
			_cacheBody.parent = _root;

            // set a character scale size
			float r = _dictStatureRatios[_info.StatureType];
			ChangeCharacterHeight(r);
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
	}
	#endregion
}
