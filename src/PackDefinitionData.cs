/*
 * Defines a fixed set of pack identities as static readonly instances of a serializable
 * TypeSafeEnum subclass, so callers can pass these shared objects around and compare them instead
 * of using raw strings or numbers.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PackDefinitionData : TypeSafeEnum
{    
    /// <summary>
    /// Each static field below calls this constructor once during class initialization, so each
    /// field holds its own instance.
    /// </summary>
    public PackDefinitionData() : base(){}

    public static readonly PackDefinitionData PACK_1 = new PackDefinitionData();
    public static readonly PackDefinitionData PACK_2 = new PackDefinitionData();
    public static readonly PackDefinitionData UNLOCK_ALL = new PackDefinitionData();
    public static readonly PackDefinitionData DEFAULT_PACK = new PackDefinitionData();
    
    public static readonly PackDefinitionData PUPPY_PACK = new PackDefinitionData();
    public static readonly PackDefinitionData MOVIE_NIGHT = new PackDefinitionData();
    public static readonly PackDefinitionData POOL_PARTY = new PackDefinitionData();
    public static readonly PackDefinitionData DANCE_PARTY = new PackDefinitionData();
    public static readonly PackDefinitionData FASHION_PHOTOSHOOT = new PackDefinitionData();
    public static readonly PackDefinitionData ROCK_BAND = new PackDefinitionData();
    public static readonly PackDefinitionData HAIR_SALON = new PackDefinitionData();
    public static readonly PackDefinitionData ALPHA_EVERYTHIN_ELSE = new PackDefinitionData();
}
