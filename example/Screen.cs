using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One screen's scene as its Unity scene and inspector would hold it, the input a player gives it
/// and a printout of the scene.
/// </summary>
public class Screen
{
	/// <summary>
	/// Names that Open accepts; Program lists them when the name is unknown.
	/// </summary>
	public static readonly string[] Names = { "splash", "character", "simple", "complex" };
	/// <summary>
	/// Resources folder the item catalogue loads from; both customization screens get it.
	/// </summary>
	const string AssetsPath = "Items";

	public readonly MonoBehaviour Script;

	Screen(MonoBehaviour script)
	{
		Script = script;
		// This first frame runs each active script's Start before the first printout.
		Host.Frame();
	}

	public static Screen Open(string name)
	{
		// Clears the scene, coroutines, game time and requested scene of any earlier screen, so
		// screens opened one after another do not mix.
		Host.Reset();
		switch (name)
		{
			case "splash": return new Screen(new GameObject("Splash").AddComponent<splashingscrren>());
			case "character": return new Screen(new GameObject("CharacterSelect").AddComponent<levelcharacter>());
			case "simple": return new Screen(Simple());
			case "complex": return new Screen(Complex());
		}
		// An empty or unknown name gives null, which Program reports.
		return null;
	}

	static GameObject Skeleton()
	{
		// The loaded prefab stays out of the scene; the copy joins it, and renaming drops the
		// "(Clone)" suffix so Find and the printout see plain "Skeleton".
		var skeleton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Skeleton"));
		skeleton.name = "Skeleton";
		return skeleton;
	}

