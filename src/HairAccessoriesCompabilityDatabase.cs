/*
 * Answers whether an accessory may not be worn with a given hair item, using a fixed table built
 * once in the static constructor. The table maps an exact hair identifier to the accessory name
 * prefixes it rules out. IsAccessoryExcluded looks up the hair and tests the accessory against
 * each of its prefixes in turn. Hair identifiers missing from the table exclude nothing.
 */
using System.Collections.Generic;

public static class HairAccessoriesCompabilityDatabase
{
	/// <summary>
	/// These are prefixes, not full names: an accessory counts as matched when its name starts with
	/// one of them, so "Hat10" also matches any longer name that begins with it, such as "Hat100".
	/// </summary>
	private const string HEADBAND_KEYWORD = "Hat10";
	private const string HEADPHONES_KEYWORD = "Headphone";
	private const string HEADWRAP1_KEYWORD = "Hat08";
	private const string HEADWRAP2_KEYWORD = "Hat09";

	/// <summary>
	/// Keyed by exact hair identifier using the default case-sensitive string comparer; each value
	/// lists the accessory prefixes excluded for that hair. It is filled only in the static
	/// constructor and never changed after.
	/// </summary>
	private readonly static Dictionary<string, List<string>> m_ExcludedAccessoryByHairDictionary;

	/// <summary>
	/// Returns true on the first prefix that starts the accessory name, so list order only affects
	/// how soon the loop stops. A null hair throws from the dictionary lookup; a null accessory
	/// throws only when the hair is listed. Example: for "Hair05InteractiveObject", whose list
	/// holds only HEADWRAP1_KEYWORD, an accessory starting with "Hat08" gives true and one starting
	/// with "Hat09" gives false.
	/// </summary>
	public static bool IsAccessoryExcluded(string hair, string accessory)
	{
		if (m_ExcludedAccessoryByHairDictionary.ContainsKey(hair))
		{
			var list = m_ExcludedAccessoryByHairDictionary[hair];

			for (int i = 0; i < list.Count; ++i)
			{
				var keyword = list[i];
				if (accessory.StartsWith(keyword))
				{
					return true;
				}
			}
		}

		// Reached when the hair has no entry or none of its prefixes match the accessory.
		return false;
	}

	/// <summary>
	/// Runs once, before the first call to IsAccessoryExcluded, so the table is always ready when
	/// it is read.
	/// </summary>
	static HairAccessoriesCompabilityDatabase()
	{
		// Each key must appear only once, because the collection initializer calls Add and a
		// duplicate key would throw, so the type would fail to initialize.
		m_ExcludedAccessoryByHairDictionary = new Dictionary<string, List<string>>
		{

			{ "Hair01BarbieInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair33BarbieInteractiveObject",          new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01BarbieInteractiveObject",       new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair32NikkiInteractiveObject",           new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01NikkiInteractiveObject",        new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair05InteractiveObject",                new List<string> { HEADWRAP1_KEYWORD } },

			{ "Hair07TeresaInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair28TeresaInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair21TeresaInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair23TeresaInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01TeresaInteractiveObject",       new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair22ReneeInteractiveObject",           new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair11InteractiveObject",                new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01ReneeInteractiveObject",        new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair09DaisyInteractiveObject",           new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair24DaisyInteractiveObject",           new List<string> { HEADBAND_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01DaisyInteractiveObject",        new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair08SkipperInteractiveObject",         new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD, HEADPHONES_KEYWORD } },

			{ "Hair30SkipperInteractiveObject",         new List<string> { HEADBAND_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01SkipperInteractiveObject",      new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair25ChelseaInteractiveObject",         new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair12ChelseaInteractiveObject",         new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "WetHair01ChelseaInteractiveObject",      new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair03InteractiveObject",                new List<string> { HEADBAND_KEYWORD, HEADPHONES_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair36StacieInteractiveObject",          new List<string> { HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair37StacieInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },

			{ "Hair38StacieInteractiveObject",          new List<string> { HEADBAND_KEYWORD, HEADWRAP1_KEYWORD, HEADWRAP2_KEYWORD } },
		};
	}
}
