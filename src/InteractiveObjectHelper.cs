using UnityEngine;
using System.Collections.Generic;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public static class InteractiveObjectHelper
{
    // constants -----------------------------------------
    public const float OBJECT_MAX_POST_UPDATE_INITIAL_SPAWN_RADIUS = 0.5f;

    private const int EMPTY_LIST_SIZE = 15;
    private const float OBJECT_INITIAL_SPAWN_RADIUS = 0.15f;
    private const float CHARACTER_OBJECT_INITIAL_SPAWN_RADIUS = 1.5f;
    private const float OBJECT_TO_UI_SCALE = 100.0f;

    //------------------------------------------------------------------
    #region Methods 
    //------------------------------------------------------------------
    public static List<InteractiveObject> GetAllChildInteractiveObjects(InteractiveObject parentObject, bool includingItself = true)
    {
        List<InteractiveObject> getAllChildInteractiveObjectProcessList = new List<InteractiveObject>(EMPTY_LIST_SIZE);
        List<InteractiveObject> childInteractiveObjects = new List<InteractiveObject>(EMPTY_LIST_SIZE);

        if (includingItself == true)
        {
            getAllChildInteractiveObjectProcessList.Add(parentObject);
        }

        getAllChildInteractiveObjectProcessList.AddRange(GetAllDirectChildObjects(parentObject));

        int safetyIterationCount = 0;

        while (getAllChildInteractiveObjectProcessList.Count > 0 && safetyIterationCount < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT)
        {
            safetyIterationCount++;

            InteractiveObject currentInteractiveObject = getAllChildInteractiveObjectProcessList[0];
            getAllChildInteractiveObjectProcessList.Remove(currentInteractiveObject);
            childInteractiveObjects.Add(currentInteractiveObject);

            List<InteractiveObject> objectsOnStackOrSurface = GetAllDirectChildObjects(currentInteractiveObject);

            for (int stackOrSurfaceObjectIndex = 0; stackOrSurfaceObjectIndex < objectsOnStackOrSurface.Count; stackOrSurfaceObjectIndex++)
            {
                if (!childInteractiveObjects.Contains(objectsOnStackOrSurface[stackOrSurfaceObjectIndex])
                    && !getAllChildInteractiveObjectProcessList.Contains(objectsOnStackOrSurface[stackOrSurfaceObjectIndex]))
                {
                    getAllChildInteractiveObjectProcessList.Add(objectsOnStackOrSurface[stackOrSurfaceObjectIndex]);
                }
            }
        }

        if (includingItself == false)
        {
            childInteractiveObjects.RemoveAll(selectedObject => selectedObject == parentObject);
        }

        return childInteractiveObjects;
    }

    public static void PerformActionOnAllChildInteractiveObjects(InteractiveObject parentObject, bool includeItSelf, Action<InteractiveObject> actionToPerform)
    {
        if (actionToPerform == null || parentObject == null)
        {
            return; 
        }

        List<InteractiveObject> allChildObjects = GetAllChildInteractiveObjects(parentObject, includeItSelf);

        if (allChildObjects != null && allChildObjects.Count > 0)
        {
            for (int childObjectIndex = 0; childObjectIndex < allChildObjects.Count; ++childObjectIndex)
            {
                InteractiveObject childInteractiveObject = allChildObjects[childObjectIndex];

                if (childInteractiveObject != null)
                {
                    actionToPerform.Invoke(childInteractiveObject);
                }
            }
        }
    }

    public static List<InteractiveObject> GetAllObjectsOnStacksAndSurfaces(List<InteractiveObject> interactiveObjects)
    {
        List<InteractiveObject> getAllObjectsProcessList = new List<InteractiveObject>();

        for (int i = 0; i < interactiveObjects.Count; i++)
        {
            InteractiveObject currentObject = interactiveObjects[i];
            List<InteractiveObject> objectsUnderCurrentObject = GetAllChildInteractiveObjects(currentObject, false);

            for (int j = 0; j < objectsUnderCurrentObject.Count; j++)
            {
                if (!getAllObjectsProcessList.Contains(objectsUnderCurrentObject[j]))
                {
                    getAllObjectsProcessList.Add(objectsUnderCurrentObject[j]);
                }
            }
        }

        return getAllObjectsProcessList;
    }

    public static bool IsAttributeContainedInList(List<GameEnums.eAttributes> attributeList, GameEnums.eAttributes attribute)
    {
        for (int i = 0; i < attributeList.Count; i++)
        {
            if (attributeList[i] == attribute)
            {
                return true;
            }
        }

        return false;
    }

    public static bool HasAttribute(this InteractiveObject interactiveObject, GameEnums.eAttributes attribute)
    {
        return IsAttributeContainedInList(interactiveObject.Attributes, attribute);
    }

    public static bool AttributeListIntersectionCheck(List<GameEnums.eAttributes> evaluatingAttributes, List<GameEnums.eAttributes> receivingAttributes)
    {
        for (int evaluatingAttributeIndex = 0; evaluatingAttributeIndex < evaluatingAttributes.Count; ++evaluatingAttributeIndex)
        {
            if (IsAttributeContainedInList(receivingAttributes, evaluatingAttributes[evaluatingAttributeIndex]) == true)
            {
                return true;
            }
        }

        return false;
    }

    public static float GetInteractiveObjectInitialSpawnRadius(InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

        if (characterComponent != null)
        {
            return CHARACTER_OBJECT_INITIAL_SPAWN_RADIUS;
        }

        return OBJECT_INITIAL_SPAWN_RADIUS;
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Only use this on an interactive object with a renderer using the standstillatmo1 shader to get it to display lighting correctly.
    /// </summary>
    /// <param name="renderer"> The source renderer. </param>
    /// <param name="conversionDictionary"> The shaders that should be replaced and the corresponding 3light shader. </param>
    /// <param name="useSharedMaterial"> Use the shared material instead of the materials with no instance. </param>
    /// <returns> The instantiated global materials that need to be destroyed later. </returns>
    public static List<Material> SetRendererTo3LightShader(Renderer renderer, Dictionary<string, string> conversionDictionary, bool useSharedMaterial = false)
    {
        Material[] sourceRendererMaterials = useSharedMaterial ? renderer.sharedMaterials : renderer.materials;
        List<Material> createdMaterials = new List<Material>(sourceRendererMaterials.Length);

        for (int i = 0; i < sourceRendererMaterials.Length; i++)
        {
            Material currentMaterial = sourceRendererMaterials[i];
            Shader shader = currentMaterial.shader;

            if (conversionDictionary.ContainsKey(shader.name))
            {
                Material materialInstance = new Material(currentMaterial);
                createdMaterials.Add(materialInstance);

                materialInstance.shader = Shader.Find(conversionDictionary[shader.name]);
                sourceRendererMaterials[i] = materialInstance;
            }
        }

        if (useSharedMaterial)
        {
            renderer.sharedMaterials = sourceRendererMaterials;
        }
        else
        {
            renderer.materials = sourceRendererMaterials;
        }

        return createdMaterials;
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Use this to set the shader of a specific renderer to a given shader.
    /// </summary>
    /// <param name="renderer"> The source renderer. </param>
    /// <param name="shaderName"> The name of the shader. </param>
    /// <param name="useSharedMaterial"> Use the shared material instead of the materials with no instance. </param>
    /// <returns> The instantiated global materials that need to be destroyed later. </returns>
    public static List<Material> SetRendererShader(Renderer renderer, string shaderName, bool useSharedMaterial = false)
    {
        Material[] sourceRendererMaterials = useSharedMaterial ? renderer.sharedMaterials : renderer.materials;
        List<Material> createdMaterials = new List<Material>(sourceRendererMaterials.Length);

        for (int i = 0; i < sourceRendererMaterials.Length; i++)
        {
            Material currentMaterial = sourceRendererMaterials[i];
            Shader shader = currentMaterial.shader;
            Shader targetShader = Shader.Find(shaderName);

            if (shader != targetShader)
            {
                Material materialInstance = new Material(currentMaterial);
                createdMaterials.Add(materialInstance);

                materialInstance.shader = targetShader;
                sourceRendererMaterials[i] = materialInstance;
            }
        }

        if (useSharedMaterial)
        {
            renderer.sharedMaterials = sourceRendererMaterials;
        }
        else
        {
            renderer.materials = sourceRendererMaterials;
        }

        return createdMaterials;
    }

    //------------------------------------------------------------------
    public static void SetLightingOnRenderer(Renderer renderer, string lightDirShaderKey, Vector4 lightDirection, string lightDirColorShaderKey, Vector4 lightColor, bool useSharedMaterial = false)
    {
        Material[] rendererMaterials = useSharedMaterial ? renderer.sharedMaterials : renderer.materials;

        for (int i = 0; i < rendererMaterials.Length; i++)
        {
            rendererMaterials[i].SetVector(lightDirShaderKey, lightDirection);
            rendererMaterials[i].SetVector(lightDirColorShaderKey, lightColor);
        }
    }

    //------------------------------------------------------------------
    public static void ResetJustDraggedOutOfTrayCharacter(InteractiveObject characterObject)
    {
        if (characterObject == null)
        {
            return;
        }

        CharacterComponent characterComponent = characterObject.GetInteractiveComponent<CharacterComponent>();

        if (characterComponent != null)
        {
            characterComponent.CharacterAnimationController.StandUpImmediately();
            characterComponent.CharacterAnimationController.ResetLastTrigger();
            characterComponent.CharacterAnimationController.SetPoolLayerWeightStatus(false);
            characterComponent.CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.IDLE);

            characterObject.transform.eulerAngles = Vector3.zero;
            characterComponent.StopLookAtTransform(true);
            characterComponent.ResetBodyRotation(true);
            characterComponent.CharacterCustomizations.HairSanityCheck();
            characterComponent.SetJustDraggedFromTrayState();
            characterComponent.CharacterHandsManager.ReassignObjectToHand();
        }

        characterObject.IsInteractable = true;
        characterObject.SetCollidersEnabled(true);
    }

    //------------------------------------------------------------------
    public static bool IsInteractiveObjectDragged(InteractiveObject interactiveObject)
    {
        if (interactiveObject == null)
        {
            return false;
        }

        if (interactiveObject.IsDragged)
        {
            return true;
        }

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            StackableComponent stackBase = stackableComponent.GetStackBase();

            if (stackBase != null && stackBase.InteractiveObject != null && stackBase.InteractiveObject.IsDragged)
            {
                return true;
            }
        }

        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

        if (characterComponent != null &&
            characterComponent.CharacterAnimationAnchorComponent != null &&
            characterComponent.CharacterAnimationAnchorComponent.InteractiveObject != null && 
            characterComponent.CharacterAnimationAnchorComponent.InteractiveObject.IsDragged)
        {
            return true;
        }

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (inHandSpecificationsComponent != null &&
            inHandSpecificationsComponent.CurrentCharacterHandsManager != null &&
            inHandSpecificationsComponent.CurrentCharacterHandsManager.CharacterComponent != null &&
            inHandSpecificationsComponent.CurrentCharacterHandsManager.CharacterComponent.InteractiveObject != null &&
            inHandSpecificationsComponent.CurrentCharacterHandsManager.CharacterComponent.InteractiveObject.IsDragged)
        {
            return true;
        }

        return false;
    }

    //------------------------------------------------------------------
    public static void SetVisualToUIPosition(VisualBehaviourComponent objectVisualComponent, Transform relativeZAnchor = null, float relativeZOffset = -200.0f)
    {
        if (objectVisualComponent == null)
        {
            return;
        }

        SetTransformVisualToUIPosition(objectVisualComponent.VisualContainer, relativeZAnchor, relativeZOffset, objectVisualComponent.InteractiveObject.transform);
    }

    //------------------------------------------------------------------
    // special variant to also move non-interactive objects
    public static void SetTransformVisualToUIPosition(Transform transformToMove, Transform relativeZAnchor = null, float relativeZOffset = -200.0f, Transform interactiveObjectTransform = null)
    {
        if (transformToMove == null)
        {
            return;
        }

        Camera guiCamera = CameraManager.Instance.GUICamera;
        Camera gameSceneCamera = CameraManager.Instance["GameSceneCamera"];
        Transform interactiveObjectTransformToUse = (interactiveObjectTransform == null) ? transformToMove : interactiveObjectTransform;
        transformToMove.position = guiCamera.ScreenToWorldPoint(gameSceneCamera.WorldToScreenPoint(interactiveObjectTransformToUse.position));
            
        if (relativeZAnchor != null)
        {
            transformToMove.position = new Vector3(transformToMove.position.x, transformToMove.position.y, relativeZAnchor.position.z + relativeZOffset);
        }

    }
    //------------------------------------------------------------------
    public static void SetVisualsToUILayer(VisualBehaviourComponent objectVisualComponent, Transform relativeZAnchor = null, float relativeZOffset = -200.0f)
    {
        if (objectVisualComponent == null)
        {
            return;
        }

        objectVisualComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE);
        objectVisualComponent.SetOnDragVisuals(false, true);
        SetVisualToUIPosition(objectVisualComponent, relativeZAnchor, relativeZOffset);

        for (int rendererIndex = 0; rendererIndex < objectVisualComponent.Renderers.Count; ++rendererIndex)
        {
            objectVisualComponent.Renderers[rendererIndex].gameObject.layer = GameConstants.LayerInfo.Layers.UI_LAYER;
        }

        objectVisualComponent.VisualContainer.localScale = Vector3.one * OBJECT_TO_UI_SCALE;

        if (ShouldRotateObject(objectVisualComponent.InteractiveObject))
        {
            Vector3 rotation = new Vector3(-30.0f, 0.0f, 0.0f);

            objectVisualComponent.VisualContainer.localEulerAngles = rotation;
        }
    }

    public static bool ShouldRotateObject(InteractiveObject targetObject)
    {
        if (targetObject == null)
        {
            return false;
        }

        if (targetObject.GetInteractiveComponent<WallMountedVisualBehaviourComponent>() != null)
        {
            return false;
        }

        return true;
    }

    //------------------------------------------------------------------
    public static void RevertVisualsToWorldSpace(VisualBehaviourComponent objectVisualComponent)
    {
        if (objectVisualComponent == null)
        {
            return;
        }

        objectVisualComponent.VisualContainer.localScale = Vector3.one;
        objectVisualComponent.VisualContainer.localEulerAngles = Vector3.zero;
        objectVisualComponent.SetOnDragVisuals(false, true);
        objectVisualComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE);
        objectVisualComponent.SetOnDragVisuals(true, true);
    }
    #endregion Methods

    //------------------------------------------------------------------
    #region Helper 
    //------------------------------------------------------------------
    private static List<InteractiveObject> GetAllDirectChildObjects(InteractiveObject interactiveObject)
    {
        List<InteractiveObject> directChildInteractiveObjects = new List<InteractiveObject>(EMPTY_LIST_SIZE);

        SurfaceComponent surfaceComponent = interactiveObject.GetInteractiveComponent<SurfaceComponent>();
        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
       
        if (surfaceComponent != null)
        {
            directChildInteractiveObjects.AddRange(GetAllDirectChildObjectsUnderSurface(surfaceComponent));
        }

        if (stackableComponent != null)
        {
            directChildInteractiveObjects.AddRange(GetAllDirectChildObjectsUnderStack(stackableComponent));
        }

        return directChildInteractiveObjects;
    }

    private static List<InteractiveObject> GetAllDirectChildObjectsUnderStack(StackableComponent stackableComponent)
    {
        List<StackableComponent> childInteractiveObjectsStackable = stackableComponent.ChildStackableComponents;
        List<InteractiveObject> childInteractiveObjects = new List<InteractiveObject>(EMPTY_LIST_SIZE);

        for (int childIndex = 0; childIndex < childInteractiveObjectsStackable.Count; ++childIndex)
        {
            InteractiveObject currentChildInteractiveObject = childInteractiveObjectsStackable[childIndex].InteractiveObject;

            if (!childInteractiveObjects.Contains(currentChildInteractiveObject))
            {
                childInteractiveObjects.Add(currentChildInteractiveObject);
            }
        }

        return childInteractiveObjects;
    }

    private static List<InteractiveObject> GetAllDirectChildObjectsUnderSurface(SurfaceComponent surfaceComponent)
    {
        List<InteractiveObject> childInteractiveObjects = surfaceComponent.AttachedObjects;

        return childInteractiveObjects;
    }
    #endregion Helper
}
