/*
 * Builds a per-room lighting setup for the house and publishes it to shaders as global values.
 * Init sizes one slot per room in each light array, divides the house extents into a grid of
 * square cells and tags each cell with the index of the room covering it, then pushes the grid and
 * every room's encoded main, fill, rim and ceiling lights as global shader arrays. Rooms call back
 * into UpdateLightsOnMaterials after their light switches change, and that call re-encodes and
 * re-sends every light array. Tray and house exterior lights are encoded once and applied either
 * to a single material or globally under shared property names.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HouseLightingService : MonoBehaviour
{
	/// <summary>
	/// World-space edge length of one grid cell. It divides the house extents into cells, places
	/// each cell's sample point and turns positions into cell indices, and shaders receive it as
	/// _UnitSize.
	/// </summary>
	public const float ROOM_UNIT_SIZE = 4.0f;
	/// <summary>
	/// Fading up to MAX_SHADOW_STRENGTH uses this slower duration, and a fade to any other strength
	/// uses the fade-out duration.
	/// </summary>
	protected const float SHADOW_FADING_IN_TWEEN_DURATION = 0.5f;
	protected const float SHADOW_FADING_OUT_TWEEN_DURATION = 0.1F;
	protected const float MIN_SHADOW_STRENGTH = 0f;
	protected const float MAX_SHADOW_STRENGTH = 0.3f;

	// Shader ID constants
	public const string LIGHT_DIRECTION_ARRAY_ID = "_RoomLightDirections";
	public const string LIGHT_COLOR_ARRAY_ID = "_RoomLightColors";
	public const string FILL_LIGHT_DIRECTION_ARRAY_ID = "_RoomFillDirections";
	public const string FILL_LIGHT_COLOR_ARRAY_ID = "_RoomFillLightColors";
	public const string RIM_LIGHT_DIRECTION_ARRAY_ID = "_RoomRimDirections";
	public const string RIM_LIGHT_COLOR_ARRAY_ID = "_RoomRimLightColors";
	public const string CEILING_LIGHT_DIRECTION_ARRAY_ID = "_CeilingRoomLightDirections";
	public const string CEILING_LIGHT_COLOR_ARRAY_ID = "_CeilingRoomLightColors";
	public const string HOUSE_UNITS_ARRAY_ID = "_HouseUnits";

	public const string HOUSE_SIZE_ID = "_HouseSize";
	public const string HOUSE_ANCHOR_ID = "_HouseAnchor";
	public const string HOUSE_UNIT_SIZE_ID = "_UnitSize";

	// Max room count (this is what the shaders are hardcoded to use)
	private const int THEORETICAL_MAX_ROOM_COUNT = 10;

	[SerializeField]
	protected UnityEngine.Light m_ShadowLight;

	[SerializeField]
	protected bool m_UpdateInEditor = false;

	////////////////////
	// TRAY LIGHTING

	[SerializeField]
	[Header("Tray Lighting")]
	protected UnityEngine.Light m_TrayMainLight;
	[SerializeField]
	protected UnityEngine.Light m_TrayFillLight;
	[SerializeField]
	protected UnityEngine.Light m_TrayRimLight;

	////////////////////
	// HOUSE LIGHTING

	[SerializeField]
	[Header( "House Exterior Lighting" )]
	protected UnityEngine.Light m_ExteriorMainLight;
	[SerializeField]
	protected UnityEngine.Light m_ExteriorFillLight;
	[SerializeField]
	protected UnityEngine.Light m_ExteriorRimLight;

	// House settings
	protected Vector4 m_HouseSize = new Vector4( 0.0f, 0.0f, 0.0f, 0.0f );
	/// <summary>
	/// Starts at -1 and is set only when CreateHouseUnits finds a room whose id matches the roof
	/// terrace. Grid cells that no room contains get this value.
	/// </summary>
	protected int m_TerraceRoomIndex = -1; //The area outside the house must also be counted for correctly placed lighting

	// Light data (assumes rooms are ordered by their index to access the correct array index)
	protected Vector4[] m_LightDirections = null;
	protected Vector4[] m_LightColors = null;
	protected Vector4[] m_FillLightDirections = null;
	protected Vector4[] m_FillLightColors = null;
	protected Vector4[] m_RimLightDirections = null;
	protected Vector4[] m_RimLightColors = null;
	protected Vector4[] m_CeilingLightDirections = null;
	protected Vector4[] m_CeilingLightColors = null;
	/// <summary>
	/// Row-major grid with m_HouseSize.x cells per row, storing for each cell the index of the room
	/// that contains it, as a float. For a 4 by 3 house, cell (x=1, y=2) is at 2*4+1 = 9.
	/// </summary>
	protected float[] m_HouseUnits = null;

	// Tray light data
	protected Vector4 m_TrayMainLightDirection = new Vector4();
	protected Vector4 m_TrayMainLightColor = new Vector4();
	protected Vector4 m_TrayFillLightDirection = new Vector4();
	protected Vector4 m_TrayFillLightColor = new Vector4();
	protected Vector4 m_TrayRimLightDirection = new Vector4();
	protected Vector4 m_TrayRimLightColor = new Vector4();

	// House exterior light data
	protected Vector4 m_ExteriorMainLightDirection = new Vector4();
	protected Vector4 m_ExteriorMainLightColor = new Vector4();
	protected Vector4 m_ExteriorFillLightDirection = new Vector4();
	protected Vector4 m_ExteriorFillLightColor = new Vector4();
	protected Vector4 m_ExteriorRimLightDirection = new Vector4();
	protected Vector4 m_ExteriorRimLightColor = new Vector4();

	protected bool m_IsInitialized = false;

	/// <summary>
	/// Holds the only running shadow fade, so a new fade can kill the previous one before it
	/// starts.
	/// </summary>
	protected Tweener m_ShadowTween = null;


	/// <summary>
	/// The tier status is read again on every access. Because of that, the guarded methods below
	/// follow the current status, not the status at Init.
	/// </summary>
	protected bool IsFeatureEnabled
	{
		get
		{
			BDHTierSystemService.eFeatureStatus featureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus( BDHTierSystemService.eFeatureID.DYNAMIC_LIGHTING );
			// Only tier statuses other than DISABLED and LOW turn this feature on.
			return featureStatus != BDHTierSystemService.eFeatureStatus.DISABLED &&
					featureStatus != BDHTierSystemService.eFeatureStatus.LOW;
		}
	}

	
	protected void OnDestroy()
	{
		// Kills any running fade so that it doesn't keep tweening m_ShadowLight after this
		// component is destroyed.
		if( m_ShadowTween != null )
		{
			m_ShadowTween.Kill();
			m_ShadowTween = null;
		}
	}

	
	protected void Update()
	{
	}

	
	/// <summary>
	/// The order matters. The arrays are sized before UpdateRoomLightEncodeInfos writes into them
	/// by room index. CreateHouseUnits sets m_HouseSize, m_HouseUnits and the terrace index before
	/// AssignHouseUnitIds reads them, and both run before SendRoomDatasToMaterials uploads the
	/// grid. When the feature is off, nothing is allocated or encoded.
	/// </summary>
	public void Init()
	{
		if (IsFeatureEnabled)
		{
			// The room count is read once per array here. If rooms are added later, these arrays
			// don't grow.
			m_LightDirections = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_LightColors = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_FillLightDirections = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_FillLightColors = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_RimLightDirections = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_RimLightColors = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_CeilingLightDirections = new Vector4[GameServices.Instance.HouseService.Rooms.Count];
			m_CeilingLightColors = new Vector4[GameServices.Instance.HouseService.Rooms.Count];

			CreateHouseUnits();
			AssignHouseUnitIds();
			UpdateRoomLightEncodeInfos();
			SendRoomDatasToMaterials();
			// Initial shader light setup
			UpdateLightsOnMaterials();
			InitializeRoomAmbience();
			m_IsInitialized = true;
			m_ShadowLight.shadowStrength = MAX_SHADOW_STRENGTH;

			EncodeTrayLights();
			EncodeHouseExteriorLights();
		}
	}

	
	public void InitializeReflections()
	{
		InitializeRoomAmbience();
	}

	
	public void RegisterLightingControlObject(InteractiveObject targetInteractiveObject, Transform lightTransform)
	{
		if (IsFeatureEnabled)
		{
			List<Room> rooms = GameServices.Instance.HouseService.Rooms;
			for (int i = 0; i < rooms.Count; ++i)
			{
				rooms[i].RegisterLightingControlObject(targetInteractiveObject, lightTransform);
			}
		}
	}

	
	public void UnregisterLightingControlObject(InteractiveObject targetInteractiveObject, Transform lightTransform)
	{
		if (IsFeatureEnabled)
		{
			List<Room> rooms = GameServices.Instance.HouseService.Rooms;
			for (int i = 0; i < rooms.Count; ++i)
			{
				rooms[i].UnregisterLightingControlObject(targetInteractiveObject, lightTransform);
			}
		}
	}


	public void OnLightSwitchTriggered(InteractiveObject targetInteractiveObject)
	{
		if (IsFeatureEnabled)
		{
			List<Room> rooms = GameServices.Instance.HouseService.Rooms;
			for (int i = 0; i < rooms.Count; ++i)
			{
				// Pass function pointer to allow actions to trigger lighting updates
				rooms[i].OnLightSwitchTriggered(targetInteractiveObject, UpdateLightsOnMaterials );
			}
		}
	}

	
	public void SetToInitialRoomLights()
	{
		if (IsFeatureEnabled)
		{
			List<Room> rooms = GameServices.Instance.HouseService.Rooms;
			for (int i = 0; i < rooms.Count; ++i)
			{
				rooms[i].RoomLighting.SetToInitialRoomLighting(UpdateLightsOnMaterials);
			}
		}
	}

	
	/// <summary>
	/// Rebuilds the encoded data from the rooms' current light state before uploading it, so the
	/// shaders never get a stale snapshot.
	/// </summary>
	public void UpdateLightsOnMaterials()
	{
		if (IsFeatureEnabled)
		{
			UpdateRoomLightEncodeInfos();
			Shader.SetGlobalVectorArray(  LIGHT_DIRECTION_ARRAY_ID, m_LightDirections);
			Shader.SetGlobalVectorArray(  LIGHT_COLOR_ARRAY_ID, m_LightColors );
			Shader.SetGlobalVectorArray(  FILL_LIGHT_DIRECTION_ARRAY_ID, m_FillLightDirections );
			Shader.SetGlobalVectorArray(  FILL_LIGHT_COLOR_ARRAY_ID, m_FillLightColors );
			Shader.SetGlobalVectorArray(  RIM_LIGHT_DIRECTION_ARRAY_ID, m_RimLightDirections );
			Shader.SetGlobalVectorArray(  RIM_LIGHT_COLOR_ARRAY_ID, m_RimLightColors );
			Shader.SetGlobalVectorArray(  CEILING_LIGHT_DIRECTION_ARRAY_ID, m_CeilingLightDirections );
			Shader.SetGlobalVectorArray(  CEILING_LIGHT_COLOR_ARRAY_ID, m_CeilingLightColors );
		}
	}

	
	/// <summary>
	/// Gives one material the tray light values, under the same property names that
	/// ApplyTrayLighting sets globally.
	/// </summary>
	public void ApplyTrayLightToMaterial( Material material )
	{
		material.SetVector( "_MainLightDir", m_TrayMainLightDirection);
		material.SetVector( "_MainLightColor", m_TrayMainLightColor );
		material.SetVector( "_FillLightDir", m_TrayFillLightDirection );
		material.SetVector( "_FillLightColor", m_TrayFillLightColor );
		material.SetVector( "_RimLightDir", m_TrayRimLightDirection );
		material.SetVector( "_RimLightColor", m_TrayRimLightColor );
	}

	
	public void ApplyHouseExteriorLightToMaterial( Material material )
	{
		material.SetVector( "_MainLightDir", m_ExteriorMainLightDirection );
		material.SetVector( "_MainLightColor", m_ExteriorMainLightColor );
		material.SetVector( "_FillLightDir", m_ExteriorFillLightDirection );
		material.SetVector( "_FillLightColor", m_ExteriorFillLightColor );
		material.SetVector( "_RimLightDir", m_ExteriorRimLightDirection );
		material.SetVector( "_RimLightColor", m_ExteriorRimLightColor );
	}

	
	protected void ApplyTrayLighting()
	{
		Shader.SetGlobalVector( "_MainLightDir", m_TrayMainLightDirection );
		Shader.SetGlobalVector( "_MainLightColor", m_TrayMainLightColor );
		Shader.SetGlobalVector( "_FillLightDir", m_TrayFillLightDirection );
		Shader.SetGlobalVector( "_FillLightColor", m_TrayFillLightColor );
		Shader.SetGlobalVector( "_RimLightDir", m_TrayRimLightDirection );
		Shader.SetGlobalVector( "_RimLightColor", m_TrayRimLightColor );
	}

	
	protected void ApplyHouseExteriorLighting()
	{
		Shader.SetGlobalVector( "_MainLightDir", m_ExteriorMainLightDirection );
		Shader.SetGlobalVector( "_MainLightColor", m_ExteriorMainLightColor );
		Shader.SetGlobalVector( "_FillLightDir", m_ExteriorFillLightDirection );
		Shader.SetGlobalVector( "_FillLightColor", m_ExteriorFillLightColor );
		Shader.SetGlobalVector( "_RimLightDir", m_ExteriorRimLightDirection );
		Shader.SetGlobalVector( "_RimLightColor", m_ExteriorRimLightColor );
	}

	
	/// <summary>
	/// Unlike most methods here, this one isn't gated by IsFeatureEnabled. InitializeReflections
	/// reaches it directly.
	/// </summary>
	protected void InitializeRoomAmbience()
	{
		List<Room> rooms = GameServices.Instance.HouseService.Rooms;
		for (int i = 0; i < rooms.Count; ++i)
		{
			rooms[i].InitRoomAmbience();
		}
	}

	
	/// <summary>
	/// Encodes one light into its direction and color vectors and stores both at the same index,
	/// which keeps the two arrays paired by room.
	/// </summary>
	protected void EncodeLight( Light light, int index, ref Vector4[] lightDirections, ref Vector4[] lightColors )
	{
		Vector4 dir = LightEncoderHelper.EncodeLightDirection( light );
		Vector4 col = LightEncoderHelper.EncodeLightColor( light );

		lightDirections[index] = dir;
		lightColors[index] = col;
	}

	
	protected void UpdateRoomLightEncodeInfos()
	{
		int roomCount = GameServices.Instance.HouseService.Rooms.Count;

		for( int i = 0; i < roomCount; ++i )
		{
			// Rooms with no RoomLighting are skipped. Optional fill, rim and ceiling lights that
			// are null are skipped too, so their slots keep their last written value, or zero
			// after allocation. The main light is encoded without a null check.
			if (GameServices.Instance.HouseService.Rooms[i].RoomLighting != null)
			{
				EncodeLight(GameServices.Instance.HouseService.Rooms[i].RoomLighting.MainLight, i, ref m_LightDirections, ref m_LightColors);

				if (GameServices.Instance.HouseService.Rooms[i].RoomLighting.FillLight != null)
				{
					EncodeLight(GameServices.Instance.HouseService.Rooms[i].RoomLighting.FillLight, i, ref m_FillLightDirections, ref m_FillLightColors);
				}
				if (GameServices.Instance.HouseService.Rooms[i].RoomLighting.RimLight != null)
				{
					EncodeLight(GameServices.Instance.HouseService.Rooms[i].RoomLighting.RimLight, i, ref m_RimLightDirections, ref m_RimLightColors);
				}
				if (GameServices.Instance.HouseService.Rooms[i].RoomLighting.CeilingLight != null)
				{
					EncodeLight(GameServices.Instance.HouseService.Rooms[i].RoomLighting.CeilingLight, i, ref m_CeilingLightDirections, ref m_CeilingLightColors);
				}
			}
		}
	}

	
	protected void SendRoomDatasToMaterials()
	{
		// Shaders receive the cell size, the grid size in cells, the bottom-left world corner as
		// the grid anchor, and the cell-to-room table.
		Shader.SetGlobalFloat( HOUSE_UNIT_SIZE_ID, ROOM_UNIT_SIZE );
		Shader.SetGlobalVector( HOUSE_SIZE_ID, m_HouseSize );
		Shader.SetGlobalVector( HOUSE_ANCHOR_ID, GetHouseBottomLeftLimit() );
		Shader.SetGlobalFloatArray( HOUSE_UNITS_ARRAY_ID, m_HouseUnits );
	}

	
	protected void FadeShadows( float finalShadowStrenghtValue, Action onDone = null )
	{
		if (GameServices.Instance.HouseService == null)
		{
			return;
		}

		CancelTweeners();

		// For example, fading to 0.3 takes 0.5 seconds, and fading to 0 takes 0.1 seconds.
		float duration = (finalShadowStrenghtValue == MAX_SHADOW_STRENGTH) ? SHADOW_FADING_IN_TWEEN_DURATION : SHADOW_FADING_OUT_TWEEN_DURATION;

		m_ShadowTween = m_ShadowLight.DOShadowStrength(finalShadowStrenghtValue, duration)
			.OnComplete( () =>
			{
				if (onDone != null)
				{
					onDone();
				}
			});
	}

	
	protected void CancelTweeners()
	{
		if( m_ShadowTween != null )
		{
			m_ShadowTween.Kill();
			m_ShadowTween = null;
		}
	}

	
	protected void EncodeTrayLights()
	{
		// Tray lighting
		if( m_TrayMainLight != null )
		{
			m_TrayMainLightDirection = LightEncoderHelper.EncodeLightDirection( m_TrayMainLight );
			m_TrayMainLightColor = LightEncoderHelper.EncodeLightColor( m_TrayMainLight );
		}

		if( m_TrayRimLight != null )
		{
			m_TrayRimLightDirection = LightEncoderHelper.EncodeLightDirection( m_TrayRimLight );
			m_TrayRimLightColor = LightEncoderHelper.EncodeLightColor( m_TrayRimLight );
		}

		if( m_TrayFillLight != null )
		{
			m_TrayFillLightDirection = LightEncoderHelper.EncodeLightDirection( m_TrayFillLight );
			m_TrayFillLightColor = LightEncoderHelper.EncodeLightColor( m_TrayFillLight );
		}
	}

	
	protected void EncodeHouseExteriorLights()
	{
		if( m_ExteriorMainLight != null )
		{
			m_ExteriorMainLightDirection = LightEncoderHelper.EncodeLightDirection( m_ExteriorMainLight );
			m_ExteriorMainLightColor = LightEncoderHelper.EncodeLightColor( m_ExteriorMainLight );
		}

		if( m_ExteriorRimLight != null )
		{
			m_ExteriorRimLightDirection = LightEncoderHelper.EncodeLightDirection( m_ExteriorRimLight );
			m_ExteriorRimLightColor = LightEncoderHelper.EncodeLightColor( m_ExteriorRimLight );
		}

		if( m_ExteriorFillLight != null )
		{
			m_ExteriorFillLightDirection = LightEncoderHelper.EncodeLightDirection( m_ExteriorFillLight );
			m_ExteriorFillLightColor = LightEncoderHelper.EncodeLightColor( m_ExteriorFillLight );
		}
	}


	/// <summary>
	/// Each room builds its own units first. The house grid size then comes from the combined
	/// extents. For example, with a bottom-left corner at (-8, -4) and a top-right corner at (8,
	/// 8), xSize is (8+8)/4 = 4 and ySize is (8+4)/4 = 3, which gives 12 cells.
	/// </summary>
	protected void CreateHouseUnits()
	{
		// Find the room bounds
		for (int i = 0; i < GameServices.Instance.HouseService.Rooms.Count; ++i)
		{
			GameServices.Instance.HouseService.Rooms[i].CreateRoomUnits();
			if (GameServices.Instance.HouseService.Rooms[i].RoomData.RoomId == "RoomRoofTerrace")
			{
				m_TerraceRoomIndex = i;
			}
		}

		Vector3 houseBottomLeftLimit = GetHouseBottomLeftLimit();
		Vector3 houseTopRightLimit = GetHouseTopRightLimit();

		// Compile house size from rooms
		float xSize = ( houseTopRightLimit.x + Mathf.Abs( houseBottomLeftLimit.x ) ) / ROOM_UNIT_SIZE;
		float ySize = ( houseTopRightLimit.y + Mathf.Abs( houseBottomLeftLimit.y ) ) / ROOM_UNIT_SIZE;

		// Assigning a Vector2 to the Vector4 field leaves z and w at zero.
		m_HouseSize = new Vector2( xSize, ySize );

		// The cast truncates any fraction. With a 4 by 3 grid the product is exactly 12.
		int totalUnitSize = (int)( xSize * ySize );

		// Create the house units array (to be set to all 0, for the hallways)
		m_HouseUnits = new float[ totalUnitSize ];
	}

	
	protected void AssignHouseUnitIds()
	{
		List<Room> rooms = GameServices.Instance.HouseService.Rooms;

		Vector3 houseBottomLeftLimit = GetHouseBottomLeftLimit();

		int xIndex = 0;
		int yIndex = 0;
		// Each sample point sits at the center of its cell. With a bottom-left corner of (-8, -4),
		// cell 0 is sampled at (-6, -2) and cell 1 at (-2, -2).
		float xOffset = houseBottomLeftLimit.x + ROOM_UNIT_SIZE * 0.5f;
		float yOffset = houseBottomLeftLimit.y + ROOM_UNIT_SIZE * 0.5f;

		// Find the room for the unit (it's on the house's center)
		for (int i = 0; i < m_HouseUnits.Length; ++i)
		{
			Vector3 unitCenter = new Vector3( xIndex * ROOM_UNIT_SIZE + xOffset, yIndex * ROOM_UNIT_SIZE + yOffset, 0.0f );

			int correctRoomIndex = -1;
			// When several rooms contain the point, the first room in list order wins.
			for( int j = 0; j < rooms.Count; ++j )
			{
				if( rooms[j].IsPointInRoom( unitCenter ) )
				{
					correctRoomIndex = j;
					break;
				}
			}
				
			if( correctRoomIndex != -1 )
			{
				m_HouseUnits[i] = correctRoomIndex;
			}
			else // If no room was found, it must be the roof terrace
			{
				m_HouseUnits[i] = m_TerraceRoomIndex;
			}

			// Reset counters for next iteration
			xIndex++;
			// Walks the cells row by row. After m_HouseSize.x cells, x wraps to 0 and y moves up a
			// row, matching the row-major layout of m_HouseUnits.
			if( xIndex >= m_HouseSize.x )
			{
				xIndex = 0;
				yIndex++;
			}
		}
	}

	
	protected Vector3 GetHouseBottomLeftLimit()
	{
		// Compile extents from rooms
		Vector3 houseBottomLeftLimit = Vector3.zero;

		List<Room> rooms = GameServices.Instance.HouseService.Rooms;
		for (int i = 0; i < rooms.Count; ++i)
		{
			// The first room seeds both coordinates, so the zero start value can't win over rooms
			// that lie entirely on the positive side. With no rooms, the result is Vector3.zero.
			// The x and y minimums can come from different rooms.
			if (i == 0 || rooms[i].LeftLimitPosition.x < houseBottomLeftLimit.x)
			{
				houseBottomLeftLimit.x = rooms[i].LeftLimitPosition.x;
			}
			if (i == 0 || rooms[i].BottomLimitPosition.y < houseBottomLeftLimit.y)
			{
				houseBottomLeftLimit.y = rooms[i].BottomLimitPosition.y;
			}
		}

		return houseBottomLeftLimit;
	}

	
	protected Vector3 GetHouseTopRightLimit()
	{
		// Compile extents from rooms
		Vector3 houseTopRightLimit = Vector3.zero;

		List<Room> rooms = GameServices.Instance.HouseService.Rooms;
		for (int i = 0; i < rooms.Count; ++i)
		{
			// Mirrors GetHouseBottomLeftLimit, taking the largest right and top edges across all
			// rooms. With no rooms, it returns Vector3.zero.
			if (i == 0 || rooms[i].RightLimitPosition.x > houseTopRightLimit.x)
			{
				houseTopRightLimit.x = rooms[i].RightLimitPosition.x;
			}
			if (i == 0 || rooms[i].TopLimitPosition.y > houseTopRightLimit.y)
			{
				houseTopRightLimit.y = rooms[i].TopLimitPosition.y;
			}
		}

		return houseTopRightLimit;
	}


	/// <summary>
	/// Expects Init to have built m_HouseUnits and a position inside the house extents, because a
	/// point outside gives an index outside the array. For example, with bottom-left (-8, -4) and a
	/// width of 4, position (-5, -1) gives unitX = floor(7/4) = 1 and unitY = floor(7/4) = 1, so
	/// the index is 0*4 + 1 - 1 = 0, which is the cell sampled at (-6, -2).
	/// </summary>
	public int GetRoomIndexFromPosition(Vector3 position)
	{
		int unitIndex = -1;

		Vector3 houseBottomLeftLimit = GetHouseBottomLeftLimit();

		//Calculate the position in the array of room units
		int unitX = Mathf.FloorToInt( (position.x + ROOM_UNIT_SIZE - houseBottomLeftLimit.x)/ ROOM_UNIT_SIZE);
		int unitY = Mathf.FloorToInt( (position.y + ROOM_UNIT_SIZE - houseBottomLeftLimit.y) / ROOM_UNIT_SIZE);

		
		// The extra ROOM_UNIT_SIZE added before flooring is removed here by the two minus-one
		// terms.
		unitIndex = (int)((unitY - 1) * m_HouseSize.x) + unitX - 1;

		return (int)m_HouseUnits[unitIndex];
	}

}
