using System.Collections;
using UnityEngine;


/// <summary>
/// Handles the saving the specified BaseInteractiveObject data for Save Manager
/// Related Class: BaseSaveHandler.cs, SaveManager.cs, InteractiveObject.cs
/// </summary>
public class BaseInteractiveObjectSaveHandler
{
    /// <summary>
    /// The default implementation intended to save the base level data contained within all InteractiveObjects.
    /// </summary>
    /// <param name="interactiveObject">The specified InteractiveObject to save.</param>
    /// <param name="relativeAnchor">The coordinate space the position should be saved in.</param>
    /// <returns>A Hashtable object.</returns>
    public virtual Hashtable Save(InteractiveObject interactiveObject, Transform relativeAnchor = null)
    {
        Hashtable interactiveObjectHashtable = new Hashtable();        
        //  Return the prepared hashtable
        return interactiveObjectHashtable;
    }

    /// <summary>
    /// Does nothing here; subclasses that save data override this to read it back.
    /// </summary>
    public virtual void Load(Hashtable hashtable, InteractiveObject interactiveObject)
    {        
    }
    public virtual void LoadItemPerformancePriorities( Hashtable hashtable, InteractiveObject interactiveObject)
    {        
    }
}
