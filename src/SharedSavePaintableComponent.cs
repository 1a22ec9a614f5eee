/*
 * Saves and loads paint data both on the component and in a store keyed by m_SharedKey, so
 * components sharing a key share their paint state. Save still returns the component's own data,
 * and Load prefers the shared entry, falling back to the passed content when there is no key or no
 * stored entry.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fashion Paintable will converging various of Fashion Item with the same tags.
/// </summary>
public class SharedSavePaintableComponent : PaintableComponent
{
    #region Component Inspector Members
    [SerializeField]
    protected string m_SharedKey;
    #endregion

    #region Save & Load Methods
    public override Hashtable Save()
    {
        Hashtable saveData = base.Save();
        if(!string.IsNullOrEmpty(m_SharedKey))
        {
            ApplicationServices.Instance.SaveManagerService.SaveSharedKeyData(saveData, m_SharedKey);
        }

        return saveData;
    }

    public override void Load(Hashtable content)
    {
        Hashtable result = null;
        if (!string.IsNullOrEmpty(m_SharedKey))
        {
            result = ApplicationServices.Instance.SaveManagerService.LoadSharedKeyData(m_SharedKey);
        }

        if (result != null)
        {
            base.Load(result);
        }
        else
        {
            base.Load(content);
        }
    }
    #endregion
}
