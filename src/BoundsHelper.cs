/*
 * Works out visual bounds for interactive objects and a uniform scale that shrinks one set of
 * bounds to fit inside another. BoundsData keeps bounds captured against an anchor transform, plus
 * that anchor's world pose at capture time. The BoundsHelper methods read each object's
 * InitialBoundsData, shifted by how far its anchor has moved, and merge them across a stack.
 * GetScaleFactorToFitIntoBounds then compares sizes per axis and returns the tightest shrink
 * factor.
 */
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A snapshot of bounds together with the anchor's world position, euler rotation and lossy scale
/// at construction. The constructor reads the anchor at once, so it needs a non-null transform.
/// </summary>
[System.Serializable]
public class BoundsData
{
    protected Bounds m_Bounds;
    protected Transform m_AnchorTransform;
    protected Vector3 m_InitialWorldPosition;
    protected Vector3 m_InitialWorldRotation;
    protected Vector3 m_InitialLossyScale;
    
    public BoundsData(Bounds bounds, Transform anchorTransform)
    {
        m_Bounds = bounds;
        m_AnchorTransform = anchorTransform;

        m_InitialWorldPosition = anchorTransform.position;
        m_InitialWorldRotation = anchorTransform.eulerAngles;
        m_InitialLossyScale = anchorTransform.lossyScale;
    }

    /// <summary>
    /// Returns a copy, because Bounds is a struct, so the stored bounds never change. Only
    /// updatePosition alters the result: the centre moves by the anchor's world displacement since
    /// construction. For example, an anchor that started at (0,0,0) and is now at (1,0,2) moves a
    /// centre of (0,1,0) to (1,1,2).
    /// </summary>
    public Bounds GetBounds(bool updatePosition = false, bool updateScale = false, bool updateRotation = false)
    {
        Bounds boundsCopy = new Bounds(m_Bounds.center, m_Bounds.size);

        if (updatePosition && m_AnchorTransform != null)
        {
            boundsCopy.center += (m_AnchorTransform.position - m_InitialWorldPosition);
        }

        return boundsCopy;
    }
}

