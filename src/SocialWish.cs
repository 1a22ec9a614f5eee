using DG.Tweening;
using static GameEnums;
using UnityEngine;

/// <summary>
/// A wish about a character's wish for social interactions they expressed.
/// </summary>
/// 
public class SocialWish : Wish
{
    /// <summary>
    /// Social wishes reuse the "Bring" icon set.
    /// </summary>
    private const string BUBBLE_ICON_NAME = "Wish_Bubble_Bring";
    private const string IDLE_ICON_NAME = "Wish_Dot_Bring";
    
    /// <summary>
    /// Type of wish.
    /// </summary>
    public override eWishType WishType { get { return eWishType.SOCIAL_INTERACTION; } }


    /// <summary>
    /// Initializes a wish for an object a character expressed.
    /// </summary>
    /// <param name="wishedForObject"> Name of the object the character expressed their want for. </param>
    public SocialWish(string wishedForObject) : base(wishedForObject)
    {
    }

    /// <summary>
    /// Initializes a wish for an object a character expressed.
    /// </summary>
    /// <param name="wishedForObject"> Name of the object the character expressed their want for. </param>
    /// <param name="reward"> Actual reward received per wish for an object. </param>
    public SocialWish(string wishedForObject, int reward) : base(wishedForObject, reward)
    {
    }

    /// <summary>
    /// Method called when the wish bubble is tapped by the player.
    /// </summary>
    /// <param name="transform"> Wish bubble transform. </param>
    /// <returns> The sequence to play when the wish bubble is tapped. </returns>
    public override Sequence OnBubbleTappedSequence(Transform transform)
    {
        // No tap sequence for social wishes; callers get null.
        return null;
    }

    /// <summary>
    /// Gets the name of the idle icon for social wishes.
    /// </summary>
    /// <returns> The idle icon name. </returns>
    public override string GetIdleIconName()
    {
        // Idle dot icon shared by all social wishes.
        return IDLE_ICON_NAME;
    }

    /// <summary>
    /// Gets the name of the bubble icon for social wishes.
    /// </summary>
    /// <returns> The bubble icon name. </returns>
    public override string GetBubbleIconName()
    {
        // Bubble icon shared by all social wishes.
        return BUBBLE_ICON_NAME;
    }
}
