/*
 * Sets a layer on a GameObject and its hierarchy; every public overload ends in the private
 * int-layer recursion, which walks child transforms depth first. One predicate decides whether an
 * object's own layer changes, the other whether the walk enters it.
 */
using System;
using UnityEngine;

public static class TORROFENGameObjectExtensions
{
    /// <summary>
    /// Puts the object and all its descendants on the layer.
    /// </summary>
    public static void ChangeLayersRecursively(this GameObject self, string layerName)
    {
        ChangeLayersRecursively(self, layerName, gameObject => true, gameObject => true);
    }

    public static void ChangeLayersRecursively(this GameObject self, int layer)
    {
        ChangeLayersRecursively(self, layer, gameObject => true, gameObject => true);
    }

    public static void ChangeLayersRecursively(
        this GameObject self, string layerName,
        Func<GameObject, bool> selfChangeLayerCondition,
        Func<GameObject, bool> progressionCondition
    )
    {
        // The root is tested too, so a false result leaves the whole hierarchy untouched.
        if (progressionCondition(self))
        {
            // The name is resolved once here, not per object.
            var layer = LayerMask.NameToLayer(layerName);
            ChangeLayersRecursively(self, layer, selfChangeLayerCondition, progressionCondition);
        }
    }
    
    private static void ChangeLayersRecursively(
        this GameObject self, int layer,
        Func<GameObject, bool> selfChangeLayerCondition, 
        Func<GameObject, bool> progressionCondition
    )
    {
        // A false result only skips this object's layer; its children are still visited.
        if (selfChangeLayerCondition(self))
        {
            self.layer = layer;
        }

        foreach (Transform child in self.transform)
        {
            // A false result prunes this child and its whole subtree.
            if (progressionCondition(child.gameObject))
            {
                ChangeLayersRecursively(child.gameObject, layer, selfChangeLayerCondition, progressionCondition);
            }
        }
    }
}
