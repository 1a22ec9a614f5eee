/*
 * Hands persistence and startup to a serialized processor context. Load and Initialize run the
 * base step first and then forward to the context, whose Init puts it into its idle state. The
 * integrity check logs an error that names this component and its parent when the context
 * reference is empty.
 */
using System.Collections;
using UnityEngine;

public class InteractionProcessorComponent : BaseInteractiveComponent
{

    #region Static Methods
    #endregion
    #region Unity Methods
    #endregion
    #region Fields/Properties
    [HeaderAttribute("Interaction Processor Component - Components")]
    [SerializeField]
    protected ProcessorBaseContext m_ProcessorContext = null;
    #endregion

    #region Main Methods

    public override Hashtable Save()
    {
        // Unlike Load, this does not call the base; the saved table is whatever the context
        // returns, which is null for ProcessorBaseContext itself.
        return m_ProcessorContext.Save();
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);
        m_ProcessorContext.Load(content);
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_ProcessorContext.Init();
    }

    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_ProcessorContext == null)
        {
            Debug.LogErrorFormat("[Interaction Processor Component Error] The component {0} of {1} has missing references.", new object[]
            {
                name,
                GetDebugParentName()
            });
        }
    }
    #endregion
}
