/*
 * When a fruit is dropped on the juicer, this resolves the fruit type from the dropped object's
 * attributes, fetches that fruit's change data and reskins the juicer. The reskin covers the
 * faucet, lever and glass holder meshes, the liquid colour, the stain colour, the particle
 * material, the splash colours and any existing stain. The chosen type is saved as its enum name,
 * and on load the same reskin is reapplied.
 */
using UnityEngine;
using System.Collections;

public class JuicerFruitChangeTransformationComponent : FruitChangeTransformationComponent
{
	private const string JUICER_TYPE_SAVE_KEY = "CurrentTransformableFruitType";
	
	[SerializeField, Header("Juicer Fruit Change Properties")]
	protected JuicerFaucetLiquidPourerComponent m_JuicerFaucetPourerComponent;
	
	[SerializeField]
	protected JuicerStainComponent m_JuicerStainComponent;

	[SerializeField]
	protected MeshFilter m_JuicerFaucetRotatingFruitMesh;
	
	[SerializeField]
	protected MeshFilter m_JuicerLeverMesh;

	[SerializeField]
	protected MeshFilter m_JuicerGlassHolderMesh;

	[SerializeField]
	protected ParticleSystemRenderer m_JuiceParticleSystemRenderer;

	[SerializeField]
	protected FruitChangeDataHelper m_FruitChangeDataHelper;
	
	/// <summary>
	/// Serialized, so a starting type can be set in the inspector. It changes only when valid data
	/// is found for a dropped fruit or on Load.
	/// </summary>
	[SerializeField]
	private GameEnums.eAttributes m_CurrentFruitType;


	#region TransformationComponent

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		// The reskin runs only when every part it touches is assigned and the action is
		// DROPPED_ON. Base processing happens either way.
		if (CanProcessJuicerFruitChange() && actionType == GameEnums.eActionType.DROPPED_ON)
		{
			JuicerFruitChangeData currentJuicerFruitChangeData = null;

			GameEnums.eAttributes targetFruitType = m_FruitChangeDataHelper.GetFruitType(otherTransformationComponent.InteractiveObject.Attributes);
			
			if (targetFruitType != GameEnums.eAttributes.NONE)
			{
				currentJuicerFruitChangeData = m_FruitChangeDataHelper.GetJuicerFruitChangeData(targetFruitType);
			}
			
			if (currentJuicerFruitChangeData != null)
			{
				SetJuicerFruitColor(currentJuicerFruitChangeData);
				
				m_CurrentFruitType = targetFruitType;
			}
			else
			{
				// This covers both a dropped object with no listed fruit attribute and a fruit
				// with no data entry. In either case the current type and look stay unchanged.
				Debug.LogWarning("No valid fruit found");
			}
		}
		
		base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
	}

	/// <summary>
	/// The table holds only the fruit type, stored by enum name, for example "KIWI".
	/// </summary>
	public override Hashtable Save()
	{
		Hashtable saveContent = new Hashtable();

		saveContent.Add(JUICER_TYPE_SAVE_KEY, m_CurrentFruitType.ToString());

		return saveContent;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);
		
		if(content.Contains(JUICER_TYPE_SAVE_KEY))
		{
			string savedString = content[JUICER_TYPE_SAVE_KEY].ToString();
			// Enum.Parse throws if the stored name is not a member of eAttributes.
			m_CurrentFruitType = (GameEnums.eAttributes)System.Enum.Parse (typeof(GameEnums.eAttributes), savedString);
			// With no data for the saved type (NONE before any drop) the juicer keeps its colours;
			// unlike a drop, parts are not checked here.
			JuicerFruitChangeData savedJuicerFruitChangeData = m_FruitChangeDataHelper.GetJuicerFruitChangeData(m_CurrentFruitType);
			if (savedJuicerFruitChangeData != null)
			{
				SetJuicerFruitColor(savedJuicerFruitChangeData);
			}
		}
	}

	#endregion

	/// <summary>
	/// SetJuicerFruitColor dereferences all six of these without further checks, so the drop path
	/// requires every one of them.
	/// </summary>
	private bool CanProcessJuicerFruitChange()
	{
		return m_JuicerFaucetPourerComponent != null 
			&& m_JuicerFaucetRotatingFruitMesh != null
			&& m_JuicerLeverMesh != null
			&& m_JuicerGlassHolderMesh != null 
			&& m_JuiceParticleSystemRenderer != null
			&& m_JuicerStainComponent != null;
	}

	/// <summary>
	/// Assigning sharedMesh makes the juicer reference the data's mesh assets rather than copies of
	/// them. The record's three mesh filters must be non-null.
	/// </summary>
	private void SetJuicerFruitColor(JuicerFruitChangeData fruitChangeData)
	{
		m_JuicerFaucetRotatingFruitMesh.sharedMesh = fruitChangeData.RotatingFruitMesh.sharedMesh;
		m_JuicerLeverMesh.sharedMesh = fruitChangeData.LeverMesh.sharedMesh;
		m_JuicerGlassHolderMesh.sharedMesh = fruitChangeData.GlassHolderMesh.sharedMesh;
		
		m_JuicerFaucetPourerComponent.Color = fruitChangeData.LiquidColor;
		m_JuicerStainComponent.Color = fruitChangeData.StainColor;
		m_JuiceParticleSystemRenderer.material = fruitChangeData.LiquidParticlesMaterial;
		
		// The splash systems are optional, so each is recoloured only when present.
		if (m_JuicerStainComponent.SplashParticles != null)
		{
			ParticleSystem.MainModule main = m_JuicerStainComponent.SplashParticles.main;
			main.startColor = fruitChangeData.SplashStartColor;
		}

		if (m_JuicerStainComponent.SecondarySplashParticles != null)
		{
			ParticleSystem.MainModule main = m_JuicerStainComponent.SecondarySplashParticles.main;
			main.startColor = fruitChangeData.SplashStartColor;
		}
		
		// A stain already on the counter is recoloured too, so it matches the new fruit instead of
		// keeping the old colour.
		if(m_JuicerStainComponent.CurrentStain != null)
		{
			VisualBehaviourComponent visualBehaviourComponent = m_JuicerStainComponent.CurrentStain.GetInteractiveComponent<VisualBehaviourComponent>();
			
			if(visualBehaviourComponent != null)
			{
				ApplicationServices.Instance.ColorationService.SetColor(visualBehaviourComponent.MeshFilters, fruitChangeData.StainColor, false);
			}
		}
	}
}
