/*
 * Data for a mesh item: its asset path, body and race flags, whether covered body parts stay
 * visible, and blend shape weights. The size subclass picks a slim or fat mesh path.
 */
using UnityEngine;

//DRESS YOUR WRESTLER ITEM DATA

[System.Serializable]
public class CustomizationItem : BaseItem {
	public enum BodyTypes {
		None   = 0,
		/// <summary>
		/// Values are bit flags so body and race bits never overlap; the hash in
		/// CalculateIdHashCode relies on that.
		/// </summary>
		Normal = 1 << 1,
		Fat    = 1 << 2,
		Slim   = 1 << 3,
	}
	
	public enum RaceTypes {
		None = 0,
		Afro =      1 << 4,
		Caucasian = 1 << 5,
		Asian =     1 << 6,
	}
	
	public enum StatureType {
		Small,
        Normal,
        Tall
	}
	
	public string Widget3D;
	public BodyTypes bodyType;
	public RaceTypes raceType;
	public bool noHideBody;
    public float[] blendShapeWeight;

    protected override int CalculateIdHashCode() {
        // Example: Fat (4) with Asian (64) adds 10000 * 68 = 680000 to the base hash.
        return base.CalculateIdHashCode()
            + 10000 * ( (int)bodyType + (int)raceType);
    }
	
	public virtual string GetItemPath(BodyTypes bodytype) {
        return Widget3D;
	}
}

public class CustomizationItemSize : CustomizationItem {

	public string Widget3dSlim;
	public string Widget3dFat;

    /// <summary>
    /// Slim and Fat return their own paths, and any other value falls back to Widget3D.
    /// </summary>
    public override string GetItemPath(CustomizationItem.BodyTypes bodytype) {

        if (bodytype == CustomizationItem.BodyTypes.Slim) {
            return Widget3dSlim;
        }
        if (bodytype == CustomizationItem.BodyTypes.Fat) {
            return Widget3dFat;
        }
        else {
            return base.GetItemPath(bodytype);
        }
    }
}
