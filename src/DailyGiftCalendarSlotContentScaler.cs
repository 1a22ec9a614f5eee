/// Purpose: Finds a suitable scale for ItemDataHolder to fit within a box collider.

using UnityEngine;

/// <summary>
/// Scales an ItemDataHolder uniformly so its box collider fits inside the size of
/// m_ContentCollider. The item is briefly parented under the collider at unit scale, then measured
/// and scaled. It is then returned to its old parent, and the collider's scale and active state are
/// restored. An item without a BoxCollider is only logged.
/// </summary>
public class DailyGiftCalendarSlotContentScaler : MonoBehaviour
{
  [SerializeField] protected BoxCollider m_ContentCollider;

  public void ScaleObjectToFit(ItemDataHolder itemDataHolder)
  {
    if (itemDataHolder.BoxCollider != null)
    {
      Vector3 originalScale = m_ContentCollider.transform.localScale;
      bool isEnabled = m_ContentCollider.gameObject.activeSelf;
      Transform originalParent = itemDataHolder.transform.parent;
      m_ContentCollider.transform.localScale = Vector3.one;
      m_ContentCollider.gameObject.SetActive(true);
      itemDataHolder.transform.parent = m_ContentCollider.transform;
      itemDataHolder.transform.localPosition = Vector3.zero;
      itemDataHolder.transform.localEulerAngles = Vector3.zero;
      itemDataHolder.transform.localScale = Vector3.one;

      Bounds itemDataHolderBounds = itemDataHolder.BoxCollider.bounds;
      Vector2 contentColliderSize = m_ContentCollider.size;
      float widthScale = contentColliderSize.x / itemDataHolderBounds.size.x;
      float heightScale = contentColliderSize.y / itemDataHolderBounds.size.y;
      // The smaller ratio wins so that both axes fit. For example, a 2 by 1 box and a 4 by 1 item
      // give ratios 0.5 and 1, so the item is scaled by 0.5 to 2 by 0.5.
      float correctScale = widthScale < heightScale ? widthScale : heightScale;
      // The multiply acts on the unit scale set above, so every axis ends up equal to
      // correctScale.
      itemDataHolder.transform.localScale *= correctScale;

      // Reparenting keeps world scale, so the fitted size survives the move back.
      itemDataHolder.transform.parent = originalParent;
      m_ContentCollider.transform.localScale = originalScale;
      m_ContentCollider.gameObject.SetActive(isEnabled);
    }
    else
    {
      Debug.LogError("itemDataHolder.BoxCollider is null " + itemDataHolder.WinnableObjectName);
    }
  }
}
