using UnityEngine;
public class LocalizedText : MonoBehaviour
{
}
