/*
 * Makes a stove-top container act as a grill burner with an on/off flag that notifies listeners
 * each time it is set. Each of the three check overrides requires both the base check and the flag
 * to pass. StopTransformationTACs halts the cooking animation of every item stacked on the burner,
 * and BBQStovesController calls it for burners that are off.
 */
using System.Collections.Generic;

public class BBQBurnerContainerTransformationComponent : StoveTopContainerTransformationComponent
{
  protected bool m_IsOn = false;
  public bool IsOn
  {
    get { return m_IsOn; }
    set
    {
      // Raises IsTurnOn with the new value on every assignment, even when the value does not
      // change.
      m_IsOn = value;
      if (m_IsTurnOn != null)
      {
        m_IsTurnOn(m_IsOn);
      }
    }
  }

  public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
  {
    if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck) && m_IsOn)
    {
      return true;
    }
    return false;
  }

  public override bool IsContainerTransformationPossible(GameEnums.eActionType actionType)
  {
    if (base.IsContainerTransformationPossible(actionType) && m_IsOn)
    {
      return true;
    }
    return false;
  }

  public override bool AcceptedItemOnTop()
  {
    if (base.AcceptedItemOnTop() && m_IsOn)
    {
      return true;
    }
    return false;
  }

  public void StopTransformationTACs()
  {
    if (m_StackableComponent != null)
    {
      List<StackableComponent> stackables = m_StackableComponent.GetAllChildrenStackable(false);
      for (int i = 0; i < stackables.Count; i++)
      {
        if (stackables[i].InteractiveObject != null)
        {
          TransformationComponent transformationComponent = stackables[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();
          if (transformationComponent != null)
          {
            // Asks the stacked item for its COOKING transformation against this burner, and stops
            // only that transformation's animation.
            TransformationData data = transformationComponent.GetTransformationData(this, GameEnums.eActionType.COOKING, false, false);
            if (data != null && data.TransformationAnimationComponent != null)
            {
              data.TransformationAnimationComponent.Stop();
            }
          }
        }
      }
    }
  }

  public event System.Action<bool> IsTurnOn
  {
    add
    {
      // Removing first turns a repeated subscription of the same handler into a no-op, so each
      // handler runs once per assignment.
      m_IsTurnOn -= value;
      m_IsTurnOn += value;
    }

    remove
    {
      m_IsTurnOn -= value;
    }
  }

  private System.Action<bool> m_IsTurnOn = null;
}
