/*
 * Pools ParallaxElement instances by type for the room's ParallaxLayers. Initialize runs once: it
 * pre-creates INITIAL_SIZE_PER_ELEMENT copies of each sample, then initializes each layer with
 * this controller. Layers borrow an instance through GetAvailableParallaxElement and hand it back
 * through ReturnParallaxElement. Idle instances are parented here and parked at a far-off
 * position, and the pool only grows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parallax Elements Layer
/// </summary>
/// <seealso cref="RoomBoundObject" />
public class ParallaxElementsController : RoomBoundObject
{
    /// <summary>
    /// With six sample elements, for example, Initialize creates 6 × 3 = 18 instances.
    /// </summary>
    private const int INITIAL_SIZE_PER_ELEMENT = 3;

    [Header("Parallax Elements Controller - Parameters")]
    [SerializeField] private List<ParallaxElement>		m_SampleElements = new List<ParallaxElement>();

    [Header("Parallax Elements Controller - Components")]
    [SerializeField] private List<ParallaxLayer>		m_ParallaxLayers = new List<ParallaxLayer>();

    /// <summary>
    /// Parked instances sit at this point out of view rather than being disabled.
    /// </summary>
    private readonly Vector3			INACTIVE_ELEMENT_POSITION = new Vector3(99f, 99f, 99f);
    private List<ParallaxElement>		m_ParallaxElements = new List<ParallaxElement>();
    private bool						m_HasInit;

    ////////
    // Unity Methods
    ////////

    private void OnDestroy()
    {
        m_ParallaxElements.Clear();
        m_ParallaxElements = null;
    }

    ////////

    public override void Initialize(bool IsCurrentlySeenRoom = false)
    {
        // Guards against a second Initialize creating a duplicate pool or re-initializing layers.
        if(m_HasInit)
        {
            return;
        }
        m_HasInit = true;

        // Create many pre-instantiated element instances to start off with.
        for(int i = 0; i < m_SampleElements.Count; ++i)
        {
            for(int instantiationCount = 0; instantiationCount < INITIAL_SIZE_PER_ELEMENT; ++instantiationCount)
            {
                CreateElementInstance(m_SampleElements[i].ParallaxElementType);
            }
        }

        // Initialize parallax layers
        for(int i = 0; i < m_ParallaxLayers.Count; ++i)
        {
            // Layers are initialized after the pool is filled, so their prewarm spawns reuse
            // pooled instances.
            m_ParallaxLayers[i].Initialize(this);
        }
    }

    public override void ProcessRoomBecomesCurrentlySeenPostInitialization() {}

    public override void CleanUp() {}

    ////////

    public ParallaxElement GetAvailableParallaxElement(ParallaxElement.ElementType elementType)
    {
        // Returns an inactive element of the requested type, if one exists.
        for(int i = 0;i < m_ParallaxElements.Count; ++i)
        {
            // An instance counts as free only while it is not playing. The layer calls
            // StartPlaying as soon as it takes one and StopPlaying before returning it.
            if(!m_ParallaxElements[i].IsElementActive
            && m_ParallaxElements[i].ParallaxElementType == elementType)
            {
                return m_ParallaxElements[i];
            }
        }

        // If no element is avilable, we have to create more element instances
        return CreateElementInstance(elementType);
    }

    public void ReturnParallaxElement(ParallaxElement parallaxElement)
    {
        StoreAwayParallaxElement(parallaxElement);
    }

    ////////

    private ParallaxElement CreateElementInstance(ParallaxElement.ElementType elementType)
    {
        // The first sample of the requested type is cloned; when no sample has that type, this
        // returns null.
        for(int i = 0; i < m_SampleElements.Count; ++i)
        {
            if(m_SampleElements[i] != null
            && m_SampleElements[i].ParallaxElementType == elementType)
            {
                ParallaxElement parallaxElement = Instantiate(m_SampleElements[i]);
                parallaxElement.Initialize();
                m_ParallaxElements.Add(parallaxElement);
                // New instances start parked, and they are also added to the pool for later reuse.
                StoreAwayParallaxElement(parallaxElement);
                return parallaxElement;
            }
        }

        return null;
    }

    private void StoreAwayParallaxElement(ParallaxElement parallaxElement)
    {
        // Returned elements are parented back under the controller and moved to the parking
        // position.
        parallaxElement.transform.parent = this.transform;
        parallaxElement.transform.position = INACTIVE_ELEMENT_POSITION;
    }
}
