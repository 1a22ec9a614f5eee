/*
 * Enables GAME_LIGHTING_ON and fills global shader values for lit materials. Awake and then every
 * Update run UpdateLighting, which sets the keyword, then the house data, then the three encoded
 * lights, in that order. House size comes from two anchor transforms. The house grid is 400 units
 * of 1.0, with unit size 4 and a zero anchor. Each light lands in its own 11-entry direction and
 * color arrays.
 */
using UnityEngine;

public class TestLightSetup : ArtistSceneSetup
{
	[SerializeField] protected Light m_MainLight;
	[SerializeField] protected Light m_FillLight;
	[SerializeField] protected Light m_RimLight;
	[SerializeField] protected Transform m_BottomLeftAnchor;
	[SerializeField] protected Transform m_TopRightAnchor;

	protected override void Awake()
	{
		// base.Awake calls the virtual UpdateShaderKeyword, so the override below runs and the
		// keyword ends up ON, not OFF.
		base.Awake();

		InitHouseSize();
		UpdateLighting();
	}

	protected void Update()
	{
		UpdateLighting();
	}

	[ContextMenu("Update Lighting")]
	protected void UpdateLighting()
	{
		UpdateShaderKeyword();
		BakeFakeHouseData();
		BakeLighting();
	}

	protected void InitHouseSize()
	{
		// Width is (top-right x + |bottom-left x|) / 4; for example, anchors at x 10 and -6 give
		// (10 + 6) / 4 = 4.
		float width = (m_TopRightAnchor.position.x + Mathf.Abs(m_BottomLeftAnchor.position.x))/4.0f;
		float height = (m_TopRightAnchor.position.y + Mathf.Abs(m_BottomLeftAnchor.position.y))/4.0f;
		Vector2 houseSize = new Vector2(width, height);
		Shader.SetGlobalVector("_HouseSize", houseSize);
	}

	protected override void UpdateShaderKeyword()
	{
		Shader.EnableKeyword("GAME_LIGHTING_ON");
		Shader.DisableKeyword("GAME_LIGHTING_OFF");
	}

	protected void BakeFakeHouseData()
	{
		float[] houseUnits = new float[400];
		for (int i = 0; i < 400; i++)
			houseUnits[i] = 1.0f;

		Shader.SetGlobalFloat("_UnitSize", 4.0f);
		InitHouseSize();
		Shader.SetGlobalVector("_HouseAnchor", new Vector4(0, 0, 0, 0));
		Shader.SetGlobalFloatArray("_HouseUnits", houseUnits);
	}

	protected void BakeLighting()
	{
		// Only index 1 of each 11-entry array is written; the other slots stay zero vectors.
		Vector4[] _LightDirections = new Vector4[11];
		Vector4[] _LightColors = new Vector4[11];
		EncodeLight(m_MainLight, 1, ref _LightDirections, ref _LightColors);

		Vector4[] _FillDirections = new Vector4[11];
		Vector4[] _FillColors = new Vector4[11];
		EncodeLight(m_FillLight, 1, ref _FillDirections, ref _FillColors);

		Vector4[] _RimDirections = new Vector4[11];
		Vector4[] _RimColors = new Vector4[11];
		EncodeLight(m_RimLight, 1, ref _RimDirections, ref _RimColors);

		Shader.SetGlobalVectorArray("_RoomLightDirections", _LightDirections);
		Shader.SetGlobalVectorArray("_RoomLightColors", _LightColors);
		Shader.SetGlobalVectorArray("_RoomFillDirections", _FillDirections);
		Shader.SetGlobalVectorArray("_RoomFillLightColors", _FillColors);
		Shader.SetGlobalVectorArray("_RoomRimDirections", _RimDirections);
		Shader.SetGlobalVectorArray("_RoomRimLightColors", _RimColors);
	}

	protected void EncodeLight(Light light, int index, ref Vector4[] lightDirections, ref Vector4[] lightColors)
	{
		Vector4 direction = new Vector4();
		direction.x = light.transform.forward.x;
		direction.y = light.transform.forward.y;
		direction.z = light.transform.forward.z;
		direction.w = 0.0f;
		direction *= -1.0f;	// this has to be inverted since the shader requires it this way

		Vector4 color = new Vector4();
		color.x = light.color.r;
		color.y = light.color.g;
		color.z = light.color.b;
		color.w = 0.0f;
		// Intensity scales the RGB; for example, color (1, 0.5, 0) at intensity 2 gives (2, 1, 0,
		// 0), and w stays 0.
		color *= light.intensity;

		lightDirections[index] = direction;
		lightColors[index] = color;
	}
}
