/*
 * Adds no overrides, so it behaves exactly as GardenToolTransformationComponent does.
 */
using UnityEngine;
using DG.Tweening;

public class SeedTreeTransformationComponent : GardenToolTransformationComponent
{
}
