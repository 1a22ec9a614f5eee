using UnityEngine;
using DG.Tweening;

public static class ZalviMex {
	public static void Destroy(this DG.Tweening.Tweener tweener) {
		// Extension methods can be called on a null reference, so an unset tween is just ignored.
		if (tweener != null) {
			tweener.Kill();
			tweener = null;
		}
	}
	public static void Destroy(this DG.Tweening.Sequence sequence) {
		if (sequence != null) {
			sequence.Kill();
			sequence = null;
		}
	}
	/// <summary>
	/// GetComponent<Renderer>().Materialを実施する前に行わないと下記エラーとなる
	/// GetComponent<Renderer>().material.color = new Color(0f,0f,0f,Convert.ToSingle(1f));
	/// get_material is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead. Called from ScreenController's field initializer.
	/// </summary>
	/// <returns>The copy.</returns>
	/// <param name="source">Source.</param>
	public static Material MaterialCopy (this Renderer source) {
		// Gives this renderer its own copy of the shared material, so colour changes through the
		// returned copy affect only this object.
		return source.sharedMaterial = new Material (source.sharedMaterial);
	}
}
