/*
 * Empty MonoBehaviour with no members; adding it attaches no behaviour.
 */
using UnityEngine;

public class PurchasedTagLoader : MonoBehaviour
{
}
