/*
 * Maps device tier feature statuses from BDHTierSystem onto Unity's global rendering settings.
 * InitializeGraphics applies shader LOD, shadows, anti-aliasing, texture limit and frame rate in
 * turn. Each step reads its own feature status and writes static engine settings, which then hold
 * for every scene until changed again.
 */
using UnityEngine;
using System.Collections.Generic;

using Pelsavia;

public class BDHGraphicHandler
{
	/// <summary>
	/// Devices reporting a shader level below this, for example 30, count as OpenGL ES 2 and are
	/// held at the low shader LOD.
	/// </summary>
	public const int HIGH_END_MIN_GRAPHICS_SHADER_LEVEL = 35;
	protected const int LOW_END_SHADER_LOD = 100;
	protected const int HIGH_END_SHADER_LOD = 200;
	
	/// <summary>
	/// UNDEFINED, DISABLED and LOW map to shader LOD 100, and MID and HIGH map to 200. A status
	/// missing here would throw KeyNotFoundException in InitializeShaders.
	/// </summary>
	protected static readonly Dictionary<BDHTierSystemService.eFeatureStatus, int> SHADER_LODS = new Dictionary<BDHTierSystemService.eFeatureStatus, int>()
	{
											   { BDHTierSystemService.eFeatureStatus.UNDEFINED, LOW_END_SHADER_LOD },
											   { BDHTierSystemService.eFeatureStatus.DISABLED, LOW_END_SHADER_LOD },
											   { BDHTierSystemService.eFeatureStatus.LOW, LOW_END_SHADER_LOD },
											   { BDHTierSystemService.eFeatureStatus.MID, HIGH_END_SHADER_LOD },
											   { BDHTierSystemService.eFeatureStatus.HIGH, HIGH_END_SHADER_LOD }
											};

	// not in use now : anti-aliasing is always set to the disabled level
	protected static readonly Dictionary<BDHTierSystemService.eFeatureStatus, int> ANTI_ALIASING_LODS = new Dictionary<BDHTierSystemService.eFeatureStatus, int>()
	{
											   { BDHTierSystemService.eFeatureStatus.UNDEFINED, 0 },
											   { BDHTierSystemService.eFeatureStatus.DISABLED, 0 },
											   { BDHTierSystemService.eFeatureStatus.LOW, 0 },
											   { BDHTierSystemService.eFeatureStatus.MID, 0 },
											   { BDHTierSystemService.eFeatureStatus.HIGH, 2 }
											};
	
	/// <summary>
	/// These values feed masterTextureLimit, where 0 is full resolution and each step drops one mip
	/// level. HIGH is 0, MID is 1 (half size), UNDEFINED and DISABLED are 2 (quarter) and LOW is 3
	/// (eighth).
	/// </summary>
	private static readonly Dictionary<BDHTierSystemService.eFeatureStatus, int> QUALITY_MAP = new Dictionary<BDHTierSystemService.eFeatureStatus, int>()
		{
			{ BDHTierSystemService.eFeatureStatus.UNDEFINED, 2 },
			{ BDHTierSystemService.eFeatureStatus.DISABLED, 2 },
			{ BDHTierSystemService.eFeatureStatus.LOW, 3 },
			{ BDHTierSystemService.eFeatureStatus.MID, 1 },
			{ BDHTierSystemService.eFeatureStatus.HIGH, 0 }
		};

	public static bool IsOpenGLES2
	{
        // in Unity5, opengl es2 == shader model 2.0
        get { return SystemInfo.graphicsShaderLevel < HIGH_END_MIN_GRAPHICS_SHADER_LEVEL; }
	}

	public static void InitializeGraphics()
	{
		InitializeShaders();
		InitializeShadows();
		InitializeAntiAliasing();
		InitializeTextureQuality();
		InitializeTargetFrameRate();
	}

	protected static void InitializeTargetFrameRate()
	{
		// Every status, including unexpected ones, yields 30 frames per second.
		switch(ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TARGET_FRAME_RATE))
		{
			case BDHTierSystemService.eFeatureStatus.UNDEFINED:
			case BDHTierSystemService.eFeatureStatus.DISABLED:
			case BDHTierSystemService.eFeatureStatus.LOW:
			case BDHTierSystemService.eFeatureStatus.MID:
			case BDHTierSystemService.eFeatureStatus.HIGH:
			default:
			{
				Application.targetFrameRate = 30;
				break;
			}
		}
	}

	protected static void InitializeShaders()
	{
		BDHTierSystemService.eFeatureStatus dynamicLightingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.DYNAMIC_LIGHTING);

		int maximumShaderLOD = SHADER_LODS[dynamicLightingStatus];
		
		// Example: MID dynamic lighting on a device with shader level 30 maps to 200 but is
		// lowered to 100.
		if(maximumShaderLOD == HIGH_END_SHADER_LOD && IsOpenGLES2)
			maximumShaderLOD = LOW_END_SHADER_LOD;
		
		Shader.globalMaximumLOD = maximumShaderLOD;
	}

	protected static void InitializeAntiAliasing()
	{
		BDHTierSystemService.eFeatureStatus antiAliasingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.ANTI_ALIASING);

		int antiAliasing = ANTI_ALIASING_LODS[antiAliasingStatus];

		QualitySettings.antiAliasing = ANTI_ALIASING_LODS[BDHTierSystemService.eFeatureStatus.DISABLED];
	}
	
	protected static void InitializeShadows()
	{
		// Statuses outside these cases leave the shadow settings unchanged. The video-mode check
		// runs after this switch, so it overrides any tier choice.
		switch(ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.SHADOW_QUALITY))
		{
			case BDHTierSystemService.eFeatureStatus.UNDEFINED:
			case BDHTierSystemService.eFeatureStatus.DISABLED:
			case BDHTierSystemService.eFeatureStatus.LOW:
			{
				SetLowQualityShadows();
				break;
			}

			case BDHTierSystemService.eFeatureStatus.MID:
			{
				SetMidQualityShadows();
				break;
			}

			case BDHTierSystemService.eFeatureStatus.HIGH:
			{
				SetHighQualityShadows();
				break;
			}
		}

		// Video Mode is on, ensure high-quality shadow
		if(!SingletonComponent<BDHVideoMode>.IsInstanceNull)
		{
			QualitySettings.shadows = ShadowQuality.All;
			QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
		}
	}

	protected static void SetLowQualityShadows()
	{
		// Only the shadow type is set here; the resolution keeps whatever value it had before.
		QualitySettings.shadows = ShadowQuality.Disable;
	}

	protected static void SetMidQualityShadows()
	{
		QualitySettings.shadows = ShadowQuality.HardOnly;
		QualitySettings.shadowResolution = ShadowResolution.High;
	}

	protected static void SetHighQualityShadows()
	{
		QualitySettings.shadows = ShadowQuality.All;
		QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
	}

	protected static void InitializeTextureQuality()
	{
		BDHTierSystemService.eFeatureStatus textureQualityStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TEXTURE_QUALITY);

		// This guard leaves the texture limit unchanged for a status with no entry, whereas the
		// shader lookup has no such guard.
		if (QUALITY_MAP.ContainsKey(textureQualityStatus))
		{
			QualitySettings.masterTextureLimit = QUALITY_MAP[textureQualityStatus];
		}
	}
};
