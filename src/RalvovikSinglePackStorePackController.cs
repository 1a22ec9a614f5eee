/*
 * Sets the controller's pack name, then refreshes its visual to match.
 */
using TelraTia.StoreFront;
using UnityEngine;

public class RalvovikSinglePackStorePackController : StorePackController
{
    public void AssignPackName(string newPackName)
    {
        PackName = newPackName;
        UpdatePackVisual();
    }
}
