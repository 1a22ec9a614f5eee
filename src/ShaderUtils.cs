/*
 * Editor context-menu diagnostics that scan the scene's renderers and log shader usage through
 * Debug.Log. One path counts how many renderers use each shader and logs one line per shader. The
 * other logs the name of each game object whose shader name equals a given string, which comes
 * from a fixed name or from the inspector field.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderUtils : MonoBehaviour 
{
    [SerializeField]
    protected string m_CustomPrintShader;

    #region Debug Only
    [ContextMenu ("Print All Shader Count")]
    protected void PrintAllShaderCount()
    {
        PrintAllShadersUsed();
    }

    [ContextMenu ("Print All Standard Shader Objects")]
    protected void PrintAllStandardShaderObjects()
    {
        PrintObjectsForShader("Standard");
    }
    
    [ContextMenu ("Print All Legacy Diffuse Shader Objects")]
    protected void PrintAllLegacyDiffuseShaderObjects()
    {
        PrintObjectsForShader("Legacy Shaders/Diffuse");
    }
    
    [ContextMenu ("Print All Custom Print Shader Objects")]
    protected void PrintAllCustomPrintShaderObjects()
    {
        // An empty field does nothing rather than searching for an empty shader name.
        if(!string.IsNullOrEmpty(m_CustomPrintShader))
        {
            PrintObjectsForShader(m_CustomPrintShader);
        }
    }

    protected void PrintAllShadersUsed()
    {
        Dictionary<Shader, int> usedShadersDictionary = new Dictionary<Shader, int>();

        // FindObjectsOfType returns only active, loaded objects, so renderers on inactive objects
        // are not counted.
        Renderer[] renderedObjects = MonoBehaviour.FindObjectsOfType<Renderer>();

        for(int i = 0; i < renderedObjects.Length; i++)
        {
            // Only sharedMaterial, the first material slot, is read, so a renderer with several
            // materials adds just that one shader, and renderers without a material are skipped.
            if(renderedObjects[i] != null && renderedObjects[i].sharedMaterial != null)
            {
                // A first sighting stores 1 and each later sighting increments it, so three
                // renderers sharing one shader log Count : 3.
                if(usedShadersDictionary.ContainsKey(renderedObjects[i].sharedMaterial.shader))
                {
                    int shaderCount = usedShadersDictionary[renderedObjects[i].sharedMaterial.shader];
                    shaderCount++;
                    usedShadersDictionary[renderedObjects[i].sharedMaterial.shader] = shaderCount;
                }
                else
                {
                    usedShadersDictionary.Add(renderedObjects[i].sharedMaterial.shader, 1);
                }
            }
        }

        foreach(KeyValuePair<Shader, int> shaderCountPair in usedShadersDictionary)
        {
            Debug.Log("Shader : " + shaderCountPair.Key.name + ", Count : " + shaderCountPair.Value.ToString());
        }
    }

    protected void PrintObjectsForShader(string shaderName)
    {
        Renderer[] renderedObjects = MonoBehaviour.FindObjectsOfType<Renderer>();

        for(int i = 0; i < renderedObjects.Length; i++)
        {
            // The match is exact and case sensitive against the shader's full path name, such as
            // Legacy Shaders/Diffuse.
            if(renderedObjects[i] != null && renderedObjects[i].sharedMaterial != null && renderedObjects[i].sharedMaterial.shader.name == shaderName)
            {
                Debug.Log(shaderName + " on " + renderedObjects[i].gameObject.name);
            }
        }
    }
    #endregion
}
