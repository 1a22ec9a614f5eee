/*
 * Declares a PlantComponent subtype that adds no members of its own.
 */
using UnityEngine;

public class TreePlantComponent : PlantComponent
{
}
