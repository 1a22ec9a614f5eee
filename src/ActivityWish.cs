using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;
using DG.Tweening;
using static GameEnums;
using UnityEngine;

/// <summary>
/// A wish about a character's wish for an activity they expressed.
/// </summary>
/// 
[System.Serializable]
public class ActivityWish : Wish
{
    private const string BUBBLE_ICON_NAME = "Wish_Bubble_Activity";
    private const string IDLE_ICON_NAME = "Wish_Dot_Activity";

    /// <summary>
    /// Maps each activity type to when a wish for it counts as met: on entering the activity
    /// (anchor occupied) or on leaving it (anchor empty back). A type missing here makes
    /// ValidateWishCompletion throw when its anchor name matches the wish.
    /// </summary>
    private static readonly Dictionary<eActivityType, eActivityWishCompletionType> ACTIVITY_COMPLETION_TYPE = new Dictionary<eActivityType, eActivityWishCompletionType>()
    {
        { eActivityType.NONE, eActivityWishCompletionType.NONE },
        { eActivityType.DISHWASHING, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.COMPUTER, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.VIRTUAL_MIRROR_DRESSUP, eActivityWishCompletionType.ON_ACTIVITY_LEAVE },
        { eActivityType.YOGA, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.SLEEPING, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.DANCE_FLOOR, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.PHOTOSHOOT, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.PUPPY_FEEDER, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.MUSIC_DRUMS, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.MUSIC_SING, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.MUSIC_PIANO, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.MOVIE_NIGHT, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.POOL_SLIDE, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.POOL_DIVE, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.POOL_SWIM, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.POOL_DJ_TABLE, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.PET_CATCH_OBJECT, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.TOILET, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.BATH, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.SHOWER, eActivityWishCompletionType.ON_ACTIVITY_ENTER },
        { eActivityType.HAIR_STYLING, eActivityWishCompletionType.ON_ACTIVITY_LEAVE }
    };
    

    /// <summary>
    /// Type of completion for requested activity.
    /// </summary>
    private enum eActivityWishCompletionType
    {
        /// <summary>
        /// Completes the wish while a character occupies the anchor.
        /// </summary>
        ON_ACTIVITY_ENTER,
        /// <summary>
        /// Completes the wish once the anchor is empty again, after the character has left.
        /// </summary>
        ON_ACTIVITY_LEAVE,
        /// <summary>
        /// Never completes through ValidateWishCompletion, since neither enter nor leave matches.
        /// </summary>
        NONE
    }


    /// <summary>
    /// Type of wish.
    /// </summary>
    public override eWishType WishType { get { return eWishType.ACTIVITY; } }


    /// <summary>
    /// Initializes a wish for an activity a character expressed.
    /// </summary>
    /// <param name="wishedForObject"> Name of the activity the character expressed their want for. </param>
    /// <param name="reward"> Actual reward received per wish for an activity. </param>
    public ActivityWish(string wishedForObject, int reward) : base(wishedForObject, reward)
    {
    }

    /// <summary>
    /// Initializes a wish for an activity
    /// </summary>
    /// <param name="wishedForObject"> Name of the activity the character expressed their want for. </param>
    public ActivityWish(string wishedForObject) : base(wishedForObject)
    {
        // Assigns the same value the base constructor received.
        m_WishedForObject = wishedForObject;
    }

    /// <summary>
    /// Method called when the wish bubble is tapped by the player.
    /// </summary>
    /// <param name="transform"> Wish bubble transform. </param>
    /// <returns> The sequence to play when the wish bubble is tapped. </returns>
    public override Sequence OnBubbleTappedSequence(Transform transform)
    {
        // No tap sequence for activity wishes; callers get null.
        return null;
    }

    /// <summary>
    /// Method used to validate whether or not we have completed our wish for a given interactiveObject.
    /// The interactiveObject will be an Activity a character is expecting to use.
    /// </summary>
    /// <param name="interactiveObject"> Object we're comparing when validating wish completion. </param>
    /// <returns> Whether or not we have completed our wish. </returns>
    public override bool ValidateWishCompletion(InteractiveObject interactiveObject)
    {
        // Every animation anchor on the object is checked, so one object offering several
        // activities can satisfy the wish through any of them.
        List<CharacterAnimationAnchorComponent> animationAnchors = interactiveObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();
        
        for (int i = 0; i < animationAnchors.Count; i++)
        {
            // Substring match on the enum name: a wish of "POOL" matches POOL_SLIDE, POOL_DIVE,
            // POOL_SWIM and POOL_DJ_TABLE alike, and an empty wish string matches every anchor.
            if (animationAnchors[i].ActivityType.ToString().Contains(m_WishedForObject))
            {
                // if we want to complete the wish on enter, make sure we are not empty...
                if ((ACTIVITY_COMPLETION_TYPE[animationAnchors[i].ActivityType] == eActivityWishCompletionType.ON_ACTIVITY_ENTER && !animationAnchors[i].IsEmpty)
                    // if we want to complete the wish on leave, make sure we are empty
                    || (ACTIVITY_COMPLETION_TYPE[animationAnchors[i].ActivityType] == eActivityWishCompletionType.ON_ACTIVITY_LEAVE && animationAnchors[i].IsEmpty))
                {
                    // only return true if the anchor wasn't previously activated with proper id...
                    if (animationAnchors[i].CustomActivityWishCompletedOverride)
                    {
                        // Returns on the first anchor that passes the occupancy check and has its
                        // override flag set; an anchor without the flag never completes the wish
                        // even when occupied.
                        return true;
                    }
                }
            }
        }

        // Also reached when the object has no animation anchors at all.
        return false;
    }

    /// <summary>
    /// Gets the name of the idle icon for activity wishes.
    /// </summary>
    /// <returns> The idle icon name. </returns>
    public override string GetIdleIconName()
    {
        return IDLE_ICON_NAME;
    }

    /// <summary>
    /// Gets the name of the bubble icon for activity wishes.
    /// </summary>
    /// <returns> The bubble icon name. </returns>
    public override string GetBubbleIconName()
    {
        return BUBBLE_ICON_NAME;
    }

    public override string GetWishBubbleIconName()
    {
        // The bubble shows the wished activity's own icon, derived from the stored name rather
        // than the generic activity bubble icon.
        return m_WishedForObject.EnumToAssetName();
    }

    /// <summary>
    /// Matches by the same substring rule as ValidateWishCompletion but skips the occupancy and
    /// override checks, so any activity whose name contains the wish counts.
    /// </summary>
    public bool ForceValidateWish(eActivityType activity)
    {
        // Name containment only, e.g. wish "MUSIC" against MUSIC_PIANO returns true.
        return activity.ToString().Contains(m_WishedForObject);
    }
}
