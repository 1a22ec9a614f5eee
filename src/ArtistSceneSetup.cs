/*
 * On Awake, also in edit mode, enables the global GAME_LIGHTING_OFF shader keyword and disables
 * GAME_LIGHTING_ON.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ArtistSceneSetup : MonoBehaviour {

	// Use this for initialization
	protected virtual void Awake () {
		UpdateShaderKeyword();
	}

	protected virtual void UpdateShaderKeyword()
	{
		Shader.DisableKeyword("GAME_LIGHTING_ON");
		Shader.EnableKeyword("GAME_LIGHTING_OFF");
	}
}
