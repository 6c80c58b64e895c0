/*
 * Builds wrestlers on a skeleton loaded from Resources with CustomDressedWrestlerBuilder. It then
 * checks the parts placed under RootItems, the bone scales set for the stature, the tattoo passes
 * in the skin textures, which body meshes are shown, the blend shapes and the materials with their
 * highlight colour.
 */
using System;
using System.IO;
using System.Linq;
using CommonBaseItem;
using UnityEngine;
using Xunit;

public class WrestlerBuildTests
{
	readonly AssetsManager _assets = new AssetsManager("Items");
	readonly GameObject _skeleton;

	public WrestlerBuildTests()
	{
		// xUnit runs the constructor once for each test, so every test resets the host and gets a
		// fresh skeleton.
		Host.Reset();
		_skeleton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Skeleton"));
	}

	Transform Find(string name)
	{
		return MeshUtil.FindChildByName(name, _skeleton.transform);
	}

	static Material[] Materials(Transform part)
	{
		return part.GetComponent<SkinnedMeshRenderer>().sharedMaterials;
	}

	[Fact]
	public void BuildsADressedWrestler()
	{
		// Head 2 is the caucasian head, so the build uses the caucasian skin and body.
		var info = new CustomInfo(_assets) { HeadId = 2, BodyType = CustomizationItem.BodyTypes.Fat, StatureType = CustomizationItem.StatureType.Tall };
		info.SetItemId(CustomizationItemTypes.TattoArm, 1);
		info.SetItemId(CustomizationItemTypes.TattoTorsoBack, 1);
		info.SetItemId(CustomizationItemTypes.TatooTorsoFront, 2);
		info.SetItemId(CustomizationItemTypes.Torso, 1);
		info.SetItemId(CustomizationItemTypes.Arms, 1);
		info.SetItemId(CustomizationItemTypes.Trousers, 1);
		// The trousers were set last, so they are the last item in ListItems and get the red
		// highlight.
		info.ListItems.Last().HilightColor = Color.red;
		var builder = new CustomDressedWrestlerBuilder(_skeleton, _assets);
		builder.Build(info);
		// A second build on the same skeleton must not add a second RootItems or duplicate parts.
		builder.Build(info);

		var roots = _skeleton.GetComponentsInChildren<Transform>(true).Where(t => t.name == "RootItems").ToList();
		Assert.Single(roots);
		// Parts are placed in this order (head, body, torso, arms, trousers), and the shirt takes
		// the fat variant to match the body.
		Assert.Equal(new[] { "Models/head_caucasian", "Models/body_caucasian_fat", "Models/torso_shirt_fat", "Models/arms_bands", "Models/trousers_short" },
			Enumerable.Range(0, roots[0].childCount).Select(i => roots[0].GetChild(i).name));

		// Tall stature scales the upper leg in y and the arm in x by 1.1, and puts C_Joints at y =
		// 0.09.
		Assert.Equal(1.1f, Find("C_RightUpLeg").localScale.y, 4);
		Assert.Equal(1.1f, Find("C_LeftArm").localScale.x, 4);
		Assert.Equal(0.09f, Find("C_Joints").localPosition.y, 4);

		var torso = Find("ch_torso");
		// The torso skin gets the back tattoo pass before the arm tattoo pass, even though the arm
		// tattoo was set first.
		Assert.Equal("skin_caucasian > Custom/DifCombine#0(_CombaineTex=tattoo_back_a) > Custom/DifCombine#0(_CombaineTex=tattoo_arm_a)",
			Materials(torso)[0].GetTexture("_MainTex").layers);
		Assert.Contains("Custom/DifCombine#3(_CombaineTex=tattoo_front_b)", Materials(Find("ch_pelvis"))[0].GetTexture("_MainTex").layers);
		// The torso mesh is hidden and the arm mesh shown. The knee mesh is also hidden.
		Assert.False(torso.gameObject.activeSelf);
		Assert.True(Find("ch_arm").gameObject.activeSelf);
		Assert.False(Find("ch_knee").gameObject.activeSelf);
		// On arms_bands, blend shape 1 is set to 60 and shape 2 to 0.
		Assert.Equal(60f, Find("arms_bands").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(1));
		Assert.Equal(0f, Find("arms_bands").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(2));

		var trousers = Materials(Find("trousers_short"));
		// The trousers' first material shares the pelvis's combined skin texture and none of their
		// materials is a Zero_skin one. Their second material carries the red highlight and the
		// mask texture, while the arm bands' second material has no _Color at all.
		Assert.Equal(Materials(Find("ch_pelvis"))[0].GetTexture("_MainTex"), trousers[0].GetTexture("_MainTex"));
		Assert.DoesNotContain(trousers, m => m.name.Contains("Zero_skin"));
		Assert.True(trousers[1].GetColor("_Color") == Color.red);
		Assert.Equal("mask", trousers[1].GetTexture("_MaskTex").name);
		Assert.False(Materials(Find("arms_bands"))[1].HasColor("_Color"));
	}

	[Fact]
	public void BuildsTheHeadOnlyWhenTheRaceHasNoSuchBody()
	{
		var log = new StringWriter();
		var stderr = Console.Error;
		// The warning goes to standard error, so the test captures it in a writer and then puts
		// the old stream back.
		Console.SetError(log);
		// Head 1 is afro, and the catalogue has no slim afro body, so only the head is built and a
		// warning is logged.
		new CustomDressedWrestlerBuilder(_skeleton, _assets).Build(new CustomInfo(_assets) { HeadId = 1, BodyType = CustomizationItem.BodyTypes.Slim });
		Console.SetError(stderr);

		Assert.Contains("Warning: inBodyParts: Body item is not found", log.ToString());
		var root = _skeleton.transform.Find("RootItems");
		Assert.Equal(1, root.childCount);
		Assert.Equal("Models/head_afro", root.GetChild(0).name);
	}
}
