/*
 * Logs an error on Awake and then destroys its entire GameObject.
 */
using UnityEngine;

public class AlriLixDebugUtils : MonoBehaviour
{
    private void Awake()
    {
        Debug.LogError("[AlriLixUtils] This script should not be present in Build On Device! Remove it ASAP!");
        Destroy(gameObject);
    }
}
