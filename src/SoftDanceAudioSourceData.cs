/*
 * Holds an audio source's reference object, position and rectangular music range. It registers
 * itself with SoftDanceDataRegistry and tests whether a character stands inside that range.
 * Cleanup unregisters it and drops the reference object.
 */
using UnityEngine;

public class SoftDanceAudioSourceData
{
	private InteractiveObject m_AudioSourceReferenceObject;
	private Vector2 m_MusicRadius;
	private Vector3 m_AudioSourcePosition;
	
	public SoftDanceAudioSourceData (InteractiveObject referenceObject, Vector2 musicRadius, Vector3 audioSourcePosition)
	{
		this.m_AudioSourceReferenceObject = referenceObject;
		this.m_MusicRadius = musicRadius;
		this.m_AudioSourcePosition = audioSourcePosition;
		return;
	}
	
	public InteractiveObject AudioSourceReferenceObject
	{
		get
		{
			return this.m_AudioSourceReferenceObject;
		}
	}
	
	public Vector2 MusicRadius
	{
		get
		{
			return this.m_MusicRadius;
		}
	}
	
	public Vector3 AudioSourcePosition
	{
		get
		{
			return this.m_AudioSourcePosition;
		}
	}
	
	public void Cleanup ()
	{
		this.UnregisterSoftDanceData();
		this.m_AudioSourceReferenceObject = null;
		return;
	}
	
	public void DrawGizmos ()
	{
		return;
	}
	
	public void RegisterSoftDanceData ()
	{
		SoftDanceDataRegistry.RegisterSoftDanceData(this);
		return;
	}
	
	public void UnregisterSoftDanceData ()
	{
		SoftDanceDataRegistry.UnRegisterSoftDanceData(this);
		return;
	}
	
	public bool IsCharacterWithinMusicRange (CharacterComponent characterComponent)
	{
		Vector3 position = characterComponent.InteractiveObject.transform.position;
		return this.IsPositionWithinMusicRange(position);
	}
	
	private bool IsPositionWithinMusicRange (Vector3 position)
	{
		// The range is an axis-aligned rectangle on the XZ plane that ignores height:
		// MusicRadius.x bounds X and MusicRadius.y bounds Z. With radius (3, 2) and the source at
		// (0, 0, 0), a character at (2, 5, -2) is inside, while one at (4, 0, 0) is not.
		Vector2 offset = new Vector2(position.x - this.m_AudioSourcePosition.x, position.z - this.m_AudioSourcePosition.z);
		return Mathf.Abs(offset.x) <= this.m_MusicRadius.x && Mathf.Abs(offset.y) <= this.m_MusicRadius.y;
	}
}
