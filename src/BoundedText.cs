using UnityEngine;
public class BoundedText : MonoBehaviour
{
}
