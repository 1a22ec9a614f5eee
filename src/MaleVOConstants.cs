/*
 * Static lookup tables turn game enums into sound, voice and music string keys. Floor values map
 * to music names per scene, and each of three characters maps to a name string and to a table of
 * reaction sounds. The outer reaction table stores references to the three nested tables, so a
 * lookup goes first by character, then by reaction type.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSceneMusicData {
	/// <summary>
	/// The empty dictionary made here is dropped as soon as the constructor runs, since the
	/// constructor always overwrites this field.
	/// </summary>
	private Dictionary<GameEnums.eFloor, string> m_FloorToMusicDictionary = new Dictionary<GameEnums.eFloor, string>();

	/// <summary>
	/// Keeps a reference to the caller's dictionary rather than a copy, and stores null as given.
	/// </summary>
	public GameSceneMusicData (Dictionary<GameEnums.eFloor,string> dictionary) {
		m_FloorToMusicDictionary = dictionary;
	}

	/// <summary>
	/// Returns the stored instance itself, so changes made through it show up for every holder of
	/// this object.
	/// </summary>
	public Dictionary<GameEnums.eFloor,string> FloorToMusicDictionary {
		get {return m_FloorToMusicDictionary;}
	}
}

public static class LifeEventsMusicData {
	/// <summary>
	/// The static readonly modifier fixes only the reference; the dictionary itself stays mutable.
	/// Only FIRST has an entry, so indexing with any other floor throws KeyNotFoundException.
	/// </summary>
	public static readonly GameSceneMusicData CandleNight = new GameSceneMusicData (new Dictionary<GameEnums.eFloor, string> { { GameEnums.eFloor.FIRST, "BDH_Music_InGameWinter" }});
}

public static class MaleVOConstants {

	/// <summary>
	/// The values are compile-time constants, so this table is complete no matter in what order the
	/// static fields are initialized.
	/// </summary>
	public static readonly Dictionary<GameEnums.eCharacters, string> MALE_TO_SFX = new Dictionary<GameEnums.eCharacters, string> (){
		{ GameEnums.eCharacters.DJ, DJ },
		{ GameEnums.eCharacters.KEN, KEN },
		{ GameEnums.eCharacters.ROOKIE, ROOKIE }
	};

	/// <summary>
	/// Reading a nested class's static field runs that class's static initializer first, so none of
	/// these entries is null. The inner tables differ in their keys: Ken's has SPEAK but no
	/// SADNESS, TIRED or REFUSAL, and the other two have the reverse. An indexer lookup for a
	/// missing reaction throws.
	/// </summary>
	public static readonly Dictionary<GameEnums.eCharacters, Dictionary<GameEnums.eCharacterReactionType, string>> EMOTION_TO_CHARACTER_SFX = new Dictionary<GameEnums.eCharacters, Dictionary<GameEnums.eCharacterReactionType, string>> (){
		{ GameEnums.eCharacters.DJ, MaleVOConstants.DJVOConstants.DJ_TO_EMOTION_SFX },
		{ GameEnums.eCharacters.KEN, MaleVOConstants.KenVOConstants.KEN_TO_EMOTION_SFX },
		{ GameEnums.eCharacters.ROOKIE, MaleVOConstants.RookieVOConstants.ROOKIE_TO_EMOTION_SFX }
	};

	public const string DJ = "CH_NAME_DJ";
	public const string KEN = "CH_NAME_KEN";
	public const string ROOKIE = "CH_NAME_ROOKIE";

	public static class KenVOConstants {
		/// <summary>
		/// Nine reactions, each with its own Ken-specific sound name.
		/// </summary>
		public static readonly Dictionary<GameEnums.eCharacterReactionType, string> KEN_TO_EMOTION_SFX = new Dictionary<GameEnums.eCharacterReactionType, string> (){
			{ GameEnums.eCharacterReactionType.JOY, "BDH_Emo_Joy_Ken" },
			{ GameEnums.eCharacterReactionType.LAUGHTER, 	"BDH_Emo_Laugh_Ken" },
			{ GameEnums.eCharacterReactionType.SURPRISE, "BDH_Emo_Surprise_Ken" },
			{ GameEnums.eCharacterReactionType.EXCITEMENT,"BDH_Emo_Excite_Ken" },
			{ GameEnums.eCharacterReactionType.CONFUSION, 	"BDH_Emo_Confu_Ken" },
			{ GameEnums.eCharacterReactionType.FRUSTRATION, 	"BDH_Emo_Frustration_Ken" },
			{ GameEnums.eCharacterReactionType.LOVE, "BDH_Emo_Love_Ken"},
			{ GameEnums.eCharacterReactionType.PANIC, "BDH_Emo_Panic_Ken"},
			{ GameEnums.eCharacterReactionType.SPEAK, "BDH_Emo_Speak_Ken" }
		};
	}

	public static class DJVOConstants {

		public static readonly Dictionary<GameEnums.eCharacterReactionType, string> DJ_TO_EMOTION_SFX = new Dictionary<GameEnums.eCharacterReactionType, string> (){
			{ GameEnums.eCharacterReactionType.JOY, "EMOTION_JOY" },
			{ GameEnums.eCharacterReactionType.LAUGHTER, 	"EMOTION_LAUGHTER" },
			{ GameEnums.eCharacterReactionType.SURPRISE, 	"EMOTION_SURPRISE" },
			{ GameEnums.eCharacterReactionType.EXCITEMENT, "EMOTION_EXCITEMENT" },
			{ GameEnums.eCharacterReactionType.CONFUSION, 	"EMOTION_CONFUSION" },
			{ GameEnums.eCharacterReactionType.FRUSTRATION, 	"EMOTION_FRUSTRATION_RANDOM" },
			{ GameEnums.eCharacterReactionType.LOVE, "EMOTION_LOVE_CUTE" },
			{ GameEnums.eCharacterReactionType.SADNESS, "EMOTION_SADNESS" },
			{ GameEnums.eCharacterReactionType.TIRED, "EMOTION_TIRED" },
			{ GameEnums.eCharacterReactionType.REFUSAL, "EMOTION_REFUSAL" },
			{ GameEnums.eCharacterReactionType.PANIC,"EMOTION_PANIC_RANDOM"}
		};
	}

	public static class RookieVOConstants {

		/// <summary>
		/// This table has the same keys and values as the DJ table, but it is a separate instance.
		/// </summary>
		public static readonly Dictionary<GameEnums.eCharacterReactionType, string> ROOKIE_TO_EMOTION_SFX = new Dictionary<GameEnums.eCharacterReactionType, string> (){
			{ GameEnums.eCharacterReactionType.JOY, "EMOTION_JOY" },
			{ GameEnums.eCharacterReactionType.LAUGHTER, 	"EMOTION_LAUGHTER" },
			{ GameEnums.eCharacterReactionType.SURPRISE, 	"EMOTION_SURPRISE" },
			{ GameEnums.eCharacterReactionType.EXCITEMENT, "EMOTION_EXCITEMENT" },
			{ GameEnums.eCharacterReactionType.CONFUSION, 	"EMOTION_CONFUSION" },
			{ GameEnums.eCharacterReactionType.FRUSTRATION, 	"EMOTION_FRUSTRATION_RANDOM" },
			{ GameEnums.eCharacterReactionType.LOVE, "EMOTION_LOVE_CUTE" },
			{ GameEnums.eCharacterReactionType.SADNESS, "EMOTION_SADNESS" },
			{ GameEnums.eCharacterReactionType.TIRED, "EMOTION_TIRED" },
			{ GameEnums.eCharacterReactionType.REFUSAL, "EMOTION_REFUSAL" },
			{ GameEnums.eCharacterReactionType.PANIC,"EMOTION_PANIC_RANDOM"}
		};
	}
}
