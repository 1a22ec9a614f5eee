/*
 * Holds the inspector-assigned tray handler, rotation slider and character controller of one
 * mirror layout, and exposes them as read-only properties.
 */
using UnityEngine;

public class VirtualMirrorLayout : MonoBehaviour
{
	[SerializeField]
	protected BaseVirtualTrayHandler m_TrayHandler;

	[SerializeField]
	protected VirtualMirrorRotationSlider m_UIRotationSlider;

	[SerializeField]
	protected BaseVirtualRoomCharacterController m_CharacterController;

	public BaseVirtualTrayHandler TrayHandler => m_TrayHandler;

	public VirtualMirrorRotationSlider UIRotationSlider => m_UIRotationSlider;

	public BaseVirtualRoomCharacterController CharacterController => m_CharacterController;
}
