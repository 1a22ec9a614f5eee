using UnityEngine;

public class MirrorModifier : SpecularRayModifier
{
	#region Members
	/// <summary>
	/// Magic mirror shader name.
	/// </summary>
	protected const string MAGIC_MIRROR_SHADER_NAME = "Ralvovik/ArrayLightShaderMagicMirror";

	/// <summary>
	/// Material properties of the shader. Used to feed the texture scrolling limits and UV range.
	/// </summary>
	protected const string TEXTURE_SCROLLING_LEFT_LIMIT = "_TextureScrollingLeftLimit";
	/// <summary>
	/// The property names must match the magic mirror shader exactly, or the values are silently
	/// ignored.
	/// </summary>
	protected const string TEXTURE_SCROLLING_RIGHT_LIMIT = "_TextureScrollingRightLimit";
	protected const string TEXTURE_SCROLLING_MIN_UV = "_TextureScrollMinXUv";
	protected const string TEXTURE_SCROLLING_MAX_UV = "_TextureScrollMaxXUv";

	[SerializeField]
	protected Transform m_TextureScrollingLeftLimit = null;

	[SerializeField]
	protected Transform m_TextureScrollingRightLimit = null;

	[SerializeField]
	protected float m_TextureScrollingMinUV = 0.0f;

	[SerializeField]
	protected float m_TextureScrollingMaxUV = 0.0f;
	#endregion

	#region Functions

	/// <summary>
	/// Use to copy material data into the passed material instance. This is the most basic material copy function. This only copy specular-ray specific components.
	/// if material specific properties are used, this function should be overriden and call this base implementation.
	/// </summary>
	public override bool UpdateMaterial(Material material)
	{
		// Update specular ray lights.
		if (base.UpdateMaterial(material))
		{
			// Update texture scrolling limits and UV range.
			material.SetFloat(TEXTURE_SCROLLING_LEFT_LIMIT, m_TextureScrollingLeftLimit.position.x);
			// The limits are world-space X positions, so moving the limit transforms changes the
			// scroll range.
			material.SetFloat(TEXTURE_SCROLLING_RIGHT_LIMIT, m_TextureScrollingRightLimit.position.x);
			material.SetFloat(TEXTURE_SCROLLING_MIN_UV, m_TextureScrollingMinUV);
			material.SetFloat(TEXTURE_SCROLLING_MAX_UV, m_TextureScrollingMaxUV);
			// The mirror values are only written when the base update succeeded.
			return true;
		}
		return false;
	}

	protected override string GetShaderName()
	{
		return MAGIC_MIRROR_SHADER_NAME;
	}
	#endregion
}
