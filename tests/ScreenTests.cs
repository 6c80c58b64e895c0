/*
 * Drives whole screens through Screen.Open and scripted Run commands (wait, pick, back, key,
 * click, button, mass, height). It then checks the scene the screen requested, the static
 * character choice, and the wrestler parts and textures built under the skeleton.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Names of the children under RootItems, which are the model parts the builder has put on the
	/// wrestler.
	/// </summary>
	static string[] Built()
	{
		var root = Screen.Find("RootItems").transform;
		return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).name).ToArray();
	}

	static Transform Part(string name)
	{
		return Screen.Find(name).transform;
	}

	[Fact]
	public void SplashAsksForTheMenuAfterThreeSeconds()
	{
		var screen = Screen.Open("splash");
		// 2.9 seconds is not enough. After another 0.1 the total reaches three seconds and the
		// menu scene is requested.
		screen.Run("wait 2.9");
		Assert.Null(SceneManager.requested);
		screen.Run("wait 0.1");
		Assert.Equal("mainmenue", SceneManager.requested);
	}

	[Fact]
	public void CharacterScreenKeepsThePickAndLeavesOnBackAndEscape()
	{
		var screen = Screen.Open("character");
		// A pick is only stored in the static levelcharacter.characterchoosed. The scene changes
		// only on back or Escape, and both go to LevelScene.
		screen.Run("pick 2");
		Assert.Equal(2, levelcharacter.characterchoosed);
		Assert.Null(SceneManager.requested);
		screen.Run("back");
		Assert.Equal("LevelScene", SceneManager.requested);

		Screen.Open("character").Run("key Escape");
		Assert.Equal("LevelScene", SceneManager.requested);
	}

	[Fact]
	public void SimpleScreenStartsUndressedAndRebuildsOnClicks()
	{
		var screen = Screen.Open("simple");
		// The screen starts undressed: no torso, hair or beard parts.
		Assert.DoesNotContain(Built(), name => name.Contains("torso") || name.Contains("hair") || name.Contains("beard"));
		var torso = Part("ch_torso").GetComponent<Renderer>().sharedMaterials[0].GetTexture("_MainTex");
		// The torso and pelvis textures have no " > " in their layers, so no combine pass has run
		// yet. The TexPlaneTorso preview shows the very same torso texture object.
		Assert.DoesNotContain(">", torso.layers + Part("ch_pelvis").GetComponent<Renderer>().sharedMaterials[0].GetTexture("_MainTex").layers);
		Assert.Same(torso, Screen.Find("TexPlaneTorso").GetComponent<Renderer>().sharedMaterials[0].GetTexture("_MainTex"));

		screen.Run("click Torso Next");
		Assert.Contains("Models/torso_shirt", Built());
		// Changing the mass swaps both the body and the shirt already worn to their _fat variants.
		screen.Run("click Body Mass Next");
		Assert.Contains("Models/torso_shirt_fat", Built());
		Assert.Contains(Built(), name => name.EndsWith("_fat") && name.StartsWith("Models/body_"));
	}

	[Fact]
	public void ComplexScreenMakesButtonsAndDressesFromThemAndTheSliders()
	{
		var screen = Screen.Open("complex");
		Assert.True(Screen.Find("Clothes").activeSelf);
		// Counts the buttons made in each panel: Clothes 6, Head 7, Leg 2, Arm 3, Body 2.
		var buttons = new[] { "Clothes", "Head", "Leg", "Arm", "Body" }.Select(p => Screen.Find(p + "Panel").GetComponentsInChildren<Button>().Length);
		Assert.Equal(new[] { 6, 7, 2, 3, 2 }, buttons);
		Assert.Equal(360f, ((RectTransform)Screen.Find("ArmPanel").transform.Find("ScrollView(Clone)/ScrollRect/VertGroup")).rect.height);

		screen.Run("button clothes 2");
		Assert.Contains("Models/torso_vest", Built());
		// Body button 1 picks the afro head and button 2 the caucasian one.
		screen.Run("button body 1");
		Assert.Contains("Models/head_afro", Built());
		screen.Run("button body 2");
		Assert.Contains("Models/head_caucasian", Built());

		// Mass 2 shows HEAVY and selects the fat body. Height 0 shows SHORT and scales the upper
		// leg to 0.9 in y.
		screen.Run("mass 2");
		Assert.Equal("HEAVY", Screen.Find("MassText").GetComponent<Text>().text);
		Assert.Contains("Models/body_caucasian_fat", Built());
		screen.Run("height 0");
		Assert.Equal("SHORT", Screen.Find("HeightText").GetComponent<Text>().text);
		Assert.Equal(0.9f, Part("C_RightUpLeg").localScale.y, 4);
	}
}
