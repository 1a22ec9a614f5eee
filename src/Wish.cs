/*
 * Abstract base for a character's wish. It holds the wished-for object's name, normalized through
 * BDHSaveManagerHelper.FormatObjectName, and a reward that defaults to 50. Subclasses override the
 * wish type, icons, bubble-tap sequence and completion check. By default a wish completes on a
 * case-sensitive substring match of the object's cached name, checked across every item when the
 * object is a stack. Icon lookup maps colour and flavour variants to a shared base name through a
 * static table.
 */
using System.Collections.Generic;

[System.Serializable]
public abstract class Wish
{
	/// <summary>
	/// Filled on first read with the runtime type's name, so a subclass reports its own name rather
	/// than Wish.
	/// </summary>
	protected string m_CachedTypeName = null;

	protected int m_WishReward = 0;
	protected string m_WishedForObject = null;

	/// <summary>
	/// Used by the constructors that take no reward argument.
	/// </summary>
	private const int DEFAULT_REWARD = 50;
	public const int CRAFTING_REWARD = 50;

	// Creating internal dictionary to override certain wished for objects to default to first asset in their cluster
	private static readonly Dictionary<string, string> m_WishedForObjectNameOverrideDictionary = new Dictionary<string, string>
	{
		// Cake Food Tables
		{ "Choco_CakeLayer01", "Cake" },
		{ "Choco_CakeLayer02", "Cake" },
		{ "Choco_CakeLayer03", "Cake" },
		{ "Rainbow_CakeLayer01", "Cake" },
		{ "Rainbow_CakeLayer02", "Cake" },
		{ "Rainbow_CakeLayer03", "Cake" },
		{ "RedVelvet_CakeLayer01", "Cake" },
		{ "RedVelvet_CakeLayer02", "Cake" },
		{ "RedVelvet_CakeLayer03", "Cake" },
		{ "Strawberry_CakeLayer01", "Cake" },
		{ "Strawberry_CakeLayer02", "Cake" },
		{ "Strawberry_CakeLayer03", "Cake" },
		{ "Vanille_CakeLayer01", "Cake" },
		{ "Vanille_CakeLayer02", "Cake" },
		{ "Vanille_CakeLayer03", "Cake" },

		// Pet Sport Ball Toy Tables
		{ "PetSportBallBlue", "PetSportBall" },
		{ "PetSportBallGreen", "PetSportBall" },
		{ "PetSportBallPink", "PetSportBall" },
		{ "PetSportBallPurple", "PetSportBall" },
		{ "PetSportBallYellow", "PetSportBall" },

		// Pet Kong Tables
		{ "PetKongBlue", "PetKong" },
		{ "PetKongPink", "PetKong" },
	};

	public Wish(InteractiveObject wishedForObject)
	{
		// Every constructor formats the name the same way, so ValidateWishCompletion and the icon
		// lookup compare against the formatted form.
		m_WishedForObject = BDHSaveManagerHelper.FormatObjectName(wishedForObject.CachedName);
		m_WishReward = DEFAULT_REWARD;
	}

	public Wish(InteractiveObject wishedForObject, int reward)
	{
		m_WishedForObject = BDHSaveManagerHelper.FormatObjectName(wishedForObject.CachedName);
		m_WishReward = reward;
	}

	public Wish(string wishedForObject)
	{
		m_WishedForObject = BDHSaveManagerHelper.FormatObjectName(wishedForObject);
		m_WishReward = DEFAULT_REWARD;
	}

	public Wish(string wishedForObject, int reward)
	{
		m_WishedForObject = BDHSaveManagerHelper.FormatObjectName(wishedForObject);
		m_WishReward = reward;
	}

	public int WishReward
	{
		get { return m_WishReward; }
	}

	public string WishedForObject
	{
		get { return m_WishedForObject; }
	}

	public string CachedTypeName
	{
		get
		{
			if (m_CachedTypeName == null)
			{
				m_CachedTypeName = GetType().Name;
			}

			return m_CachedTypeName;
		}
	}

	public virtual GameEnums.eWishType WishType
	{
		// The base returns NONE; subclasses supply their own type.
		get { return GameEnums.eWishType.NONE; }
	}

	// Can be overridden to have more complex validation methods
	public virtual bool ValidateWishCompletion(InteractiveObject interactiveObject)
	{
		// Substring test, so a wish for "Cake" is met by "Choco_CakeLayer01". For a stack, one
		// matching item anywhere in it is enough.
		StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
		return stackableComponent != null
			? stackableComponent.GetAllItemsInStack().Exists(i => i.InteractiveObject.CachedName.Contains(m_WishedForObject))
			: interactiveObject.CachedName.Contains(m_WishedForObject);
	}

	// Can be overridden to have custom sequences
	public virtual DG.Tweening.Sequence OnBubbleTappedSequence(UnityEngine.Transform transform)
	{
		// Null means the wish has no custom tap sequence.
		return null;
	}

	public virtual string GetIdleIconName()
	{
		return string.Empty;
	}

	public virtual string GetBubbleIconName()
	{
		return string.Empty;
	}

	public virtual string GetWishBubbleIconName()
	{
		// Allow for lookup names that don't match based on Data tables. E.g. for crafting, target specific food rather than it's plated version
		if (m_WishedForObjectNameOverrideDictionary.TryGetValue(m_WishedForObject, out string overriddenWishedForObject))
		{
			return overriddenWishedForObject;
		}

		return m_WishedForObject;
	}
}
