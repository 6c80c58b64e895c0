// A plain stand-in for the Unity engine (not Unity itself): Resources reads the files under the build
// output's Resources/ folder by path without extension, each asset once. .png gives a Texture2D or a
// Sprite of the file's size; .asset is JSON naming the ScriptableObject's class and its fields;
// .prefab is JSON for a GameObject tree (child nodes, components, materials, bones by name).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string _root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

		public static Object Load(string path) { return Load<Object>(path); }

		public static T Load<T>(string path) where T : Object
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			foreach (var extension in new[] { ".asset", ".prefab", ".png" })
			{
				var file = Path.Combine(_root, path + extension);
				if (!File.Exists(file))
				{
					continue;
				}
				var key = file + (typeof(T) == typeof(Sprite) ? ":Sprite" : string.Empty);
				Object asset;
				if (!_loaded.TryGetValue(key, out asset))
				{
					_loaded[key] = asset = LoadFile(file, Path.GetFileName(path), typeof(T) == typeof(Sprite));
				}
				return asset as T;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var folder = Path.Combine(_root, path);
			if (!Directory.Exists(folder))
			{
				return new T[0];
			}
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.OrderBy(file => file, StringComparer.Ordinal)
				.Select(file => Load<T>(Path.ChangeExtension(Path.GetRelativePath(_root, file), null)))
				.Where(asset => asset != null)
				.ToArray();
		}

		/// <summary>
		/// Does nothing and returns nothing here; Unity unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object LoadFile(string file, string name, bool sprite)
		{
			if (file.EndsWith(".png"))
			{
				var bytes = File.ReadAllBytes(file);
				// Only the width and height in the PNG header are read and no pixels are loaded,
				// unlike Unity.
				int width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
				return sprite ? new Sprite { name = name } : new Texture2D(width, height, TextureFormat.ARGB32, true) { name = name };
			}
			var json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
			if (file.EndsWith(".prefab"))
			{
				return LoadPrefab(name, json);
			}
			var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(json.GetProperty("class").GetString())).First(t => t != null);
			// Made with Activator, not ScriptableObject.CreateInstance, so no Awake or OnEnable
			// runs, unlike a load in Unity.
			var asset = (ScriptableObject)Activator.CreateInstance(type);
			asset.name = name;
			foreach (var property in json.EnumerateObject())
			{
				// Only public fields are filled; Unity also fills private fields marked
				// SerializeField.
				var field = type.GetField(property.Name);
				if (field != null)
				{
					field.SetValue(asset, property.Value.Deserialize(field.FieldType, _options));
				}
			}
			return asset;
		}

		static GameObject LoadPrefab(string name, JsonElement json)
		{
			var materials = new Dictionary<string, Material>();
			JsonElement defined;
			if (json.TryGetProperty("materials", out defined))
			{
				foreach (var entry in defined.EnumerateObject())
				{
					var material = new Material(Shader.Find(entry.Value.GetProperty("shader").GetString())) { name = entry.Name };
					foreach (var texture in entry.Value.EnumerateObject().Where(p => p.Name.StartsWith("_")))
					{
						material.SetTexture(texture.Name, Load<Texture2D>(texture.Value.GetString()));
					}
					materials[entry.Name] = material;
				}
			}
			var skins = new List<KeyValuePair<SkinnedMeshRenderer, JsonElement>>();
			var root = LoadNode(name, json, materials, skins);
			var transforms = root.GetComponentsInChildren<Transform>(true);
			foreach (var skin in skins)
			{
				skin.Key.bones = skin.Value.GetProperty("bones").EnumerateArray().Select(bone => transforms.First(t => t.name == bone.GetString())).ToArray();
				skin.Key.rootBone = transforms.First(t => t.name == skin.Value.GetProperty("rootBone").GetString());
			}
			// A prefab is an asset, not part of the scene.
			foreach (var transform in transforms)
			{
				Host.objects.Remove(transform.gameObject);
			}
			return root;
		}

		static GameObject LoadNode(string name, JsonElement json, Dictionary<string, Material> materials, List<KeyValuePair<SkinnedMeshRenderer, JsonElement>> skins)
		{
			JsonElement value;
			var go = json.TryGetProperty("RectTransform", out value)
				? new GameObject(name, new RectTransform { sizeDelta = new Vector2(value[0].GetSingle(), value[1].GetSingle()) })
				: new GameObject(name);
			if (json.TryGetProperty("SkinnedMeshRenderer", out value))
			{
				JsonElement count;
				var skin = go.AddComponent<SkinnedMeshRenderer>();
				skin.sharedMesh = new Mesh { name = name, blendShapeCount = value.TryGetProperty("blendShapes", out count) ? count.GetInt32() : 0 };
				skin.sharedMaterials = value.GetProperty("materials").EnumerateArray().Select(m => materials[m.GetString()]).ToArray();
				skins.Add(new KeyValuePair<SkinnedMeshRenderer, JsonElement>(skin, value));
			}
			if (json.TryGetProperty("Image", out value))
			{
				go.AddComponent<UI.Image>().sprite = Load<Sprite>(value.GetString());
			}
			if (json.TryGetProperty("Button", out value))
			{
				go.AddComponent<UI.Button>();
			}
			if (json.TryGetProperty("children", out value))
			{
				foreach (var child in value.EnumerateArray())
				{
					LoadNode(child.GetProperty("name").GetString(), child, materials, skins).transform.SetParent(go.transform, false);
				}
			}
			return go;
		}
	}
}
