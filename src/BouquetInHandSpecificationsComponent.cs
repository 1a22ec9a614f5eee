using UnityEngine;
using DG.Tweening;

/// <summary>
/// This attach to any object that needs to follow the pinnable logic using an offset target
/// </summary>
public class BouquetInHandSpecificationsComponent : InHandSpecificationsComponent
{
	#region Protected Vars
	[SerializeField][Header("Bouquet Specifications")]
	protected BouquetInterfaceLoaderComponent m_InterfaceLoader;
	[SerializeField]
	protected Transform m_SmallBouquetTransform;
	[SerializeField]
	protected Transform m_MediumBouquetTransform;
	[SerializeField]
	protected Transform m_LargeBouquetTransform;
	#endregion

	/// <summary>
	/// Get the correct offset for the current bouquet size.
	/// </summary>
	/// <returns>Returns the hand offset transform.</returns>
	public override Transform GetHandOffset(GameEnums.eCharacters character, GameEnums.eCharacterHand hand)
	{
		// Starts from the base offset, so a bouquet index outside 1 to 3 keeps the default hand
		// offset.
		Transform retVal = base.GetHandOffset(character, hand);
		// With no loaded interface yet, the small bouquet offset is used, matching the interface's
		// own default index of 1.
		if(m_InterfaceLoader != null && m_InterfaceLoader.LoadedInterfaceComponent != null)
		{
			switch(m_InterfaceLoader.LoadedInterfaceComponent.CurrentBouquetIndex)
			{
				case 1:
				{
					retVal = m_SmallBouquetTransform;
				}
				break;

				case 2:
				{
					retVal = m_MediumBouquetTransform;
				}
				break;

				case 3:
				{
					retVal = m_LargeBouquetTransform;
				}
				break;
			}
		}
		else
		{
			// Covers the case where the loader is unset or its interface failed to load.
			retVal = m_SmallBouquetTransform;
		}
		return retVal;
	}
}
