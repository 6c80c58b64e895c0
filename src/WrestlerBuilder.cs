/*
 * Loads character mesh prefabs and rebinds them to one shared skeleton. CombineMesh instantiates a
 * prefab and copies each skinned renderer into a new object under the skeleton. Each copy points
 * at the skeleton's bones of the same names through a lazily built name cache. The item's blend
 * shape weights are applied, and then the instance is destroyed. ChangeCharacterHeight rescales
 * the leg and arm bones and moves the C_Joints object in proportion to the change in ratio.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Base class for all builders of Wrestler.
public abstract class WrestlerBuilder : IWrestlerBuilder {

    /// <summary>
    /// Maps bone names to transforms. It is built on first use from the transforms active under the
    /// skeleton at that moment and is never rebuilt.
    /// </summary>
    private IDictionary<string, Transform> _cacheBones = null;

    #region unique names of bones
	private const string kRightUpLeg = "C_RightUpLeg";
	private const string kLeftUpLeg = "C_LeftUpLeg";
	private const string kRightArm = "C_RightArm";
	private const string kLeftArm = "C_LeftArm";
	private const string kHead = "C_Head";
	private const string kJoints = "C_Joints";
    private const float KSkeletonHalfHeight = 0.9f;
    #endregion

    protected readonly GameObject _skeleton;
    
    public abstract void Build(CustomInfo info);
    public abstract void Destroy();
    protected WrestlerBuilder(GameObject skeleton) {
        _skeleton = skeleton;
    }

    private IDictionary<string, Transform> CacheBones {
        get {
            if (null == _cacheBones) {
                _cacheBones = new Dictionary<string, Transform>();
                Transform[] transforms = _skeleton.GetComponentsInChildren<Transform>();
                foreach (Transform t in transforms) {
                    try {
                        // A repeated name throws from Add. The error is logged, and the first
                        // transform with that name stays in the cache.
                        _cacheBones.Add(new KeyValuePair<string, Transform>(t.name, t));
                    }
                    catch(System.Exception e) {
                        Debug.LogError(string.Format("Transform with name {0} has duplicate at dictionary", t.name));
                        Debug.LogException(e);
                    }
                }
            }

            return _cacheBones;
        }
    }

    /// <summary>
    /// Returns null for a name not in the cache, so callers get null bones rather than an
    /// exception.
    /// </summary>
    private Transform FindBone(string name) {
        try {
            Transform ret = null;
            CacheBones.TryGetValue(name, out ret);
            return ret;
        }
        catch (System.Exception e) {
            Debug.LogException(e);
            return null;
        }

    }
    #region SkinnedMeshRenderer
    private SkinnedMeshRenderer ProcessSkinnedMeshRenderer(GameObject parent, SkinnedMeshRenderer smr) {
        try {
            GameObject newSkinnedMesh = new GameObject(smr.gameObject.name);
            newSkinnedMesh.transform.parent = parent.transform;
            newSkinnedMesh.layer = 11;
            SkinnedMeshRenderer newSkinnedMeshRenderer = newSkinnedMesh.AddComponent<SkinnedMeshRenderer>();

            // Bones are matched by name only, so a prefab bone missing from the skeleton becomes a
            // null entry.
            newSkinnedMeshRenderer.bones = smr.bones.Select(bone => FindBone(bone.name)).ToArray();
            newSkinnedMeshRenderer.useLightProbes = smr.useLightProbes;
            newSkinnedMeshRenderer.sharedMesh = smr.sharedMesh;
            // materials yields instances made for the prefab's renderer, so per-wrestler changes
            // made later do not touch the shared material assets.
            newSkinnedMeshRenderer.materials = smr.materials;
            newSkinnedMeshRenderer.rootBone = FindBone(smr.rootBone.transform.name);

            return newSkinnedMeshRenderer;
        }
        catch (System.Exception e) {
            Debug.LogException(e);
            return null;
        }

    }
    /// <summary>
    /// Sets blend shape i to weight i and stops at the mesh's shape count. Five weights on a mesh
    /// with three shapes set shapes 0 to 2 and ignore the rest. A null smr throws inside the try
    /// and is logged.
    /// </summary>
    private void ApplyBlendWeight(CustomizationItem it, SkinnedMeshRenderer smr) {
        if (null == it) {
            return;
        }
        if (null == it.blendShapeWeight) {
            return;
        }

        try {
            for (int bs = 0; bs < it.blendShapeWeight.Count(); ++bs ) {
                if (smr.sharedMesh.blendShapeCount <= bs) {
                    break;
                }
                smr.SetBlendShapeWeight(bs, it.blendShapeWeight[bs]);
            }
        }
        catch (System.Exception e) {
            Debug.LogException(e);
        }
    }

    protected GameObject CombineMesh(string fbxName, bool superstar, CustomizationItem item) {

        try {
            Object loadedPrefab = Resources.Load(fbxName);
            if (loadedPrefab == null) {
                Debug.LogError( string.Format("MeshUtil.CombineMesh:{0} is not found.", fbxName));
                return null;
            }

            // The prefab is instantiated so its renderers can be read, and the instance is
            // destroyed once the copies exist.
            GameObject fbxPrefab = (GameObject)Object.Instantiate(loadedPrefab);
            SkinnedMeshRenderer[] skinnedMeshes = fbxPrefab.GetComponentsInChildren<SkinnedMeshRenderer>(true);

            GameObject newModel = new GameObject(fbxName);
            // The new model starts under the skeleton, and callers move it under their own root.
            newModel.transform.parent = _skeleton.transform;
            
            foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshes) {
                SkinnedMeshRenderer smr = ProcessSkinnedMeshRenderer(newModel, skinnedMeshRenderer);
                ApplyBlendWeight(item, smr);
            }
            Object.Destroy(fbxPrefab);
            return newModel;
        }
        catch (System.Exception e) {
            Debug.LogException(e);
            return null;
        }
    }
    
    #endregion

	protected void ChangeCharacterHeight(float heightRatio) {
        try {

            Transform rightUpLeg = FindBone(kRightUpLeg);
            Transform leftUpLeg = FindBone(kLeftUpLeg);

            Transform rightArm = FindBone(kRightArm);
            Transform leftArm = FindBone(kLeftArm);

            //Scale new mesh platform to legs and adjust height part
            float currHeightRatio = rightUpLeg.localScale.y;
            float delta_y = KSkeletonHalfHeight * (heightRatio - currHeightRatio);

            // Get coordinate of platform and move it on delta_y
            Transform platform = FindBone(kJoints);
            platform.transform.localPosition =
                platform.transform.localPosition + new Vector3(0, delta_y, 0);

            // scaling legs
            rightUpLeg.localScale = new Vector3(1, heightRatio, 1);
            leftUpLeg.localScale = new Vector3(1, heightRatio, 1);
            
            // scaling arms
            rightArm.localScale = new Vector3(heightRatio, 1, heightRatio);
            leftArm.localScale = new Vector3(heightRatio, 1, heightRatio);
        }
        catch (System.Exception e) {
            Debug.LogException(e);
        }
    }
}
