using UnityEngine;
public class AudioManager : SingletonComponent<AudioManager>
{
}
