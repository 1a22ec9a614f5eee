/*
 * Chooses how to point the player at a character's wish. It uses the nearby hint when the
 * character is horizontally close to the camera or in the same room, otherwise the tray's
 * character button panel.
 */
using UnityEngine;

public class WishHintService : MonoBehaviour
{
	const float NEARBY_WISH_MAX_DISTANCE = 20.0f;

	[SerializeField]
	private NearbyWishHint m_NearbyWishHint = null;
	
	public void Play(CharacterComponent character, Wish wish)
	{
		if(CanShowNearbyHint(character) && m_NearbyWishHint != null)
		{
			m_NearbyWishHint.Show(character);
		}
		else
		{
			// Send the character's wish to handle the camera movement and playing the wish animation
			GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.ShowWishHint(character, wish);
		}  
	}

	public static bool CanShowNearbyHint(CharacterComponent character)
	{
		if(character == null)
		{
			// A null character counts as nearby, so Play takes the nearby branch whenever the hint
			// is assigned.
			return true;
		}
		return WishHintService.GetDistanceToCharacter(character) <= NEARBY_WISH_MAX_DISTANCE || ApplicationServices.Instance.CharactersService.CharacterInSameRoom(character);
	}

	private static float GetDistanceToCharacter(CharacterComponent character)
	{
		Camera camera = GameServices.Instance.CameraInteractiveObjectService.Camera;
		Vector3 cameraPosition = camera.transform.position;

		Vector3 characterPosition = character.transform.position;

		// Only the x gap counts; height and depth are ignored. Example: camera x 10 and character
		// x 25 give 15, within the 20 limit.
		float distanceX = Mathf.Abs(cameraPosition.x - characterPosition.x);
		return distanceX;
	}
}
