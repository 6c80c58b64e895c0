/*
 * Fills one CustomInfo with random choices. The body type is fixed to Normal, the stature is a
 * random enum value, the head is a random head id, and each type in the probability table is drawn
 * on its own. Every Build call changes and returns the same CustomInfo, so types not drawn again
 * keep the ids this code gave them earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonBaseItem;

// Builds random wrestler
public class RandomDressedWrestlerBuilder {
	#region cache
	private CustomInfo _info;
    private AssetsManager _assetsManager;
	#endregion

    /// <summary>
    /// Chance per build that the type gets an item; a value of 1 means every build.
    /// </summary>
    private readonly IDictionary<CustomizationItemTypes, float> _dictProbability = new Dictionary<CustomizationItemTypes, float>()
    {
        {CustomizationItemTypes.Glass, 0.3f},
        {CustomizationItemTypes.Haircut, 0.5f},
        {CustomizationItemTypes.Beard, 0.5f},
        {CustomizationItemTypes.KShorts, 1},

        {CustomizationItemTypes.Shorts, 1},
        {CustomizationItemTypes.Knees, 1},
        {CustomizationItemTypes.Trousers, 1},
        {CustomizationItemTypes.TatooTorsoFront, 0.7f},

        {CustomizationItemTypes.TattoFace, 0.3f},
        {CustomizationItemTypes.TattoTorsoBack, 0.5f},

        {CustomizationItemTypes.Arms, 0.3f},
        {CustomizationItemTypes.TattoArm, 0.3f},

        {CustomizationItemTypes.Torso, 0.5f},
        {CustomizationItemTypes.Elbow, 0.3f},
    };

    
    #region ctor
    public RandomDressedWrestlerBuilder(AssetsManager mgr) {
        _assetsManager = mgr;
        _info = new CustomInfo(mgr);
	}
    
    public CustomInfo Build() {
		CreateBodyType();
		CreateStature();
		CreateHead();
        CreateItems();

        return _info;
    }

    public void Destroy() {
    }
    #endregion

    #region SelectId
    private void CreateBodyType() {
        _info.BodyType = CustomizationItem.BodyTypes.Normal;
    }

	private void CreateStature() {
		_info.StatureType = MeshUtil.RandomEnumValue<CustomizationItem.StatureType>();
	}

	private void CreateHead() {
        _info.HeadId = GetRandomID(CustomizationItemTypes.Head);
				
	}

    private int GetRandomID(CustomizationItemTypes type) {
        try {
            var items = _assetsManager.FindItems(type);
            // Ordering by random keys shuffles the items. On an empty list FirstOrDefault gives
            // null, GetId then throws, and the catch returns -1.
            var it = items.OrderBy(x => MeshUtil._Random.Next()).FirstOrDefault();
            return it.GetId();
        }
        catch (Exception e) {
            Debug.Log(type);
            Debug.LogException(e);
            return -1;
        }
    }
    private void CreateRandomItem(CustomizationItemTypes type) {

        int id = GetRandomID(type);
        // An id of -1 from a failed lookup is stored as it is.
        _info.SetItemId(type, id);
    }

	#endregion
    
    #region packaged

    private bool CalculateProbability(float value) {
        var random = MeshUtil._Random.NextDouble();
        // NextDouble lies in [0, 1), so a value of 1 always passes and 0.3 passes about three
        // times in ten.
        if(random < value) {
            return true;
        }
        return false;
    }

    private void CreateItems() {
        foreach(var pair in _dictProbability) {
            if (CalculateProbability(pair.Value)) {
                CreateRandomItem(pair.Key);
            }
        }
 
    }
    #endregion
}
