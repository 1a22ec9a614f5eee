using UnityEngine;
public class LocalizationManager : SingletonComponent<LocalizationManager>
{
}