public static class BoundsHelper
{
    /// <summary>
    /// Temporarily sets the object's lossy scale to its InitialLossyScale, merges the
    /// position-updated initial visual bounds of the stack members, then puts the original local
    /// scale back. The object must have a StackableComponent, which
    /// GetInitialVisualBoundsFromInteractiveObject checks before calling this.
    /// </summary>
    public static Bounds GenerateInitialVisualBoundsFromStack(InteractiveObject targetInteractiveObject)
    {
        Vector3 initialScale = targetInteractiveObject.transform.localScale;
        targetInteractiveObject.transform.SetLossyScale(targetInteractiveObject.InitialLossyScale);

        StackableComponent stackableComponent = targetInteractiveObject.GetInteractiveComponent<StackableComponent>();

        List<StackableComponent> childStackableComponents = null;

        // With IgnoreChildrenGridspaceAsBase set, only the object's own stackable counts;
        // otherwise every item returned by GetAllItemsInStack(true) is included.
        if (stackableComponent.IgnoreChildrenGridspaceAsBase)
        {
            childStackableComponents = new List<StackableComponent>() { stackableComponent };
        }
        else
        {
            childStackableComponents = stackableComponent.GetAllItemsInStack(true);
        }

        Bounds totalBounds = new Bounds(Vector3.zero, Vector3.zero);

        for (int i = 0; i < childStackableComponents.Count; i++)
        {
            StackableComponent childStackableComponent = childStackableComponents[i];
            if (childStackableComponent != null && childStackableComponent.InteractiveObject != null)
            {
                VisualBehaviourComponent childVisualBehaviourComponent = childStackableComponents[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                if (childVisualBehaviourComponent != null)
                {
                    Bounds visualBounds = childVisualBehaviourComponent.InitialBoundsData.GetBounds(true);

                    // The first bounds replace the zero-sized starting value instead of being
                    // encapsulated, so the world origin is not pulled into the result. A member
                    // whose bounds have zero size would be replaced by the next member in the same
                    // way.
                    if(totalBounds.size == Vector3.zero)
                    {
                        totalBounds = visualBounds;
                    }
                    else
                    {
                        totalBounds.Encapsulate(visualBounds);
                    }
                }
            }
        }

        // Restores the local scale captured before SetLossyScale, so the temporary change does not
        // last past this call.
        targetInteractiveObject.transform.localScale = initialScale;
        return totalBounds;
    }

    /// <summary>
    /// A stackable object takes priority and gets its whole stack's bounds. Otherwise the object's
    /// own VisualBehaviourComponent bounds are used. With neither component, it returns a default
    /// Bounds with zero centre and zero size.
    /// </summary>
    public static Bounds GetInitialVisualBoundsFromInteractiveObject(InteractiveObject targetInteractiveObject)
    {
        Bounds visualBounds = new Bounds();

        if (targetInteractiveObject.GetInteractiveComponent<StackableComponent>() != null)
        {
            visualBounds = GenerateInitialVisualBoundsFromStack(targetInteractiveObject);
        }
        else if (targetInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>() != null)
        {
            visualBounds = targetInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().InitialBoundsData.GetBounds(true);
        }

        return visualBounds;
    }


    /// <summary>
    /// Gets the best scale factor to fit the current visuals into the bounds provided
    /// </summary>
    /// <param name="receivingBounds">Bounds that should encapsulate the mesh entirely</param>
    /// <param name="scalingBounds">Bounds that should be scaled to fit into the receiving bounds</param>
    /// <returns></returns>
    public static float GetScaleFactorToFitIntoBounds(Bounds receivingBounds, Bounds scalingBounds, float minimumScaleThreshold = -1)
    {
        // Both sizes go through RoundToDecimalPoint(2) before dividing, so tiny float differences
        // do not produce ratios just above or below 1.
        Vector3 receivingRoundedSize = new Vector3();
        receivingRoundedSize.x = receivingBounds.size.x.RoundToDecimalPoint(2);
        receivingRoundedSize.y = receivingBounds.size.y.RoundToDecimalPoint(2);
        receivingRoundedSize.z = receivingBounds.size.z.RoundToDecimalPoint(2);
        
        Vector3 scalingRoundedSize = new Vector3();
        scalingRoundedSize.x = scalingBounds.size.x.RoundToDecimalPoint(2);
        scalingRoundedSize.y = scalingBounds.size.y.RoundToDecimalPoint(2);
        scalingRoundedSize.z = scalingBounds.size.z.RoundToDecimalPoint(2);


        // Per-axis ratio of receiving size to scaling size; a value below 1 means that axis must
        // shrink to fit.
        Vector3 scaleVector = new Vector3();
        scaleVector.x = receivingRoundedSize.x / scalingRoundedSize.x;
        scaleVector.y = receivingRoundedSize.y / scalingRoundedSize.y;
        scaleVector.z = receivingRoundedSize.z / scalingRoundedSize.z;

        scaleVector.x = scaleVector.x.RoundToDecimalPoint(2);
        scaleVector.y = scaleVector.y.RoundToDecimalPoint(2);
        scaleVector.z = scaleVector.z.RoundToDecimalPoint(2);

        List<float> acceptedScales = new List<float>(10);

        // Only shrinking axes (ratio at most 1) are considered, and a ratio below
        // minimumScaleThreshold is replaced by the threshold. For example, receiving (1,2,1) and
        // scaling (2,1,4) give ratios 0.5, 2 and 0.25; y is skipped and the result is 0.25. With a
        // threshold of 0.3 it becomes 0.3. The default of -1 leaves ratios unclamped.
        if (scaleVector.x <= 1f)
        {
            if (scaleVector.x >= minimumScaleThreshold)
            {
                acceptedScales.Add(scaleVector.x);
            }
            else
            {
                acceptedScales.Add(minimumScaleThreshold);
            }
        }
        if (scaleVector.y <= 1f)
        {
            if (scaleVector.y >= minimumScaleThreshold)
            {
                acceptedScales.Add(scaleVector.y);
            }
            else
            {
                acceptedScales.Add(minimumScaleThreshold);
            }
        }
        if (scaleVector.z <= 1f)
        {
            if (scaleVector.z >= minimumScaleThreshold)
            {
                acceptedScales.Add(scaleVector.z);
            }
            else
            {
                acceptedScales.Add(minimumScaleThreshold);
            }
        }

        // Starting at 1 means the result never exceeds 1, so bounds that already fit on every axis
        // return 1.
        float lowest = 1f;

        for(int i = 0; i < acceptedScales.Count; i++)
        {
            if(acceptedScales[i] < lowest)
            {
                lowest = acceptedScales[i];
            }
        }

        return lowest;
    }
}
