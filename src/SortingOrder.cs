/*
 * Copies the inspector sorting order onto the required MeshRenderer on Awake, and again whenever
 * the context menu entry is run in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SortingOrder : MonoBehaviour
{
    #region member fields
    //inspector veriables
    [SerializeField]
    private int m_SortingOrder;
    #endregion

    #region unity methods
    void Awake()
    {
        SetSortingOrder();
    }
    #endregion

    #region private methods
    [ContextMenu ("Set Sorting Order")]
    private void SetSortingOrder()
    {
        GetComponent<MeshRenderer>().sortingOrder = m_SortingOrder;
    }
    #endregion
}
