/*
 * Keeps a pool of highlight objects cloned from m_Source and hands them out to outline meshes.
 * Init fills the pool with m_HighlightCount clones parented under this object.
 * GetNextAvailableHighlight takes from the front of the list and creates a fresh clone when the
 * list is empty. Return resets a highlight and appends it to the back, so the longest-idle one is
 * reused first. Callers get highlights from GetHighlightWithMeshFilters and pass each back through
 * Return. CleanUp destroys the pooled ones and drops the list.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class HighlightProviderService : MonoBehaviour
{
#region Inspector Fields
    [SerializeField]
    protected InteractiveObjectHighlight m_Source;

    /// <summary>
    /// Initial pool size only. When the pool runs dry, more clones are created on demand, and they
    /// join the pool once returned.
    /// </summary>
    [SerializeField]
    protected int m_HighlightCount = 20;
#endregion //Inspector Fields

    protected List<InteractiveObjectHighlight> m_InteractiveObjectHighlights = new List<InteractiveObjectHighlight>();

    /// <summary>
    /// Allocates memory and instantiates a pool of highlight objects
    /// </summary>
    public void Init()
    {
        // Clear only drops references; highlights already in the list are not destroyed. With no
        // m_Source, CreateNewObjectHighlight returns null, nothing is added, and the pool stays
        // empty.
        m_InteractiveObjectHighlights.Clear();
        for (int i = 0; i < m_HighlightCount; i++)
        {
            InteractiveObjectHighlight interactiveObjectHighlight = CreateNewObjectHighlight();
            if (interactiveObjectHighlight != null)
            {
                interactiveObjectHighlight.transform.parent = this.transform;
                m_InteractiveObjectHighlights.Add(interactiveObjectHighlight);
            }
        }
    }

    /// <summary>
    /// Clean up any memory used by this service
    /// </summary>
    public void CleanUp()
    {
        if (m_InteractiveObjectHighlights != null)
        {
            if (m_InteractiveObjectHighlights.Count > 0)
            {
                // Walks backwards so RemoveAt(i) does not shift entries still to be visited. Null
                // entries are skipped here and dropped by the Clear below. Highlights handed out
                // and not yet returned are not in the list, so they are not destroyed.
                for (int i = m_InteractiveObjectHighlights.Count - 1; i >= 0; i--)
                {
                    if (m_InteractiveObjectHighlights.Count > i)
                    {
                        InteractiveObjectHighlight interactiveObjectHighlight = m_InteractiveObjectHighlights[i];
                        if (interactiveObjectHighlight != null)
                        {
                            Object.Destroy(interactiveObjectHighlight.gameObject);
                            m_InteractiveObjectHighlights.RemoveAt(i);
                        }
                    }
                }
            }
            m_InteractiveObjectHighlights.Clear();
            // The list is null afterwards, not merely empty.
            m_InteractiveObjectHighlights = null;
        }
    }

    public List<InteractiveObjectHighlight> GetHighlightWithMeshFilters(List<MeshFilter> meshFilters)
    {
        return BuildHighlightFromMeshFilters(meshFilters);
    }

    public void Return(InteractiveObjectHighlight highlight)
    {
        if (highlight != null)
        {
            // Only a highlight passing VerifyIntegrity goes back into the pool. It is cleared,
            // reparented, reset to an identity local transform and hidden, so the next user starts
            // clean. A failing highlight is destroyed instead, and null is ignored.
            if (highlight.VerifyIntegrity())
            {
                highlight.ClearMesh();
                m_InteractiveObjectHighlights.Add(highlight);
                highlight.transform.SetParent(this.transform);
                highlight.transform.localPosition = Vector3.zero;
                highlight.transform.localEulerAngles = Vector3.zero;
                highlight.transform.localScale = Vector3.one;
                highlight.Hide();
            }
            else
            {
                Object.Destroy(highlight.gameObject);
            }
        }
    }

#region Helpers
    /// <summary>
    /// Return an instantiated pool object
    /// </summary>
    /// <returns>The next available highlight</returns>
    protected InteractiveObjectHighlight CreateNewObjectHighlight()
    {
        // Returns null when no source is assigned, which callers treat as no highlight available.
        if (m_Source != null)
        {
            InteractiveObjectHighlight interactableObjectHighlight = Instantiate<InteractiveObjectHighlight>(m_Source);
            interactableObjectHighlight.Init();
            return interactableObjectHighlight;
        }
        return null;
    }

    /// <summary>
    /// Return a highlight that has been instantiated and is sitting ideal, but ready to be used
    /// </summary>
    /// <returns>The next available highlight</returns>
    protected InteractiveObjectHighlight GetNextAvailableHighlight()
    {
        // Takes index 0, while Return appends at the end. Example: pool [A, B]; take A; return A →
        // [B, A]; the next take gives B. A clone created in the else branch is not parented under
        // the service until it is returned.
        if (m_InteractiveObjectHighlights.Count > 0)
        {
            InteractiveObjectHighlight interactableObjectHighlight = m_InteractiveObjectHighlights[0];
            m_InteractiveObjectHighlights.RemoveAt(0);
            return interactableObjectHighlight;
        }
        else
        {
            InteractiveObjectHighlight newHighlight = CreateNewObjectHighlight();
            return newHighlight;
        }
    }

    /// <summary>
    /// Builds the highlight with mesh filters list.
    /// This will optimize the number of draw calls in a highlight.
    /// </summary>
    /// <returns>The highlight with mesh filters.</returns>
    /// <param name="meshFilters">Mesh filters.</param>
    protected List<InteractiveObjectHighlight> BuildHighlightFromMeshFilters(List<MeshFilter> meshFilters)
    {
        // Uses one pooled highlight per mesh filter that has a mesh, skipping filters whose
        // sharedMesh is null. Example: three filters, the middle one without a mesh → two
        // highlights. The caller holds the returned highlights until it passes each back to
        // Return.
        List<InteractiveObjectHighlight> interactiveObjectHighlights = new List<InteractiveObjectHighlight>();
        for (int i = 0; i < meshFilters.Count; i++)
        {
            if (meshFilters[i].sharedMesh == null)
            {
                continue;
            }
            MeshFilter meshFilter = meshFilters[i];
            InteractiveObjectHighlight highlight = GetNextAvailableHighlight();
            if (highlight != null)
            {
                highlight.BuildHighlightWithMesh(meshFilter.sharedMesh, meshFilter.transform);
                interactiveObjectHighlights.Add(highlight);
            }
        }
        return interactiveObjectHighlights;
    }

    /// <summary>
    /// Method used to Build a InteractiveObjectHighlight. This is an optimized Highlighting method.
    /// It is recommended to use this method if you have more than one mesh.
    /// </summary>
    /// <param name="meshFilters">List of MeshFilter to use as highlights.</param>
    /// <param name="highlightScale">Scale applied to each mesh filter while building the highlight.</param>
    /// <param name="m_MeshFiltersContainer">Transform the mesh filters are temporarily parented to, used as reference.</param>
    /// <returns>Returns the generated InteractiveObjectHighlight.</returns>
    protected InteractiveObjectHighlight BuildHighlight(List<MeshFilter> meshFilters, Vector3 highlightScale, Transform m_MeshFiltersContainer)
    {
        // Merges all filters into a single mesh on one highlight. It records each filter's parent
        // and world pose, reparents the filters under m_MeshFiltersContainer, rewrites their world
        // pose from their local values, combines the meshes, then restores everything.
        if (meshFilters == null || meshFilters.Count == 0)
        {
            return null;
        }
        InteractiveObjectHighlight highlight = GetNextAvailableHighlight();
        if (highlight != null)
        {
            List<Transform> originalParents = new List<Transform>();
            List<Vector3> originalPositions = new List<Vector3>();
            List<Vector3> originalRotation = new List<Vector3>();
            List<Vector3> originalScales = new List<Vector3>();

            for (int i = 0; i < meshFilters.Count; i++)
            {
                originalParents.Add(meshFilters[i].transform.parent);
                originalPositions.Add(meshFilters[i].transform.position);
                originalRotation.Add(meshFilters[i].transform.eulerAngles);
                originalScales.Add(meshFilters[i].transform.lossyScale);
            }

            for (int i = 0; i < meshFilters.Count; i++)
            {
                // Setting transform.parent keeps the world pose, so the local values read in the
                // next loop are each filter's pose relative to the container.
                meshFilters[i].transform.parent = m_MeshFiltersContainer;
            }

            for (int i = 0; i < meshFilters.Count; i++)
            {
                // Copying local values into world values places each filter as if the container
                // sat at the origin with no rotation, so the combined vertices end up in container
                // space.
                meshFilters[i].transform.position = meshFilters[i].transform.localPosition;
                meshFilters[i].transform.eulerAngles = meshFilters[i].transform.localEulerAngles;
                // Scale is multiplied per axis. Example: local (1, 2, 1) with highlightScale (1.1,
                // 1.1, 1.1) gives (1.1, 2.2, 1.1), applied as world scale through the
                // SetLossyScale extension.
                Vector3 highlightScl = new Vector3(meshFilters[i].transform.localScale.x * highlightScale.x,
                                                   meshFilters[i].transform.localScale.y * highlightScale.y,
                                                   meshFilters[i].transform.localScale.z * highlightScale.z);

                meshFilters[i].transform.SetLossyScale(highlightScl);
            }

            CombineInstance[] combine = new CombineInstance[meshFilters.Count];
            for (int i = 0; i < meshFilters.Count; i++)
            {
                combine[i].mesh = meshFilters[i].sharedMesh;
                combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            }

            // A new Mesh is created on every call and filled from the combine array, using each
            // filter's temporary localToWorldMatrix.
            highlight.MeshFilter.mesh = new Mesh();
            highlight.MeshFilter.mesh.CombineMeshes(combine);

            for (int i = 0; i < meshFilters.Count; i++)
            {
                // Parents are restored before the world pose, so the recorded world position,
                // rotation and scale are re-applied under the original parent.
                meshFilters[i].transform.parent = originalParents[i];
            }

            for (int i = 0; i < meshFilters.Count; i++)
            {
                meshFilters[i].transform.position = originalPositions[i];
                meshFilters[i].transform.eulerAngles = originalRotation[i];
                meshFilters[i].transform.SetLossyScale(originalScales[i]);
            }
        }
        // Null for a null or empty list, or when no highlight could be obtained.
        return highlight;
    }
#endregion //Helpers
}
