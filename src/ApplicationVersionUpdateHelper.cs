/*
 * Resets saved room state on the first launch of an application version that needs it. It deletes
 * elevator data and cleans characters for restocking. It then returns all items to the cleanup
 * trays of RESET_SAVE_FILES_DATA and refills its restore trays to their default amounts. Finally
 * it deletes each room's saved data and forces a garbage collection.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationVersionUpdateHelper
{
    public void TryProcessAppVersionUpdate()
    {
        // Both conditions must hold, so a later launch on the same version does nothing even if
        // the version still calls for a reset.
        if (ApplicationServices.Instance.ApplicationStatsService.IsFirstLaunchOnCurrentVersion && GenericFunctions.BDHSystem.DoesApplicationVersionNeedResetRoomSaveFiles())
        {
            ApplicationServices.Instance.SaveManagerService.DeleteElevatorData();
            ApplicationServices.Instance.CharactersService.CleanCharactersForRestocking();

            CleanUpRestockingData resetSaveFilesRestockingData = RestockingServiceDatas.RESET_SAVE_FILES_DATA;

            List<GameEnums.eTrayType> trayTypesToCleanUp = resetSaveFilesRestockingData.TrayTypesToCleanUp;
            for (int i = 0; i < trayTypesToCleanUp.Count; i++)
            {
                GameEnums.eTrayType trayType = trayTypesToCleanUp[i];
                ApplicationServices.Instance.WinnableObjectManagerService.ReturnAllItemsToTray(trayType);
            }

            // Trays are refilled only after every item has been returned, so default amounts are
            // applied to emptied trays.
            ApplicationServices.Instance.WinnableObjectManagerService.RefillObjectsUpToDefaultAmount(resetSaveFilesRestockingData.TrayTypesToRestore, true);

            List<string> allRooms = ApplicationServices.Instance.HouseDataService.AllRoomIDs;
            for (int i = 0; i < allRooms.Count; i++)
            {
                string roomId = allRooms[i];
                ApplicationServices.Instance.SaveManagerService.DeleteRoomData(roomId);
            }
            System.GC.Collect();
        }
    }
}
