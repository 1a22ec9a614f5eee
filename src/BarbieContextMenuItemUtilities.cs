/*
 * Static class holding only a private path constant under Resources/Prefabs.
 */
using UnityEngine;

public static class BarbieContextMenuItemUtilities
{
    private const string BASE_PREFABS_PATH = "/Resources/Prefabs";
}
