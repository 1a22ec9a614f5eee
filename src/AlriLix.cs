using UnityEngine;
public class AlriLix : MonoBehaviour
{
}
