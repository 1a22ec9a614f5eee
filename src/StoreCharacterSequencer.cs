using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The animations a store box character plays in turn: each unit sets the store idle animation
/// index, loops it a number of times and may hand the character a prop of the box, hidden again
/// when the unit ends. The units run in order and start over after the last.
/// </summary>
[Serializable]
public class StoreCharacterSequencer
{
    [Serializable]
    public class StoreCharacterSequenceUnit
    {
        [SerializeField] protected int m_AnimationIndex = 0;
        [SerializeField] protected int m_AnimationLoop = 0;
        [SerializeField] protected InteractiveObject m_InteractiveObject = null;
        [SerializeField] protected RalvovikStoreBox.eStoreSequenceType m_StoreSequenceType = RalvovikStoreBox.eStoreSequenceType.NORMAL;

        public int AnimationIndex => m_AnimationIndex;
        public int AnimationLoop => m_AnimationLoop;
        public InteractiveObject InteractiveObject => m_InteractiveObject;
        public RalvovikStoreBox.eStoreSequenceType StoreSequenceType => m_StoreSequenceType;
        public int CurrentAnimationLoop { get; set; }

        public void EndSequence()
        {
            if (m_InteractiveObject != null)
            {
                m_InteractiveObject.gameObject.SetActive(false);
            }
        }
    }

    [SerializeField] protected List<StoreCharacterSequenceUnit> m_SequenceUnits = new List<StoreCharacterSequenceUnit>();

    protected int m_CurrentIndex = -1;

    public bool IsEmpty => m_SequenceUnits.Count == 0;
    public StoreCharacterSequenceUnit CurrentSequenceUnit => m_CurrentIndex >= 0 && m_CurrentIndex < m_SequenceUnits.Count ? m_SequenceUnits[m_CurrentIndex] : null;

    public void Init()
    {
        m_CurrentIndex = -1;
        for (int i = 0; i < m_SequenceUnits.Count; i++)
        {
            m_SequenceUnits[i].CurrentAnimationLoop = 0;
            m_SequenceUnits[i].EndSequence();
        }
    }

    public StoreCharacterSequenceUnit GetNextSequenceUnit()
    {
        if (IsEmpty)
        {
            return null;
        }

        m_CurrentIndex = (m_CurrentIndex + 1) % m_SequenceUnits.Count;
        m_SequenceUnits[m_CurrentIndex].CurrentAnimationLoop = 0;
        return m_SequenceUnits[m_CurrentIndex];
    }
}
