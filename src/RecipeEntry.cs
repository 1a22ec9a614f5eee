using UnityEngine;

/// <summary>
/// Encapsulates data from a Recipe for display in UI. Ordered differently than DataEntry to display different information.
/// </summary>
public class RecipeEntry : BoundsEntry
{
	/// <summary>
	/// Only used for initialization of base(). 
	/// </summary>
	public RecipeEntry()
	{ }
}
