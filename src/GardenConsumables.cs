/*
 * Creates and loads one configuration object in Init; InitialAmountData reads it, so reading
 * before Init dereferences a null field.
 */
using UnityEngine;
using TelraTia.Extensions;
using static GameEnums;

public static class GardenConsumables {
static GardenConsumablesConfiguration m_Configuration;
public static GardenConsumablesInitialAmountData InitialAmountData
{
	get { return m_Configuration.InitialAmountData; }
}

public static void Init()
{
	m_Configuration = ScriptableObject.CreateInstance<GardenConsumablesConfiguration>();
	m_Configuration.Load();
}
}
