/*
 * Holds a gift box's glow, god ray and renderer references for other code to read. Init can
 * retexture both halves of the box through material copies that this gift makes and destroys on
 * teardown.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayoffGift : MonoBehaviour
{
	[SerializeField]
	protected PayoffGiftAnimationController m_PayoffGiftAnimationController;

	[SerializeField]
	protected List<AlriLix> m_BoxGlowList;

	[SerializeField]
	protected List<GameObject> m_GodRayContainerList;

	[SerializeField]
	protected List<AlriLix> m_GodRaySpriteList;

	[SerializeField]
	protected Transform m_GodRayRotationAnchor;

	[SerializeField]
	protected Renderer m_GiftTopRenderer;

	[SerializeField]
	protected Renderer m_GiftBottomRenderer;

	/// <summary>
	/// Created lazily by Init; destroyed in OnDestroy.
	/// </summary>
	protected Material m_GiftTopMaterialCopy;

	protected Material m_GiftBottomMaterialCopy;

	public PayoffGiftAnimationController PayoffGiftAnimationController
	{
		get
		{
			return m_PayoffGiftAnimationController;
		}
	}

	public List<AlriLix> BoxGlowList
	{
		get
		{
			return m_BoxGlowList;
		}
	}

	public List<GameObject> GodRayContainerList
	{
		get
		{
			return m_GodRayContainerList;
		}
	}

	public List<AlriLix> GodRaySpriteList
	{
		get
		{
			return m_GodRaySpriteList;
		}
	}

	public Transform GodRayRotationAnchor
	{
		get
		{
			return m_GodRayRotationAnchor;
		}
	}

	protected void OnDestroy()
	{
		if (m_GiftTopMaterialCopy != null)
		{
			Object.Destroy(m_GiftTopMaterialCopy);
			m_GiftTopMaterialCopy = null;
		}
		if (m_GiftBottomMaterialCopy != null)
		{
			Object.Destroy(m_GiftBottomMaterialCopy);
			m_GiftBottomMaterialCopy = null;
		}
	}

	/// <summary>
	/// A null texture leaves both materials as they are. Copies are made once, and later calls only
	/// swap the texture on them.
	/// </summary>
	public void Init(Texture2D texture = null)
	{
		if (texture != null)
		{
			if (m_GiftTopMaterialCopy == null)
			{
				m_GiftTopMaterialCopy = new Material(m_GiftTopRenderer.material);
				m_GiftTopRenderer.material = m_GiftTopMaterialCopy;
			}
			if (m_GiftBottomMaterialCopy == null)
			{
				m_GiftBottomMaterialCopy = new Material(m_GiftBottomRenderer.material);
				m_GiftBottomRenderer.material = m_GiftBottomMaterialCopy;
			}
			m_GiftTopMaterialCopy.SetTexture("_MainTex", texture);
			m_GiftBottomMaterialCopy.SetTexture("_MainTex", texture);
		}
	}
}
