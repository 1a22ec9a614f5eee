/*
 * Double-buffers interaction data, with one list per interaction type (touch, drag, tap, camera,
 * spawn) in each of two dictionaries. New entries go into the receiving set through AddToBuffer.
 * SwapBuffer empties the processing set and exchanges the two, so what was received becomes the
 * processing set and the emptied lists start receiving. Initialize must run first to create the
 * eight lists and the key list the clearing loops use; CleanUp drops both dictionaries until the
 * next Initialize.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class InteractionBuffersHandler : MonoBehaviour
{
    #region Constants...
    #endregion

    #region Exposed to Editor...
    #endregion

    #region Private Variables...
    /// <summary>
    /// Makes Initialize run only once until CleanUp resets it.
    /// </summary>
    private bool m_HasInitialized = false;

    /// <summary>
    /// Empty until Initialize, so before that GetBuffer returns null, and AddToBuffer and removals
    /// do nothing.
    /// </summary>
    private Dictionary<int, List<InteractionData>> m_ReceivingBuffers = new Dictionary<int, List<InteractionData>>();
    private Dictionary<int, List<InteractionData>> m_ProcessingBuffers = new Dictionary<int, List<InteractionData>>();
    /// <summary>
    /// Keys copied from the processing dictionary. Both dictionaries hold the same eight keys, so
    /// one list serves for clearing either. It is empty before Initialize, which makes clears do
    /// nothing.
    /// </summary>
    private List<int> m_BufferKeys = new List<int>();
    #endregion

    #region Settings And Getters...
    #endregion

    #region MonoBehaviour Callbacks...
    #endregion

    #region Public Functions
    public void Initialize()
    {
        if (!m_HasInitialized)
        {
            m_HasInitialized = true;

            // Fresh dictionaries are built here because CleanUp leaves the fields null.
            m_ReceivingBuffers = new Dictionary<int, List<InteractionData>>();
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.TOUCH_BEGIN, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.TOUCH_END, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_BEGIN, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_END, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_MOVED, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.TAP, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.CAMERA, new List<InteractionData>());
            m_ReceivingBuffers.Add((int)GameEnums.eInteractionBufferType.SPAWN_OBJECT, new List<InteractionData>());

            m_ProcessingBuffers = new Dictionary<int, List<InteractionData>>();
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.TOUCH_BEGIN, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.TOUCH_END, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_BEGIN, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_END, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.DRAG_MOVED, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.TAP, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.CAMERA, new List<InteractionData>());
            m_ProcessingBuffers.Add((int)GameEnums.eInteractionBufferType.SPAWN_OBJECT, new List<InteractionData>());

            m_BufferKeys = m_ProcessingBuffers.Keys.ToList<int>();
        }
    }

    /// <summary>
    /// The dictionaries are set to null, so every buffer call until the next Initialize will throw.
    /// Initialize rebuilds them.
    /// </summary>
    public void CleanUp()
    {
        m_HasInitialized = false;
        // The lists are emptied before the dictionaries are dropped, so any list a caller got from
        // GetBuffer is left empty too.
        ClearAllDictionnaries();
        m_ReceivingBuffers.Clear();
        m_ReceivingBuffers = null;
        m_ProcessingBuffers.Clear();
        m_ProcessingBuffers = null;
    }

    /// <summary>
    /// Returns the live list rather than a copy, or null for a type with no list; whatever the
    /// caller adds or removes changes the buffer itself.
    /// </summary>
    public List<InteractionData> GetBuffer(GameEnums.eInteractionBufferType bufferType, bool isReceiving)
    {
        var bufferIndex = (int)bufferType;
        if (isReceiving)
        {
            if (m_ReceivingBuffers.ContainsKey(bufferIndex))
            {
                return m_ReceivingBuffers[bufferIndex];
            }
        }
        else
        {
            if (m_ProcessingBuffers.ContainsKey(bufferIndex))
            {
                return m_ProcessingBuffers[bufferIndex];
            }
        }
        return null;
    }

    public void AddToBuffer(GameEnums.eInteractionBufferType bufferType, InteractionData newEntry)
    {
        var newEntryBuffer = GetBuffer(bufferType, true);
        if (newEntryBuffer != null)
        {
            // An entry that InteractionDataHelper.ContainsData already finds in the receiving list
            // is skipped, so repeats before the next swap are stored once.
            if (!InteractionDataHelper.ContainsData(newEntryBuffer, newEntry))
            {
                newEntryBuffer.Add(newEntry);
            }
        }
    }

    /// <summary>
    /// Covers both the receiving and the processing set for all eight types.
    /// </summary>
    public void RemoveObjectFromAllBuffers(InteractiveObject objectToRemove)
    {
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.TOUCH_BEGIN);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.TOUCH_END);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.DRAG_BEGIN);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.DRAG_MOVED);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.DRAG_END);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.TAP);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.CAMERA);
        RemoveObjectFromBuffer(objectToRemove, GameEnums.eInteractionBufferType.SPAWN_OBJECT);
    }

    public void ClearAllDictionnaries()
    {
        ClearBufferDictionnary(m_ReceivingBuffers);
        ClearBufferDictionnary(m_ProcessingBuffers);
    }

    public void SwapBuffer()
    {
        // Example: receiving holds a and b, processing holds x. After the swap, processing holds a
        // and b, and receiving is the old, now empty, list. Clearing before swapping is what gives
        // the new receiving side a clean start.
        ClearBufferDictionnary(m_ProcessingBuffers);
        var temp = m_ProcessingBuffers;
        m_ProcessingBuffers = m_ReceivingBuffers;
        m_ReceivingBuffers = temp;
    }
    #endregion

    #region Protected Functions...
    protected void ClearBufferDictionnary(Dictionary<int, List<InteractionData>> buffers)
    {
        for (int i = 0; i < m_BufferKeys.Count; ++i)
        {
            // Indexes each key directly, so a dictionary that lacks one of the keys throws.
            buffers[m_BufferKeys[i]].Clear();
        }
    }

    protected void RemoveObjectFromBuffer(InteractiveObject objectToRemove, GameEnums.eInteractionBufferType bufferType)
    {
        var receivingBuffer = GetBuffer(bufferType, true);
        int dataId = 0;
        if (receivingBuffer != null)
        {
            // Only the single index reported is removed, so a second entry for the same object in
            // one list stays.
            if (InteractionDataHelper.ContainsInteractiveObject(receivingBuffer, objectToRemove, out dataId))
            {
                receivingBuffer.RemoveAt(dataId);
            }
        }

        var processingBuffer = GetBuffer(bufferType, false);
        dataId = 0;
        if (processingBuffer != null)
        {
            if (InteractionDataHelper.ContainsInteractiveObject(processingBuffer, objectToRemove, out dataId))
            {
                processingBuffer.RemoveAt(dataId);
            }
        }
    }
    #endregion

    #region Event Callbacks...
    #endregion
}
