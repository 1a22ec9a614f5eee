using System.Collections.Generic;
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
	private const float SPAWN_TIMER_WAIT_TIME_VARIANT_PERCENTAGE = 0.2f;

	[Header("Parallax Layer - Parameters")]
	[SerializeField] private List<ParallaxElement.ElementType>		m_AllowedElementTypes = new List<ParallaxElement.ElementType>();
	/// <summary>
	/// Clouds move along +x from the start anchor toward the end anchor, so the end anchor must lie
	/// to the right.
	/// </summary>
	[SerializeField] private float									m_MovementSpeed = 1f;		// In Unity Units per second
	[SerializeField] private float									m_SpawnNewElementWaitTime = 2f;
	/// <summary>
	/// This many elements are placed along the path at initialization so the sky is not empty at
	/// first.
	/// </summary>
	[SerializeField] private int									m_PrewarmElementsOnInitialize;
	[SerializeField] private ParallaxElement.ParallaxElementData	m_CustomElementData;

	[Header("Parallax Layer - Components")]
	[SerializeField] private Transform								m_LayerAnchor;
	[SerializeField] private Transform								m_StartAnchor;
	[SerializeField] private Transform								m_EndAnchor;
	[SerializeField] private Transform								m_TopAnchor;
	[SerializeField] private Transform								m_BottomAnchor;

	private List<ParallaxElement>				m_ActiveParallaxElements = new List<ParallaxElement>();
	private float								m_TimerCounter;
	private ParallaxElementsController			m_ParallaxController;
	private float								m_AdjustedSpawnWaitTime;
	private bool								m_Initialized;

	////////
	// Unity Methods
	////////

	private void Update()
	{
		// Skips updates until Initialize supplies the controller.
		if(!m_Initialized) { return; }

		// Pausing halts both spawning and movement.
		if(!PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused) { return; }

		UpdateSpawnTimer();

		UpdateCloudMovements();
	}

	private void OnDestroy()
	{
		m_ParallaxController = null;

		m_ActiveParallaxElements.Clear();
		m_ActiveParallaxElements = null;
	}

	////////

	public void Initialize(ParallaxElementsController elementsController)
	{
		m_ParallaxController = elementsController;

		m_Initialized = true;

		AdjustSpawnWaitTime();
		SpawnPrewarmElements();

		// If we have prewarmed the layer, delay the next spawn so it tries to spawn after the next spawn wait time elapsed.
		// This way, it doesn't feel like the new item is spawned randomly and frequent as it's actually spawned consistently.
		if(m_PrewarmElementsOnInitialize > 0)
		{
			// Setting the counter to the base wait time makes the first update spawn once it
			// exceeds the jittered wait; with a jitter above 1 it fires almost at once, below 1 at
			// once.
			m_TimerCounter = m_SpawnNewElementWaitTime;
		}
		else
		{
			// Otherwise set the timer to use a new random duration to spawn a new element
			m_TimerCounter = 0.0f;
		}
	}

	////////

	private void ActivateAndAddElement(ParallaxElement parallaxElement, bool isPrewarmElement = false)
	{
		Vector3 			randomSpawnPosition = Vector3.zero;

		randomSpawnPosition.z = m_LayerAnchor.position.z;
		// y is random between the bottom and top anchors.
		randomSpawnPosition.y = Random.Range(m_BottomAnchor.position.y, m_TopAnchor.position.y);

		if(isPrewarmElement)
		{
			// Prewarm elements are placed 10% to 90% of the way along the path, never at its ends.
			float randomXPositionPercentage = Random.Range(0.1f, 0.9f);

			// Interpolate along x between spawn and exit
			float length = m_EndAnchor.position.x - m_StartAnchor.position.x;
			randomSpawnPosition.x = m_StartAnchor.position.x + length * randomXPositionPercentage;
		}
		else
		{
			randomSpawnPosition.x = m_StartAnchor.position.x;
		}

		// Activate an element
		parallaxElement.transform.position = randomSpawnPosition;
		// Applied every spawn because pooled elements may carry another layer's scale or material.
		parallaxElement.ApplyElementData(m_CustomElementData);

		// Add this element to the list of actively moving element
		m_ActiveParallaxElements.Add(parallaxElement);

		// Start playing the control
		parallaxElement.StartPlaying();
	}

	private void DeactivateAndRemovedElement(ParallaxElement parallaxElement)
	{
		// Deactivate the control
		parallaxElement.StopPlaying();

		// Remove from active list
		m_ActiveParallaxElements.Remove(parallaxElement);

		// Make the parallax controller take back this object
		m_ParallaxController.ReturnParallaxElement(parallaxElement);
	}

	private void UpdateCloudMovements()
	{
		// Iterates backward because removing an element shifts later indices.
		for(int i = m_ActiveParallaxElements.Count - 1; i >= 0; --i)
		{
			// Move the clouds to the right
			m_ActiveParallaxElements[i].transform.position += Vector3.right * m_MovementSpeed * Time.deltaTime;

			// Once the cloud exited the end anchor, return it
			if(m_ActiveParallaxElements[i].transform.position.x > m_EndAnchor.position.x)
			{
				DeactivateAndRemovedElement(m_ActiveParallaxElements[i]);
			}
		}
	}

	/// <summary>
	/// Each time the timer finishes, spawn a new cloud prefab instance
	/// </summary>
	private void UpdateSpawnTimer()
	{
		// Spawn element after some time
		m_TimerCounter += Time.deltaTime;
		if(m_TimerCounter > m_AdjustedSpawnWaitTime)
		{
			// Get a random type
			ParallaxElement.ElementType elementType = m_AllowedElementTypes[Random.Range(0, m_AllowedElementTypes.Count)];

			ParallaxElement parallaxElement	= m_ParallaxController.GetAvailableParallaxElement(elementType);
			ActivateAndAddElement(parallaxElement);

			// Reset counter and process next spawn
			m_TimerCounter = 0.0f;
			AdjustSpawnWaitTime();
		}
	}

	private void AdjustSpawnWaitTime()
	{
		// Jitters the wait by up to 20%: a base of 2 s gives 1.6 to 2.4 s.
		float variationPercentage = 1.0f + Random.Range(-SPAWN_TIMER_WAIT_TIME_VARIANT_PERCENTAGE, SPAWN_TIMER_WAIT_TIME_VARIANT_PERCENTAGE);
		m_AdjustedSpawnWaitTime = m_SpawnNewElementWaitTime * variationPercentage;
	}

	private void SpawnPrewarmElements()
	{
		for(int i = 0; i < m_PrewarmElementsOnInitialize; ++i)
		{
			// Get a random type
			ParallaxElement.ElementType elementType = m_AllowedElementTypes[Random.Range(0, m_AllowedElementTypes.Count)];

			ParallaxElement parallaxElement	= m_ParallaxController.GetAvailableParallaxElement(elementType);
			ActivateAndAddElement(parallaxElement, true);
		}
	}
}
