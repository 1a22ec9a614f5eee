using UnityEngine;

/// <summary>
/// Anchor data.
/// </summary>
public class AnchorData : MonoBehaviour
{
	#region Protected Vars
	/// <summary>
	/// Serialized values are read as they are set in the inspector; nothing in this class moves
	/// them to follow the transform.
	/// </summary>
	[SerializeField] protected Vector3 m_Position = default(Vector3);   // The world location of this world anchor.
	/// <summary>
	/// Rotation is kept as three angles in a Vector3, not as a Quaternion.
	/// </summary>
	[SerializeField] protected Vector3 m_Rotation = default(Vector3);   // The rotation of this world anchor.
	#endregion

	#region Accessors
	public Vector3 Position { get { return m_Position; } }
	public Vector3 Rotation { get { return m_Rotation; } }
	#endregion
}
