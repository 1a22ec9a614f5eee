/*
 * Holds the build options as plain public fields; it has no methods, and [System.Serializable]
 * lets Unity save the values with the object that holds it.
 */
using UnityEngine;

/// <summary>
/// How an AlriLixAtlasBuilder packs its textures into atlases.
/// </summary>
[System.Serializable]
public class AlriLixAtlasBuildSettings
{
	/// <summary>
	/// No field has an initializer, so a new instance starts with this false, numbers at 0, enums
	/// at their zero value and the shader null.
	/// </summary>
	public bool IsInitialized;
	public AlriLixAtlasBuilder.eShaderType ShaderType;
	public Shader CustomShader;
	public bool FixBilinearFiltering;
	public int BilinearFilteringPassCount;
	public float ScaleFactor;
	public AlriLixAtlasBuilder.ePackingAlgorithm PackAlgorithms;
	public bool UsePVRTC_ExtraPadding;
	public int PVRTC_ExtraPadding;
	public bool UseDicing;
	public bool NormalizeVertices;
	public int MaxVerticesCount;
	public bool DetectIdentical;
	public float ColorTolerance;
	public float AlphaTolerance;
	public bool CanCreateMultipleAtlases;
	public AlriLixAtlasBuilder.eTextureCompression AtlasCompression;
	public bool AutoSyncFiles;
	public bool UseResolutionInName;
}
