/*
 * Editor tool, run from the component's context menu, that dresses a cake model's anchor objects
 * with topping meshes. CreatePrefabWithComponents treats each direct child as an anchor and
 * destroys deeper descendants. For each anchor it picks a topping prefab from Resources by
 * substrings of the anchor's name, instantiates it under the anchor, sets its scale and angle, and
 * moves it so its mesh bounds center sits on the anchor's. DeleteAnchorRenderers can then strip
 * the MeshRenderer and MeshFilter from the direct children, while the spawned toppings below them
 * keep theirs.
 */
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

public class CakeToppingPrefabMaker : MonoBehaviour
{
    private const string CAKE_TOPPING_COMPONENT_PATH = "Prefabs/Gameplay/Kitchen/Food/CakeRelated/ToppingComponents/";
    private const string APPLE_SLICE_NAME = "AppleSlice";
    private const string BANANA_SLICE_NAME = "BananaSlice";
    private const string ORANGE_SLICE_NAME = "OrangeSlice";
    private const string ORANGE_HALF_SLICE_NAME = "OrangeHalfSlice";
    private const string STRAWBERRY_SLICE_NAME = "StrawberrySlice";
    private const string WHIPPEDCREAM_SLICE_NAME = "WhippedCreamCake";
    private const string WHIPPEDCREAMTOP_SLICE_NAME = "WhippedCreamTop";
    private const string APPLE_SLICE_SEARCH_KEY = "AppleSlice";
    private const string BANANA_SLICE_SEARCH_KEY = "BananaSlice";
    private const string ORANGE_SLICE_SEARCH_KEY = "Orange";
    private const string ORANGE_HALF_SLICE_SEARCH_KEY = "OrangeSliceHalf";
    private const string STRAWBERRY_SLICE_SEARCH_KEY = "StrawberrySlice";
    private const string WHIPPEDCREAM_SLICE_SEARCH_KEY = "WhippedCreamCake";
    private const string WHIPPEDCREAMTOP_SLICE_SEARCH_KEY = "WhippedCreamTop";

    /// <summary>
    /// When set, the spawned topping's scale goes through the SetLossyScale extension with
    /// Vector3.one; otherwise its local scale is set to one.
    /// </summary>
    [SerializeField] private bool m_SetToLossyScaleOfOne;
    [SerializeField, Header("CTPM - Parameters")] private Vector3 m_SpawnedComponentLocalAngle = new Vector3();

    [ContextMenu("Create Prefab With Components")]
    public void CreatePrefabWithComponents()
    {
        // GetComponentsInChildren also returns this object's own transform, which the next line
        // drops, so only descendants remain.
        List<Transform> anchorList = new List<Transform>(GetComponentsInChildren<Transform>());
        anchorList.RemoveAll(x => x.gameObject == gameObject);

        // Walks backwards so that removing entries skips none. The list is captured before any
        // spawning, so newly added toppings are never treated as anchors.
        for (int i = anchorList.Count - 1; i >= 0; i--)
        {
            Transform anchor = anchorList[i];

            //remove nested anchors.
            if (anchor.parent != transform)
            {
                anchorList.Remove(anchor);
                DestroyImmediate(anchor.gameObject);
            }
            else
            {
                AttachToppingComponent(anchor);
            }
        }
    }

    [ContextMenu("Delete Anchor Renderers")]
    public void DeleteAnchorRenderers()
    {
        List<Transform> anchorList = new List<Transform>(GetComponentsInChildren<Transform>());
        anchorList.RemoveAll(x => x.gameObject == gameObject);

        for (int i = anchorList.Count - 1; i >= 0; i--)
        {
            Transform anchor = anchorList[i];

            if (anchor.parent == transform)
            {
                RemoveRenderers(anchor);
            }
        }
    }

    private void AttachToppingComponent(Transform parentAnchor)
    {
        string anchorName = parentAnchor.name;
        string prefabName = string.Empty;

        // These are separate ifs, so a later match overwrites an earlier one. For example,
        // 'OrangeSliceHalf2' matches 'Orange' first and then 'OrangeSliceHalf', ending with
        // OrangeHalfSlice, so the more specific keys must stay below the general ones.
        if (anchorName.Contains(APPLE_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + APPLE_SLICE_NAME;
        }
        if (anchorName.Contains(BANANA_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + BANANA_SLICE_NAME;
        }
        if (anchorName.Contains(ORANGE_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + ORANGE_SLICE_NAME;
        }
        if (anchorName.Contains(ORANGE_HALF_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + ORANGE_HALF_SLICE_NAME;
        }
        if (anchorName.Contains(STRAWBERRY_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + STRAWBERRY_SLICE_NAME;
        }
        if (anchorName.Contains(WHIPPEDCREAM_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + WHIPPEDCREAM_SLICE_NAME;
        }
        if (anchorName.Contains(WHIPPEDCREAMTOP_SLICE_SEARCH_KEY))
        {
            prefabName = CAKE_TOPPING_COMPONENT_PATH + WHIPPEDCREAMTOP_SLICE_NAME;
        }

        // No key matched, so the anchor is left untouched and nothing is spawned.
        if (prefabName == string.Empty)
        {
            Debug.LogError("Attaching topping components failed! Cannot find corresponding toppings.");
            return;
        }

        // This temporary collider's bounds center is the world-space target point for the topping.
        // It is removed at the end even when the prefab fails to load.
        BoxCollider colliderBase = parentAnchor.gameObject.AddComponent<BoxCollider>();

        Transform loadedPrefabRef = Resources.Load<Transform>(prefabName);
        if (loadedPrefabRef != null)
        {
            Transform componentClone = Instantiate(Resources.Load<Transform>(prefabName));

            MeshRenderer componentCloneRenderer = componentClone.GetComponent<MeshRenderer>();

            Vector3 offsetBetweenParentAndComponent = Vector3.zero;

            componentClone.parent = parentAnchor;
            if (m_SetToLossyScaleOfOne)
            {
                componentClone.SetLossyScale(Vector3.one);
            }
            else
            {
                componentClone.localScale = Vector3.one;
            }
            componentClone.localEulerAngles = m_SpawnedComponentLocalAngle;

            // Measured after parenting, scaling and rotating, because the mesh bounds depend on
            // all three. This is the vector from the clone's pivot to its visual center.
            offsetBetweenParentAndComponent = componentCloneRenderer.bounds.center - componentClone.transform.position;

            // Puts the pivot on the target and then shifts it back by the offset so the mesh
            // center lands there. For example, a mesh center 0.1 above the pivot leaves the pivot
            // 0.1 below the anchor center.
            componentClone.position = colliderBase.bounds.center;

            componentClone.position -= offsetBetweenParentAndComponent;

        }
        DestroyImmediate(colliderBase);
    }

    /// <summary>
    /// Removes only the MeshRenderer and MeshFilter from the given transform; either one may be
    /// missing.
    /// </summary>
    private void RemoveRenderers(Transform targetTransform)
    {
        MeshRenderer targetRenderer = targetTransform.GetComponent<MeshRenderer>();
        MeshFilter targetFilter = targetTransform.GetComponent<MeshFilter>();

        if (targetRenderer != null)
        {
            DestroyImmediate(targetRenderer);
        }

        if (targetFilter != null)
        {
            DestroyImmediate(targetFilter);
        }
    }
}
