/*
 * Exposes the contextual tray mapping asset to other services; Init builds the asset's lookup maps
 * and must run before they are used.
 */
using UnityEngine;

public class ScriptableObjectAccessService : MonoBehaviour 
{
    [SerializeField]
    protected ContextualTrayMappingScriptableObject m_ContextualTrayMapping;
    
    public ContextualTrayMappingScriptableObject ContextualTrayMapping
    {
        get { return m_ContextualTrayMapping; }
    }

    public void Init()
    {
        m_ContextualTrayMapping.Init();
    }
}
