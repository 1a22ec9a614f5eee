/*
 * A WaterHandler subtype that adds no members and inherits everything.
 */
using UnityEngine;

public class GardenWaterHandler : WaterHandler
{
}
