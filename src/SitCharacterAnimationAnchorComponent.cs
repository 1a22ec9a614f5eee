/*
 * Seat anchor that plays a sit idle unless a custom animation plays instead, and tracks which room
 * the occupied seat is in. OnCharacterAdded records the room and the character. When the seat
 * lands on a stackable anchor or a surface, OnObjectPlaced compares the old and new rooms, updates
 * the bathroom's object list and applies gender room restriction. Dragging offsets the character's
 * reject customization display, and removal stands the character up, resets that display and
 * clears the tracked state.
 */
using UnityEngine;

public class SitCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
	[Header("Sit CAAC - Parameters")] [SerializeField] protected GameEnums.eCharacterSitIdleAnimationType m_SitIdleAnimationType;
	[SerializeField] protected bool m_DoSeamlessStandUpAssist = true;
	[SerializeField] protected float m_ExitMoveDuration = 1f;
	/// <summary>
	/// Room id from the last placement; empty means no room was known when the character sat down.
	/// </summary>
	private string m_LastKnownRoomName = string.Empty;
	private CharacterComponent m_CharacterComponent;
	
	protected override float ExitMoveDuration
	{
		get
		{
			return this.m_ExitMoveDuration;
		}
	}
	
	public override void OnCharacterRemoved ()
	{
		if (this.m_Character != null)
		{
			this.m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.StandUp(this.m_DoSeamlessStandUpAssist);
		}
		
		if (this.m_CharacterComponent != null && this.m_CharacterComponent.RejectCustomizationDisplay != null)
		{
			this.m_CharacterComponent.RejectCustomizationDisplay.ResetFromOffsetMode();
		}
		
		this.m_LastKnownRoomName = string.Empty;
		this.m_CharacterComponent = null;
		base.OnCharacterRemoved();
		return;
	}
	
	public override void OnDragMoved ()
	{
		base.OnDragMoved();
		if (this.m_CharacterComponent != null)
		{
			this.m_CharacterComponent.HandleRejectCustomizationDisplay(RejectCustomizationDisplay.eRejectionMode.OFFSET, default(Vector3));
		}
		
		return;
	}
	
	public override void MovedToStackableAnchor (StackableComponent stackableComponent)
	{
		base.MovedToStackableAnchor(stackableComponent);
		this.OnObjectPlaced();
		return;
	}
	
	public override void OnMovedToSurface (SurfaceComponent surface)
	{
		base.OnMovedToSurface(surface);
		this.OnObjectPlaced();
		return;
	}
	
	protected override void PlayAnimation (CharacterComponent characterComponent)
	{
		if (characterComponent != null && !this.TryPlayCustomAnimation(characterComponent))
		{
			characterComponent.CharacterAnimationController.Sit(this.m_SitIdleAnimationType);
		}
		
		return;
	}
	
	protected override void OnCharacterAdded ()
	{
		if (this.m_Character != null)
		{
			CharacterComponent characterComponent = this.m_Character.GetInteractiveComponent<CharacterComponent>();
			if (characterComponent != null)
			{
				Room currentRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(this.transform.position);
				if (currentRoom != null)
				{
					this.m_LastKnownRoomName = currentRoom.RoomData.RoomId;
				}
				
				this.m_CharacterComponent = characterComponent;
			}
		}
		
		base.OnCharacterAdded();
		return;
	}
	
	private void OnObjectPlaced ()
	{
		if (this.m_CharacterComponent != null)
		{
			Room currentRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(this.transform.position);
			Room lastKnownRoom = GameServices.Instance.HouseService.GetRoomById(this.m_LastKnownRoomName);
			Room bathroom = GameServices.Instance.HouseService.GetRoomById("RoomBathroom");
			// Continues only when the new room exists and the old name either resolves to a room
			// or is empty. A non-empty name that no longer resolves skips the whole update.
			if (currentRoom != null && (lastKnownRoom != null || this.m_LastKnownRoomName == string.Empty))
			{
				string lastKnownRoomName = this.m_LastKnownRoomName;
				this.m_LastKnownRoomName = currentRoom.RoomData.RoomId;
				bool isRestrictedMove = currentRoom.IsGenderRestricted || (lastKnownRoom != null && lastKnownRoom.IsGenderRestricted);
				// For example, arriving from no known room, or moving into or out of a
				// gender-restricted room, calls UpdateObjectsInRoomList on the bathroom with
				// false.
				if (lastKnownRoomName == string.Empty || isRestrictedMove)
				{
					bathroom.UpdateObjectsInRoomList(this.m_CharacterComponent.InteractiveObject, false);
				}
				
				// Restriction is handled only when the new room's restricted gender equals the
				// character's gender in the lookup table.
				if (currentRoom.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[this.m_CharacterComponent.CharacterName])
				{
					this.m_CharacterComponent.HandleRoomRestriction(this.transform.position);
				}
			}
		}
		
		return;
	}
}
