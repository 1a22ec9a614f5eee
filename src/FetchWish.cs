/*
 * Defines the wish to bring an object: fixed icon names, a tap animation for its bubble, and
 * completion checks. ValidateWishCompletion hands the check to
 * WishRelatedDatabase.ValidateFetchWish. SpecificObjectValidation applies looser matching: the
 * cake, pie, PetSportBall and PetKong families accept any variant, and sliced bread or toast
 * counts only when it forms a sandwich with a filling.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

[System.Serializable]
public class FetchWish : Wish
{
    #region Constants
    private const string BUBBLE_ICON_NAME = "Wish_Bubble_Bring";
    private const string IDLE_ICON_NAME = "Wish_Dot_Bring";
    #endregion

    #region Variables
    /// <summary>
    /// Timeline for OnBubbleTappedSequence: scale up at 0 s over 0.5 s, and scale down starting at
    /// 2 s over 0.5 s. The bubble therefore holds 1.5x from 0.5 s to 2 s and is back to 1 at 2.5 s.
    /// </summary>
    private float SCALE_UP_TIME_POSITION = 0;
    private float SCALE_UP_DURATION = 0.5f;
    private float SCALE_DOWN_DURATION = 0.5f;
    private float SCALE_DOWN_TIME_POSITION = 2;
    private Vector3 SCALE_UP_VALUE = new Vector3(1.5f, 1.5f, 1.5f);
    private Vector3 SCALE_DOWN_VALUE = Vector3.one;
    /// <summary>
    /// Formatted names that ValidateSandwich does not count as filling.
    /// </summary>
    private static readonly List<string> m_WishValidationIgnoredObjectsList = new List<string>() { "CakePlate", "Plate" };
    #endregion

    #region Properties
    public override GameEnums.eWishType WishType { get { return GameEnums.eWishType.FETCH_OBJECT; } }
    #endregion

    #region MonoBehaviour API
    #endregion

    #region Public Functions
    public FetchWish(InteractiveObject wishedForObject) : base(wishedForObject) { }
    public FetchWish(InteractiveObject wishedForObject, int reward) : base(wishedForObject, reward) { }
    public FetchWish(string wishedForObject) : base(wishedForObject) { }
    public FetchWish(string wishedForObject, int reward) : base(wishedForObject, reward) { }

    public override Sequence OnBubbleTappedSequence(Transform transform)
    {
        var sequence = DOTween.Sequence();
        // Insert places each tween at an absolute time in the sequence, not after the previous
        // tween.
        sequence
            .Insert(SCALE_UP_TIME_POSITION, transform.DOScale(SCALE_UP_VALUE, SCALE_UP_DURATION).SetEase(Ease.OutBounce))
            .Insert(SCALE_DOWN_TIME_POSITION, transform.DOScale(SCALE_DOWN_VALUE, SCALE_DOWN_DURATION).SetEase(Ease.InElastic));
        return sequence;
    }

    public override bool ValidateWishCompletion(InteractiveObject interactiveObject)
    {
        return WishRelatedDatabase.ValidateFetchWish(m_WishedForObject, interactiveObject);
    }

    public override string GetIdleIconName()
    {
        return IDLE_ICON_NAME;
    }

    public override string GetBubbleIconName()
    {
        return BUBBLE_ICON_NAME;
    }
    #endregion

    #region Protected Functions
    /// <summary>
    /// Each family block returns true on a match but falls through on a miss. A wished name
    /// containing both Cake and Pie is therefore tried against both families before the switch.
    /// Example: if the wished name contains Cake and any stack item's formatted name contains Cake,
    /// the result is true even when the given object itself is not cake.
    /// </summary>
    protected bool SpecificObjectValidation(InteractiveObject interactiveObject)
    {
        // If the player is looking for a Cake, accepts all cake slices.
        if (BDHSaveManagerHelper.FormatObjectName(WishedForObject).Contains("Cake"))
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

            if (stackableComponent != null)
            {
                // Searches every item returned by GetAllItemsInStack(true), not only the given
                // object.
                if (stackableComponent.GetAllItemsInStack(true).Exists(i => BDHSaveManagerHelper.FormatObjectName(i.CachedName).Contains("Cake")))
                {
                    return true;
                }
            }

            if (BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName).Contains("Cake"))
            {
                return true;
            }
        }

        // If the player is looking for a Pie, accepts all pie slices.
        if (BDHSaveManagerHelper.FormatObjectName(WishedForObject).Contains("Pie"))
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

            if (stackableComponent != null)
            {
                if (stackableComponent.GetAllItemsInStack(true).Exists(i => BDHSaveManagerHelper.FormatObjectName(i.CachedName).Contains("Pie")))
                {
                    return true;
                }
            }

            if (BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName).Contains("Pie"))
            {
                return true;
            }
        }

        // If the player is looking for a PetSportBall, accepts any PetSportBall variant.
        if (BDHSaveManagerHelper.FormatObjectName(WishedForObject).Contains("PetSportBall"))
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

            if (stackableComponent != null)
            {
                if (stackableComponent.GetAllItemsInStack(true).Exists(i => BDHSaveManagerHelper.FormatObjectName(i.CachedName).Contains("PetSportBall")))
                {
                    return true;
                }
            }

            if (BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName).Contains("PetSportBall"))
            {
                return true;
            }
        }

        // If the player is looking for a PetKong, accepts any PetKong variant.
        if (BDHSaveManagerHelper.FormatObjectName(WishedForObject).Contains("PetKong"))
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

            if (stackableComponent != null)
            {
                if (stackableComponent.GetAllItemsInStack(true).Exists(i => BDHSaveManagerHelper.FormatObjectName(i.CachedName).Contains("PetKong")))
                {
                    return true;
                }
            }

            if (BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName).Contains("PetKong"))
            {
                return true;
            }
        }

        // Reached only when no family matched; anything other than sliced bread, toast or a glass
        // fails here.
        switch (interactiveObject.CachedFormattedName)
        {
            case "SlicedBread":
            case "Toast":
                return ValidateSandwich(interactiveObject);
            case "Glass":
                return ValidateGlassOfLiquid(interactiveObject);
            default:
                return false;
        }
    }

    /// <summary>
    /// Bread entries are the stack items whose CachedName contains the given object's CachedName.
    /// With two or more of them, the method discards the bread, the children of the last bread
    /// entry in list order, and plates, then succeeds if anything is left. Example: Plate,
    /// SlicedBread, Cheese, SlicedBread, where the last SlicedBread has no children, leaves Cheese,
    /// so true. SlicedBread, SlicedBread, Plate leaves nothing, so false.
    /// </summary>
    private bool ValidateSandwich(InteractiveObject interactiveObject)
    {
        // There must be at least 2 slices of bread with something other than plates between them.
        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
        // Without a stack component, a lone slice can never count as a sandwich.
        if (stackableComponent != null)
        {
            var allItems = stackableComponent.GetAllItemsInStack(false);
            var breadSlices = allItems.FindAll(s => s.InteractiveObject.CachedName.Contains(interactiveObject.CachedName));

            if (breadSlices.Count >= 2)
            {
                StackableComponent lastBreadSlice = breadSlices[breadSlices.Count - 1];
                var lastBreadChildren = lastBreadSlice.ChildStackableComponents;
                var defaultContents = allItems.Where(s => m_WishValidationIgnoredObjectsList.Contains(BDHSaveManagerHelper.FormatObjectName(s.InteractiveObject.CachedName)));

                // Except also drops duplicates; a single leftover item is enough.
                if (allItems.Except(breadSlices).Except(lastBreadChildren).Except(defaultContents).Count() > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool ValidateGlassOfLiquid(InteractiveObject interactiveObject)
    {
        return true;
    }
    #endregion

    #region Protected & Private Functions
    #endregion
}
