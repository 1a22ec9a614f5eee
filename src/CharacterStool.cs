using UnityEngine;

/// <summary>
/// Stool on which the character is placed on.
/// </summary>
public class CharacterStool : MonoBehaviour
{
    /// <summary>
    /// Initializes the stool to the parent transform.
    /// </summary>
    /// <param name="toAttachTo">Transform parent to attach this stool to.</param>
    public void Initialize(Transform toAttachTo)
    {
        // The local values are reset after parenting so the stool sits at the anchor origin
        // whatever its earlier world pose was.
        transform.SetParent(toAttachTo);
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Plays vfx on the stool.
    /// </summary>
    public void PlayVFX()
    {
        // The effect is fetched from the shared service each time and placed at the stool's
        // current world position.
        ParticleSystem vfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
        vfx.transform.position = transform.position;
        vfx.Play();
    }
}
