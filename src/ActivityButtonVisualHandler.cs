/*
 * Animates a button's moving part between a released and a pressed local position with DOTween,
 * and recolors its mesh through the coloration service. Initialize must run first. It copies the
 * filter's shared mesh, records the current local position as the released pose, and adds the
 * inspector offset to get the pressed pose. SetOnStatus picks one of the two state methods, and
 * each kills the running move tween before starting a new one. CleanUp, also reached from
 * OnDestroy, kills the tween and destroys the copied mesh, and does this only once.
 */
using DG.Tweening;
using UnityEngine;

public class ActivityButtonVisualHandler : MonoBehaviour 
{
	// CONSTANTS
	private const float ANIMATION_DURATION = 0.3f;

	// INSPECTOR FIELDS
	[SerializeField]
	[Header("ABVH - Components")]
	private Transform m_ButtonMovingPartContainer;

	[SerializeField]
	private MeshFilter m_ButtonMeshFilter = null;
	/// <summary>
	/// Per-instance mesh created in Initialize and destroyed in CleanUp.
	/// </summary>
	private Mesh m_ButtonMesh;

	/// <summary>
	/// Makes repeated Initialize calls no-ops, so the released position is captured only from the
	/// first call.
	/// </summary>
	private bool m_HasInit;
	private bool m_HasCleanedUp;

	// REFS
	private Tweener m_ButtonMoveTweener = null;

	// INSPECTOR FIELDS
	[SerializeField]
	[Header("ABVH - Parameters")]
	private Vector3 m_PressedButtonLocalOffset = Vector3.zero;

	private Vector3 m_PressedButtonLocalPosition = Vector3.zero;
	private Vector3 m_ReleasedButtonLocalPosition = Vector3.zero;

	// PROPERTIES
	private Color ButtonPressedColor => ApplicationServices.Instance.ColorationService.ActiviytButtonPressedColor;
	private Color ButtonReleasedColor => ApplicationServices.Instance.ColorationService.ActivityButtonReleasedColor;

	// FUNCTIONS
	private void OnDestroy()
	{
		CleanUp();
	}

	public void Initialize(bool setToReleaseState = true)
	{
		if (m_HasInit)
		{
			return;
		}

		m_HasInit = true;
		
	    if (m_ButtonMeshFilter.sharedMesh != null)
	    {
           // Assigning a copy means writes through the filter land on this button's mesh rather
           // than on the shared asset.
           m_ButtonMesh = Object.Instantiate(m_ButtonMeshFilter.sharedMesh);
           m_ButtonMeshFilter.sharedMesh = m_ButtonMesh;
	    }

		m_ReleasedButtonLocalPosition = m_ButtonMovingPartContainer.localPosition;
		// Example: released (0, 0.1, 0) with offset (0, -0.02, 0) gives pressed (0, 0.08, 0).
		m_PressedButtonLocalPosition = m_ReleasedButtonLocalPosition + m_PressedButtonLocalOffset;

		if (setToReleaseState)
		{
			SetToReleasedState();
		}
		else
		{
			SetToPressedState();
		}
	}

	public void CleanUp()
	{
		if (m_HasCleanedUp)
		{
			return;
		}

		m_HasCleanedUp = true;
		
		TryKillButtonMoveTweener();
		
		if (m_ButtonMesh != null)
		{
			Destroy(m_ButtonMesh);
		}
		
		m_ButtonMeshFilter = null;
    }

	public void SetOnStatus(bool isOn)
	{
		if (isOn)
		{
			SetToPressedState();
		}
		else
		{
			SetToReleasedState();
		}
	}
	
	public void SetToPressedState()
	{
		// Killing the old tween first stops two moves from fighting over the same transform when
		// states flip within 0.3 seconds.
		TryKillButtonMoveTweener();
		m_ButtonMoveTweener = m_ButtonMovingPartContainer.DOLocalMove(m_PressedButtonLocalPosition,  ANIMATION_DURATION);

        if (m_ButtonMeshFilter.sharedMesh != null)
        {
            ApplicationServices.Instance.ColorationService.SetColor(m_ButtonMeshFilter, ButtonPressedColor);
        }
    }

	public void SetToReleasedState()
	{
		TryKillButtonMoveTweener();
		m_ButtonMoveTweener = m_ButtonMovingPartContainer.DOLocalMove(m_ReleasedButtonLocalPosition, ANIMATION_DURATION);
		
        if (m_ButtonMeshFilter.sharedMesh != null)
        {
            ApplicationServices.Instance.ColorationService.SetColor(m_ButtonMeshFilter, ButtonReleasedColor);
        }
	}

	private void TryKillButtonMoveTweener()
	{
		if (m_ButtonMoveTweener != null)
		{
			m_ButtonMoveTweener.Kill();
			m_ButtonMoveTweener = null;
		}
	}
}
