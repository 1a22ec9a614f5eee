/*
 * Handles taps: each BaseTapComponent on the tapped object gets OnTapped in list order, and the
 * result is true when at least one such component exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TapSolver : BaseInteractionSolver {
   
   #region constructor
   public TapSolver() {}   
   #endregion
   
   #region public methods
    
    public override bool ProcessTapObject(SolverInput solverInput) {
        List<BaseTapComponent> tapComponentList = solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponents<BaseTapComponent>();
        if (tapComponentList.Count > 0) {
            for (int i = 0; i < tapComponentList.Count; ++i) {
                tapComponentList [i].OnTapped();
            }
            return true;
        }
 
        return false;
    }
   #endregion
}
