/*
 * A serializable per-fruit record filled in the inspector. It pairs a fruit attribute with the
 * meshes, colours and particle material that the juicer takes on for that fruit.
 */
using System;
using UnityEngine;

[System.Serializable]
public class JuicerFruitChangeData
{
	#region Properties

	/// <summary>
	/// This is the key that FruitChangeDataHelper matches; only the first record with a given type
	/// is ever used.
	/// </summary>
	[SerializeField, Header("Attribute")]
	protected GameEnums.eAttributes m_FruitType;

	/// <summary>
	/// Only the sharedMesh of these filters is read, so they serve purely as mesh sources and must
	/// not be null when the record is applied.
	/// </summary>
	[SerializeField, Header("Mesh Filters")]
	protected MeshFilter m_RotatingFruitMesh;
	
	[SerializeField]
	protected MeshFilter m_LeverMesh;

	[SerializeField]
	protected MeshFilter m_GlassHolderMesh;

	[SerializeField, Header("Colors")]
	protected Color m_LiquidColor;
	
	[SerializeField]
	protected Color m_StainColor;

	/// <summary>
	/// Applied as the start colour of both the main and the secondary splash particle systems.
	/// </summary>
	[SerializeField]
	protected Color m_SplashStartColor;

	[SerializeField, Header("Materials")]
	protected Material m_LiquidParticlesMaterial;

	public GameEnums.eAttributes FruitType
	{
		get { return m_FruitType; }
		set { m_FruitType = value; }
	}

	public MeshFilter RotatingFruitMesh
	{
		get { return m_RotatingFruitMesh;}
		set { m_RotatingFruitMesh = value;}
	}

	public MeshFilter LeverMesh
	{
		get { return m_LeverMesh;}
		set { m_LeverMesh = value;}
	}

	public MeshFilter GlassHolderMesh
	{
		get { return m_GlassHolderMesh;}
		set { m_GlassHolderMesh = value;}
	}

	public Color LiquidColor
	{
		get { return m_LiquidColor;}
		set { m_LiquidColor = value;}
	}

	public Color StainColor
	{
		get { return m_StainColor;}
		set { m_StainColor = value;}
	}

	public Color SplashStartColor
	{
		get { return m_SplashStartColor;}
		set { m_SplashStartColor = value;}
	}

	public Material LiquidParticlesMaterial
	{
		get { return m_LiquidParticlesMaterial;}
		set { m_LiquidParticlesMaterial = value;}
	}
	
	#endregion


}