	static GameObject Child(string name, GameObject parent)
	{
		var child = new GameObject(name);
		// With worldPositionStays false the child keeps its local position and scale as set.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static CustomSimpleUICntrl Simple()
	{
		var ui = new GameObject("CustomSimpleUI").AddComponent<CustomSimpleUICntrl>();
		ui.Skeleton = Skeleton();
		ui.AssetsPath = AssetsPath;
		ui.TexPlaneTorso = new GameObject("TexPlaneTorso").AddComponent<MeshRenderer>();
		ui.TexPlaneHead = new GameObject("TexPlaneHead").AddComponent<MeshRenderer>();
		foreach (var plane in new[] { ui.TexPlaneTorso, ui.TexPlaneHead })
		{
			// Each plane gets one named material so the printout lists it under the plane.
			plane.sharedMaterials = new[] { new Material(Shader.Find("Unlit/Texture")) { name = "preview" } };
		}
		return ui;
	}

	static CustomComplexUICntrl Complex()
	{
		var ui = new GameObject("CustomComplexUI").AddComponent<CustomComplexUICntrl>();
		ui.Skeleton = Skeleton();
		ui.AssetsPath = AssetsPath;
		var canvas = new GameObject("Canvas");
		var clothes = Child("Clothes", canvas);
		// The Clothes parent starts inactive, so Frame's script search skips everything below it.
		clothes.SetActive(false);
		ui.clothesPanel = Child("ClothesPanel", clothes);
		ui.headPanel = Child("HeadPanel", clothes);
		ui.legPanel = Child("LegPanel", clothes);
		ui.armPanel = Child("ArmPanel", clothes);
		ui.bodyPanel = Child("BodyPanel", canvas);
		ui.scrollViewPrefab = Resources.Load<GameObject>("UI/ScrollView");
		ui.gridPrefab = Resources.Load<GameObject>("UI/Grid");
		ui.buttonPrefab = Resources.Load<GameObject>("UI/ItemButton");
		ui.textMassValue = Child("MassText", canvas).AddComponent<Text>();
		ui.textMassValue.text = "MEDIUM";
		ui.textHeightValue = Child("HeightText", canvas).AddComponent<Text>();
		ui.textHeightValue.text = "AVERAGE";
		// Both sliders start at 1; the mass and height commands find them by name through Slide.
		Child("MassSlider", canvas).AddComponent<Slider>().value = 1;
		Child("HeightSlider", canvas).AddComponent<Slider>().value = 1;
		return ui;
	}

	public static GameObject Find(string name)
	{
		// Searches every root tree depth first in child order, inactive nodes included, and
		// returns the first name matching without regard to case, or null.
		return Host.Roots.SelectMany(root => root.GetComponentsInChildren<Transform>(true))
			.Select(t => t.gameObject)
			.FirstOrDefault(go => string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Runs one command for one frame (wait: for that much game time); false when the screen has no
	/// such command.
	/// </summary>
	public bool Run(string command)
	{
		// Example: "button Head 2" gives the words button, Head and 2; rest is the text after the
		// verb, trimmed, so "wait 0.5" gives "0.5".
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var verb = words.FirstOrDefault();
		var rest = command.Substring(Math.Min(command.Length, verb?.Length ?? 0)).Trim();
		var character = Script as levelcharacter;
		var complex = Script as CustomComplexUICntrl;
		// An empty command gives a null verb, and a verb whose when guard fails on this screen
		// falls to default, so Run returns false for both.
		switch (verb)
		{
			case "show":
				// These early returns skip the closing frame; wait, key and click advance frames
				// themselves.
				return true;
			case "wait":
				// Example: wait 0.5 runs Math.Round(0.5 * 64) = 32 frames; a bad number throws
				// FormatException, which Program prints.
				Host.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				return true;
			case "key":
				// An unknown key name makes Enum.Parse throw ArgumentException, which Program
				// prints.
				Host.KeyUp(Enum.Parse<KeyCode>(rest));
				return true;
			case "click" when Script is CustomSimpleUICntrl:
				// The label is matched against GUI.Button texts during that frame's OnGUI.
				Host.Click(rest);
				return true;
			case "pick" when character != null:
				character.selectcharacterforplay(int.Parse(rest));
				break;
			case "back" when character != null:
				character.back();
				break;
			// Exactly three words are needed: a panel prefix and a one-based index, so "button
			// Head 2" presses the second Button under HeadPanel.
			case "button" when complex != null && words.Length == 3:
				var panel = Find(words[1] + "Panel");
				// A missing panel counts as zero buttons, so every index fails the range check
				// below.
				var buttons = panel == null ? new Button[0] : panel.GetComponentsInChildren<Button>();
				int n = int.Parse(words[2]);
				// With 3 buttons, 1 to 3 pass; 0 or 4 throw FormatException naming the count.
				if (n < 1 || n > buttons.Length)
				{
					throw new FormatException(string.Format("{0} has {1} buttons", words[1], buttons.Length));
				}
				buttons[n - 1].onClick.Invoke();
				break;
			case "mass" when complex != null:
				// The slider's value is set before the handler gets the slider.
				complex.OnSliderMassValueChanged(Slide("MassSlider", rest));
				break;
			case "height" when complex != null:
				complex.OnSliderHeightValueChanged(Slide("HeightSlider", rest));
				break;
			default:
				return false;
		}
		// A frame after each direct call lets Update and coroutines react before the printout.
		Host.Frame();
		return true;
	}

	static Slider Slide(string name, string value)
	{
		// A missing name makes Find return null and this line throw; Complex creates both sliders.
		var slider = Find(name).GetComponent<Slider>();
		slider.value = float.Parse(value, CultureInfo.InvariantCulture);
		return slider;
	}

	public string Print()
	{
		var text = new StringBuilder();
		foreach (var root in Host.Roots)
		{
			Print(root.transform, string.Empty, text);
		}
		if (Script is levelcharacter)
		{
			text.AppendLine("characterchoosed: " + levelcharacter.characterchoosed);
		}
		// Stays "(none)" until a script calls LoadScene after the last Reset.
		text.AppendLine("scene asked for: " + (SceneManager.requested ?? "(none)"));
		return text.ToString();
	}

	static void Print(Transform t, string indent, StringBuilder text)
	{
		var go = t.gameObject;
		text.Append(indent).Append(go.name);
		if (!go.activeSelf)
		{
			text.Append(" (inactive)");
		}
		// Default position and scale are left out by comparing their printed text.
		if (t.localPosition.ToString() != "(0, 0, 0)")
		{
			text.Append(" position ").Append(t.localPosition);
		}
		if (t.localScale.ToString() != "(1, 1, 1)")
		{
			text.Append(" scale ").Append(t.localScale);
		}
		var rect = t as RectTransform;
		if (rect != null)
		{
			text.Append(" height ").Append(rect.rect.height);
		}
		var label = go.GetComponent<Text>();
		if (label != null)
		{
			text.Append(" text \"").Append(label.text).Append('"');
		}
		var image = go.GetComponent<Image>();
		if (image != null)
		{
			text.Append(" sprite ").Append(image.sprite?.name ?? "(none)");
		}
		var slider = go.GetComponent<Slider>();
		if (slider != null)
		{
			text.Append(" value ").Append(slider.value);
		}
		var skin = go.GetComponent<SkinnedMeshRenderer>();
		// Weights print only for meshes that declare blend shapes; unset weights print as 0.
		if (skin != null && skin.sharedMesh.blendShapeCount > 0)
		{
			text.Append(" blend shapes ").Append(string.Join(", ", Enumerable.Range(0, skin.sharedMesh.blendShapeCount).Select(skin.GetBlendShapeWeight)));
		}
		text.AppendLine();
		var renderer = go.GetComponent<Renderer>();
		// Shared materials are read, which after a read of materials are the renderer's own
		// copies, since that read replaces the array.
		foreach (var material in renderer == null ? new Material[0] : renderer.sharedMaterials)
		{
			text.Append(indent).Append("  material ").Append(material.name).Append(" [").Append(material.shader.name).Append(']');
			foreach (var property in new[] { "_MainTex", "_BumpMap" })
			{
				var texture = material.GetTexture(property);
				if (texture != null)
				{
					// Prints the layers recorded by Graphics.Blit, or the name of a texture that
					// was loaded.
					text.Append(' ').Append(property).Append(": ").Append(texture.layers);
				}
			}
			if (material.HasColor("_Color"))
			{
				text.Append(" _Color: ").Append(material.GetColor("_Color"));
			}
			text.AppendLine();
		}
		for (int i = 0; i < t.childCount; i++)
		{
			// Each level indents two more spaces.
			Print(t.GetChild(i), indent + "  ", text);
		}
	}
}
