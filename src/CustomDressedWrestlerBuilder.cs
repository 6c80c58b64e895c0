/*
 * Dresses a wrestler after the base builder has made the head and body. Each entry of the info's
 * item list is resolved twice: first as a texture overlay and then as a mesh item, and each pass
 * skips entries of the other kind. Overlays are grouped per body-part object, sorted by zOrder and
 * handed to a TextureCombiner together with that part's material. Mesh items are loaded for the
 * body type and parented under the shared root. They hide or keep the parts they cover, take the
 * body's skin material and get an optional tint.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonBaseItem;

// Builds wrestler from CustomInfo
public class CustomDressedWrestlerBuilder : CustomWrestlerBuilder {

	/// <summary>
	/// Names of body-mesh children that an item type covers. Mesh items hide these parts and take
	/// their skin material, and texture items overlay onto them. Types missing here fall to the
	/// head rules in FindBodyParts or get no part.
	/// </summary>
	private readonly IDictionary<CustomizationItemTypes, ICollection<string>> _kDictPartNames =
		new Dictionary<CustomizationItemTypes, ICollection<string>>{
			{CustomizationItemTypes.Elbow, new List<string> {"ch_elbow"}},
			{CustomizationItemTypes.Foot, new List<string> {"ch_foot", "ch_shin"}},
			{CustomizationItemTypes.Arms, new List<string> {"ch_arm"}},
			{CustomizationItemTypes.TattoArm, new List<string> {"ch_torso"}},
			{CustomizationItemTypes.Knees, new List<string> {"ch_knee"}},
			{CustomizationItemTypes.TatooTorsoFront, new List<string> {"ch_pelvis"}},
			{CustomizationItemTypes.Trousers, new List<string> {"ch_pelvis", "ch_knee"}},
			{CustomizationItemTypes.KneePliers, new List<string> {"ch_pelvis", "ch_shin", "ch_knee"}},
			{CustomizationItemTypes.TattoTorsoBack, new List<string> {"ch_torso"}},
			{CustomizationItemTypes.Torso, new List<string> {"ch_torso"}},
			{CustomizationItemTypes.Backboard, new List<string> {"ch_torso"}},
			{CustomizationItemTypes.BackboardElbow, new List<string> {"ch_torso", "ch_elbow"}},
		};

    /// <summary>
    /// Overlays per body-part object, kept in ascending zOrder and emptied by Destroy.
    /// </summary>
    private Dictionary<GameObject,List<TextureItem>> dictTextureItemsProps = new Dictionary<GameObject,List<TextureItem>>();

	#region ctor
	public CustomDressedWrestlerBuilder(GameObject skeleton, AssetsManager mgr):
        base(skeleton, mgr) { }

    public override void Build(CustomInfo info) {
        // base.Build calls the virtual Destroy, so the override below empties
        // dictTextureItemsProps before new overlays are collected.
        base.Build(info);

        // Overlays go first, so ApplySourceMaterial later reads body-part materials that
        // TextureCombiner has already been given.
        BuildTextureItems();
        BuildItems();

        Resources.UnloadUnusedAssets();
	}

    public override void Destroy() {
        base.Destroy();

        dictTextureItemsProps.Clear();
    }
    #endregion

    #region Item
	private void BuildItems() {
		try {
            // An exception from FindItem ends the loop and the remaining items are not built.
            // Failures inside BuildItem are caught there, and the loop goes on.
            foreach(CustomInfo.DataItem it in _info.ListItems) {

                BuildItem(it.FindItem(_assetsManager), it.HilightColor);
            }
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
	}
	
	private void BuildItem(ICustomItem baseit, Color32 color) {
        try {
            CustomizationItem it = baseit as CustomizationItem;
            if (null == it) {
                return;
            }
            
            // Visibility depends on the head-dress and pants types, so a listed item may not be
            // drawn.
            if (!it.IsItemVisible(_info.HeadDressType, _info.PantsType)) {
                return;
            }
            
            string itemPath = it.GetItemPath(_info.BodyType);
            // If the path is not found, CombineMesh returns null and the next line throws. The
            // catch logs it and the item is skipped.
            GameObject item_obj = CombineMesh(itemPath, false, it);
            item_obj.transform.parent = _root;
            
            IList<GameObject> root_list = FindBodyParts(it.GetCustomType());
            foreach(GameObject root in root_list) {
                // Covered parts are hidden unless the item sets noHideBody. With several parts,
                // ApplySourceMaterial runs once per part on the same item.
                root.SetActive(it.noHideBody);
                ApplySourceMaterial(item_obj, root);
            }
            
            ApplyItemColor(item_obj, color, it);
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
	}
	
	private void ApplyItemColor(GameObject go, Color32 color32, BaseItem it) {
		try {
			// White means no tint: Color32 (255,255,255,255) converts to Color.white, and the item
			// keeps its own colours.
			if (Color.white == color32) {
				return;
			}
			Texture2D tex = Resources.Load<Texture2D>(it.MaskTexture);
			// A missing mask is only logged, and the loop below still assigns a null _MaskTex.
			if (null == tex) {
				Debug.LogError(string.Format("Texture {0} is not loaded, applies empty texture! Item: {1}",
                    it.MaskTexture,
					it.name));
			}
			SkinnedMeshRenderer[] items = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach (SkinnedMeshRenderer skinned in items) {
				foreach (Material mat in skinned.materials) {
					if (null == mat) {
						continue;
					}
					// Only materials on this shader get the colour and mask; the others are left
					// as they are.
					if (mat.shader.name != "Custom/BumpSpecRimMaskColor") {
						continue;
					}

					mat.SetColor("_Color", color32);
					mat.SetTexture("_MaskTex", tex);
				}
			}
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
	}
	#endregion
	
	#region TextureItem
	private void BuildTextureItems() {
		try {

            foreach (CustomInfo.DataItem it in _info.ListItems) {
                BuildTextureItem(it.FindItem(_assetsManager));
            }

            RenderTextures2ItemsMaterials();
        }
		catch (System.Exception e) {
			Debug.LogException(e);
		}
    }

    private void RenderTextures2ItemsMaterials() {
        // One combiner per body-part object, fed its overlays in list order, so zOrder 1 comes
        // before zOrder 2.
        foreach(var p in dictTextureItemsProps) {
            Material mat = p.Key.GetComponent<Renderer>().material;

            List<RenderTextureCombiner.MulTexProperty> list = new List<RenderTextureCombiner.MulTexProperty>();
            foreach(TextureItem it in p.Value) {
                var tex = Resources.Load<Texture2D>(it.diftexture);

                Texture2D bump = null;
                if(it.specular != string.Empty) {
                    bump = Resources.Load<Texture2D>(it.specular);
                }

                var property = new RenderTextureCombiner.MulTexProperty() {
                    name = it.name,
                    saveOriginalSize = it.saveOriginalSize,
                    dx = it.dx,
                    dy = it.dy,
                    tex = tex,
                    bump = bump
                };
                list.Add(property);
            }

            TextureCombiner combiner = new TextureCombiner(mat, list);
            combiner.Apply();
        }
    }

    private void BuildTextureItem(ICustomItem baseit) {
        try {
            TextureItem it = baseit as TextureItem;
            if (null == it) {
				return;
            }
            
            IList<GameObject> root_list = FindBodyParts(it.GetCustomType());
			if (null == root_list) {
				return;
			}
            foreach(GameObject root in root_list) {
                    BodyPartTextureCombine(root, it);
            }
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
    }

    private void BodyPartTextureCombine(GameObject go, TextureItem it) {

        if(!dictTextureItemsProps.ContainsKey(go)) {
            dictTextureItemsProps.Add(go, new List<TextureItem>());
        }

        dictTextureItemsProps[go].Add(it);
        // List.Sort is not stable, so overlays with equal zOrder have no guaranteed order among
        // themselves.
        dictTextureItemsProps[go].Sort((TextureItem i1, TextureItem i2) => { return i1.zOrder.CompareTo(i2.zOrder); });

    }
    #endregion
	
	#region SkinnedMeshRenderer

	/// <summary>
	/// On each renderer under targetGo, every slot whose material name contains Zero_skin gets the
	/// material of the last renderer under sourceGo; the other slots are kept. The array is rebuilt
	/// and assigned because materials hands back a copy.
	/// </summary>
	private void ApplySourceMaterial(GameObject targetGo, GameObject sourceGo) {
		try {
			if (null == targetGo || null == sourceGo) {
				return;
			}
			SkinnedMeshRenderer[] sourceSkinnedMeshes = 
				sourceGo.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			if (null == sourceSkinnedMeshes) {
				return;
			}
			SkinnedMeshRenderer[] targetSkinnedMeshes = 
				targetGo.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			if (null == targetSkinnedMeshes) {
				return;
			}
			foreach (SkinnedMeshRenderer dstSkinnedMeshRenderer in targetSkinnedMeshes) {
				if (null == dstSkinnedMeshRenderer) {
					continue;
				}
				var srcList = new List<Material>();
				
				foreach (Material mat in dstSkinnedMeshRenderer.materials) {
					if (null != mat && mat.name.Contains("Zero_skin")) {
                        // Last() throws when sourceGo has no renderer. The catch logs it, and the
                        // targets not yet reached keep their materials.
                        srcList.Add(sourceSkinnedMeshes.Last().material);
                        continue;
					}
                    srcList.Add(mat);
				}
				dstSkinnedMeshRenderer.materials = srcList.ToArray();
			}
		}
		catch (System.Exception exc) {
			Debug.LogException(exc);
		}
	}

	#endregion
    
	#region BodyParts
	/// <summary>
	/// Listed types look up each named child under the body and skip names not found, so Trousers
	/// yields up to two objects. Mask and Head take the whole head. Head tattoos, beard and haircut
	/// take the first active renderer under the head whose name contains ch_head. Other types get
	/// an empty list, and an exception gives null.
	/// </summary>
	public IList<GameObject> FindBodyParts(CustomizationItemTypes type) {
		
		try {
			var ret = new List<GameObject>();
			ICollection<string> rootBodyParts;
			if (!_kDictPartNames.TryGetValue(type, out rootBodyParts)) {

                if (type == CustomizationItemTypes.Mask
                    || type == CustomizationItemTypes.Head)
                {
                    ret.Add( _cacheHead.gameObject );
                    return ret;
                }
                else if (type == CustomizationItemTypes.TatooHead 
                    || type == CustomizationItemTypes.TattoFace 
                    || type == CustomizationItemTypes.Beard
                    || type == CustomizationItemTypes.Haircut)
                {
                    // Without the true argument, inactive objects are skipped, so a hidden ch_head
                    // is not found.
                    SkinnedMeshRenderer[] items = _cacheHead.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
                    foreach(var item in items) {
                        if (item.gameObject.name.Contains("ch_head")) {
                            ret.Add(item.gameObject);
                            return ret;
                        }
                    }
                }
                
                return ret;
			}
			
			foreach (var name in rootBodyParts) {
				Transform rootBodyPart = MeshUtil.FindChildByName(name, _cacheBody.transform);
				if (null != rootBodyPart) {
					ret.Add(rootBodyPart.gameObject);
				}
			}
			
			return ret;
		} catch (System.Exception e) {
			Debug.LogException(e);
			return null;
		}
	}
	
	#endregion
}
