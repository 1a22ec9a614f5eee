/*
 * Lets a tap start the toaster. Init hooks the tap component's tapped event to TryBeginProcess and
 * casts the inherited transformation component to a container component. Each tap rebuilds the
 * list of stacked child objects that the container can cook. If that list is not empty and no
 * process is running, the tap begins processing and plays the toaster sound. OnDestroy removes the
 * tap handler.
 */
using static GameEnums;
using UnityEngine;

public class ToasterProcessorContext : ContainerTransformationProcessorContext
{
    #region SerializedFields

    [SerializeField]
    private BaseTapComponent m_TapComponent;

    #endregion

    #region Private Fields

    private ContainerTransformationComponent m_ContainerTransformationComponent = null;

    #endregion

    #region Unity Functions

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_TapComponent.m_OnTapped -= TryBeginProcess;
        m_TapComponent = null;
    }

    #endregion

    #region Public Functions

    public override void Init()
    {
        base.Init();

        m_TapComponent.m_OnTapped += TryBeginProcess;

        // The cast gives null when the attached transformation component is not a container
        // component, which is reported just below.
        m_ContainerTransformationComponent = m_TransformationComponent as ContainerTransformationComponent;

        if (m_ContainerTransformationComponent == null)
        {
            Debug.LogError("[Toaster Error] The toaster does not have a Container Transformation Component Attached!");
        }
    }

    #endregion

    #region Protected Functions

    protected override void TryBeginProcess()
    {
        // Cleared on every tap so the list reflects only what is stacked right now, with no
        // entries left over from an earlier tap.
        m_ObjectsToBeTransformed.Clear();

        for (int i = 0; i < m_StackableComponents.Count; i++)
        {
            for (int j = 0; j < m_StackableComponents[i].ChildStackableComponents.Count; j++)
            {
                InteractiveObject t_CurrentChildInteractiveObject = m_StackableComponents[i].ChildStackableComponents[j].InteractiveObject;

                TransformationComponent t_PotentialTransformComponent = t_CurrentChildInteractiveObject.GetInteractiveComponent<TransformationComponent>();

                // Children with no transformation component are skipped, as are those the
                // container cannot transform with COOKING.
                if(t_PotentialTransformComponent != null && m_ContainerTransformationComponent.IsTransformationPossible(t_PotentialTransformComponent, eActionType.COOKING, false))
                {
                    m_ObjectsToBeTransformed.Add(t_PotentialTransformComponent.InteractiveObject);
                }
            }
        }

        if (m_ObjectsToBeTransformed.Count > 0)
        {
            // A tap during a running process still rebuilds the list but does not restart the
            // process; a null state counts as idle.
            if (m_CurrentState == null || m_CurrentState.StateId == eProcessorStateID.IDLE)
            {
                BeginProcess();
                AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_KI_Toaster");
            }
        }
    }

    #endregion
}
