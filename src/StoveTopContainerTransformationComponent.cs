using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Burner container that only allows transformations while one of the accepted items is the first
/// item stacked on it.
/// </summary>
public class StoveTopContainerTransformationComponent : ContainerTransformationComponent
{
  [SerializeField]
  protected List<GameEnums.eAttributes> m_AcceptedTops;

  public StackableComponent StackableComponent
  {
    get { return m_StackableComponent; }
  }

  public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
  {
    // Only accept food item transformation if there is an accepted item on this burner
    if (AcceptedItemOnTop())
    {
      return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
    }

    return false;
  }

  public override bool IsContainerTransformationPossible(GameEnums.eActionType actionType)
  {
    // Only take out any item out the burner if there is an accepted item on this burner
    if (AcceptedItemOnTop())
    {
      return base.IsContainerTransformationPossible(actionType);
    }

    return false;
  }

  public virtual bool AcceptedItemOnTop()
  {
    // An empty accepted list means anything is accepted, including an empty burner.
    if (m_AcceptedTops.Count == 0)
    {
      return true;
    }

    List<StackableComponent> stackables = m_StackableComponent.GetAllChildrenStackable(true);

    // The '1' index position count is to bypass the burner stackable with itself
    if (stackables.Count <= 1)
    {
      return false;
    }

    for (int i = 0; i < m_AcceptedTops.Count; i++)
    {
      // Only index 1 is checked, the item directly on the burner, since index 0 is the burner
      // itself; higher items are ignored.
      if (InteractiveObjectHelper.IsAttributeContainedInList(stackables[1].InteractiveObject.Attributes, m_AcceptedTops[i]))
      {
        return true;
      }
    }

    return false;
  }
}
