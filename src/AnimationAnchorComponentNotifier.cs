/*
 * Forwards a notification through the base Notify, then hands it to the registered callbacks if
 * any exist; the main notify callback fires only when that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationAnchorComponentNotifier : BaseBDHComponentNotifier
{

    #region CONSTRUCTORS
    public AnimationAnchorComponentNotifier(CharacterAnimationAnchorComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) :
        base(owner, onNotify) { }
    #endregion

    #region OVERRIDEN METHODS
    public override void Notify(params KeyValuePair<string, object>[] parameters)
    {
        base.Notify(parameters);
        if (NotifyFurnitureEventController())
        {
            return;
        }

        NotifyEventService();
    }
    #endregion
}
