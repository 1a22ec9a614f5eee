using UnityEngine;

/// <summary>
/// If there are no floors right now, and the player lands outside, there is no way to get into the garden.
/// These 2 buttons are a temporary work around making it possible for the player to use the garden.
/// This script should be removed from the build!
/// </summary>
public class TempGardenTransitionButtons : MonoBehaviour {

	[Header("TempGardenTransitionButtons - Parameters")]
	[SerializeField]
	float m_ButtonXPlacementScreenWidthRatio = 0.1f;
	[SerializeField]
	float m_ButtonYPlacementScreenHeightRatio = 0.1f;

	// Use this for initialization
	void Start() 
	{
		Debug.LogError("[Temp GUI Buttons] This script (TempGardenTransitionButtons) should not be in the final build!! Remove it!!");	
	}
	
	/// <summary>
	/// Neither method is called from inside this class.
	/// </summary>
	void GoToGarden()
	{
		//get our current floor
		var currentRoomId = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();
		// This throws if GetFloorOfRoom returns null for the current room.
		var fromIndex = GameServices.Instance.HouseService.GetFloorOfRoom(currentRoomId).FloorIndex;
		
		//go to the floor
		var newFloorId = 3;
		
		//check if we are on that floor
		if (fromIndex != newFloorId)
		{
			//we are not on the requested floor, so move there
			GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(newFloorId, fromIndex);
		}
	}
	
	void GoToKitchen()
	{
		//get our current floor
		var currentRoomId = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();
		var fromIndex = GameServices.Instance.HouseService.GetFloorOfRoom(currentRoomId).FloorIndex;
		
		var newFloorId = 0;
		
		//check if we are on that floor
		if (fromIndex != newFloorId)
		{
			//we are not on the requested floor, so move there
			GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(newFloorId, fromIndex);
		}
	}
	
}
