namespace CommonBaseItem
{
	public enum CustomizationItemTypes
	{
		Head,
		Haircut,
		Beard,
		Glass,
		Mask,
		TatooHead,
		TattoFace,
		Torso,
		TatooTorsoFront,
		TattoTorsoBack,
		Backboard,
		BackboardElbow,
		Arms,
		TattoArm,
		Elbow,
		KShorts,
		Shorts,
		Trousers,
		Knees,
		KneePliers,
		Foot,
		/// <summary>
		/// Body meshes, looked up by race and body type in AssetsManager.FindBody.
		/// </summary>
		Body
	}
}
