/*
 * Localized text that can refresh every frame when m_ConstantUpdate is set. Both the base setup
 * and each refresh run while the transform is temporarily detached from its parent and placed at
 * the world origin with zero rotation.
 */
using UnityEngine;

public class CustomLocalizedText : LocalizedText
{
    [SerializeField]
    private bool m_ConstantUpdate;

    protected override void Start()
    {
        Vector3 localEulerAngles = transform.localEulerAngles;
        Vector3 localPosition = transform.localPosition;
        Transform parent = transform.parent;
        // Unparenting first makes the zero position and rotation true world values; the saved
        // local position and rotation are restored after re-parenting, so the object ends where it
        // started.
        transform.parent = null;
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;

        base.Start();

        transform.parent = parent;
        transform.localPosition = localPosition;
        transform.localEulerAngles = localEulerAngles;
    }

    public virtual void Update()
    {
        if (m_ConstantUpdate)
        {
            RefreshText(); 
        }
    }

    public override void RefreshText()
    {
        Vector3 localEulerAngles = transform.localEulerAngles;
        Vector3 localPosition = transform.localPosition;
        Transform parent = transform.parent;
        transform.parent = null;
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;

        base.RefreshText();

        transform.parent = parent;
        transform.localPosition = localPosition;
        transform.localEulerAngles = localEulerAngles;
    }
}
