/*
 * Base for transformations applied to a target object rather than to another transformation
 * component, with empty virtual hooks for subclasses to fill in. GetTransformationData returns the
 * first entry whose IsTransformationValid accepts the target's attributes and action, or null when
 * none does; its two flags are not read here.
 */
using UnityEngine;

public class GlobalTransformationComponent : TransformationComponent
{
    #region Public Functions

    public virtual void ProcessGlobalTransformation(InteractiveObject targetObject, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
    }

    #endregion

    #region ProtectedFunctions
    protected virtual void CompleteGlobalProcessTransformation(InteractiveObject targetObject, TransformationData transformationData)
    {
    }

    public virtual TransformationData GetTransformationData(InteractiveObject targetObject, GameEnums.eActionType actionType, bool activatedAsInitiatorCheck = false, bool activateAsReactorCheck = false)
    {
        for (int k = 0; k < m_TransformationDatas.Count; k++)
        {
            TransformationData transformationData = m_TransformationDatas[k];
            if (transformationData.IsTransformationValid(targetObject.Attributes, actionType))
            {
                return transformationData;
            }
        }

        return null;
    }


    protected virtual void TryDestroyOther(InteractiveObject targetObject, TransformationData data)
    {
        // Does nothing unless the data asks for it; the target is marked as player-destroyed
        // before its destruction starts.
        if (data.DestroyOtherOnInteractionSuccess)
        {
            targetObject.DidPlayerInitiateDestruction = true;
            targetObject.StartDestruction();
        }
    }
    #endregion

}
