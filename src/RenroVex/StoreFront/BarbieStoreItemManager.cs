/*
 * Plays a voiceover for the store pack that snaps to the centre of the scroller, after a 1.5
 * second delay. It tracks which item's voiceover is running, so a repeat snap to that item is
 * skipped and a snap to a different item stops the old line. Only locked packs with an entry in
 * the store voiceover table get a line, and when most pack lines finish, a follow-up line plays if
 * the same pack is still centred. Taps start the pack's VIP ray effect and pass the tapped item id
 * to the scroll controller's callback. The pending delay id and the current item id are the state
 * these methods share.
 */
using GardeTro;
using TelraTia.PackDefinitionModule;
using TelraTia.StoreFront;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using System;

namespace RenroVex.StoreFront
{
    public class BarbieStoreItemManager : StoreItemManager
    {
        private const float VO_DELAY = 1.5f;

        private BarbieStoreScrollItemController m_BarbieStoreScrollItemController;

        /// <summary>
        /// Id of the pending delayed voiceover call, or -1 when nothing is queued.
        /// </summary>
        private int m_DelayId = -1;

        /// <summary>
        /// Item whose voiceover is playing. It is set only when the delay fires, so during the 1.5
        /// second wait it still holds the previous item or is empty.
        /// </summary>
        private string m_CurrentlyPlayingVOItemId = string.Empty;

        protected override void Awake()
        {
            base.Awake();

            if (m_ScrollItemController != null)
            {
                m_BarbieStoreScrollItemController = m_ScrollItemController as BarbieStoreScrollItemController;
            }
        }

        protected override void OnItemSnap(ScrollDataItem dataItem)
        {
            base.OnItemSnap(dataItem);

            //If we play this info
            bool isPlaying = TryPlayVO(dataItem.ItemId);

            //If nothing is playing
            if (!isPlaying && m_CurrentlyPlayingVOItemId != dataItem.ItemId)
            {
                //Stop the previous store info (If any) to start the one in the middle
                StopCurrentlyPlayingStoreVO();
            }
        }

        protected override void OnItemTouchTap(ItemContainer itemContainer)
        {
            base.OnItemTouchTap(itemContainer);

            if (itemContainer != null)
            {
                BarbieStoreScrollDataItem barbieStoreScrollDataItem = itemContainer.ScrollDataItem as BarbieStoreScrollDataItem;

                if (barbieStoreScrollDataItem != null && barbieStoreScrollDataItem.BarbieStoreBox != null && barbieStoreScrollDataItem.BarbieStoreBox.VIPPackRayEffect != null)
                {
                    barbieStoreScrollDataItem.BarbieStoreBox.VIPPackRayEffect.StartRotation();
                }

                if (m_BarbieStoreScrollItemController != null)
                {
                    m_BarbieStoreScrollItemController.TriggerOnItemTappedCallback(itemContainer.m_ItemId);
                }
            }
        }

        /// <summary>
        /// Returns true when the item's line is already playing or has just been queued, and false
        /// for unlocked packs or items with no voiceover entry. For example, snapping to a locked
        /// pack that has an entry cancels any queued call and stops the current line; 1.5 seconds
        /// later it records the item and plays its line.
        /// </summary>
        private bool TryPlayVO(string itemId)
        {
            //Play Clip only if it hasn't been played already
            if (m_CurrentlyPlayingVOItemId == itemId)
            {
                return true;
            }

            //If the item is unlocked, we should not play VO
            bool canPlayVO = true;

            Pack packForItem = PackDefinition.Instance.GetPackForItem(itemId);

            if (packForItem != null)
            {
                canPlayVO = !LockableItem.IsPackUnlocked(packForItem.Name);
            }

            if (!canPlayVO)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(itemId) && GameConstants.StoreVOConstants.BOX_TO_VO_STORE_SCENE.ContainsKey(itemId))
            {
                string vo = GameConstants.StoreVOConstants.BOX_TO_VO_STORE_SCENE[itemId];

                if (!string.IsNullOrEmpty(vo))
                {
                    TryStopQueuedVO();

                    VOController.StopCurrentVoiceOver();

                    m_DelayId = DelayCall.BySeconds(VO_DELAY, () =>
                    {
                        m_CurrentlyPlayingVOItemId = itemId;

                        // These items play their line without a completion callback, so no
                        // follow-up line is chained after them.
                        if (itemId != "PoolParty" && itemId != "PuppyPack" &&
                        !GameConstants.Store.BUNDLE_PACKS_IDS.Contains(itemId) && !GameConstants.Store.DECORATION_PACKS_IDS.Contains(itemId))
                        {
                            VOController.PlayVoiceOver(vo, OnPackVODone);
                        }
                        else
                        {
                            VOController.PlayVoiceOver(vo);
                        }
                    });
                    return true;
                }
            }

            return false;
        }

        private void TryStopQueuedVO()
        {
            if (m_DelayId >= 0)
            {
                DelayCall.CancelWithID(m_DelayId);
                m_DelayId = -1;
            }
        }

        private void OnPackVODone(VoiceoverResource resource)
        {
            // The follow-up plays only if the item at the controller's current index is still the
            // one whose line just ended; the count check keeps that index in range.
            if (m_ScrollData != null && m_ScrollData.ComponentList != null && m_ScrollData.ComponentList.Count > m_ScrollItemController.CurrentDataItemIndex &&
                m_ScrollData.ComponentList[m_ScrollItemController.CurrentDataItemIndex].ItemId.Equals(m_CurrentlyPlayingVOItemId))
            {
                VOController.PlayVoiceOver("STORE_SINGLE_PACK_2_RANDOM");
            }

            m_CurrentlyPlayingVOItemId = string.Empty;
        }

        private void StopCurrentlyPlayingStoreVO()
        {
            // Any queued voiceover is always cancelled; the current one is stopped only if one is
            // set.
            TryStopQueuedVO();

            if (!string.IsNullOrEmpty(m_CurrentlyPlayingVOItemId))
            {
                // Clearing the id first means a later snap to the same item is no longer treated
                // as already playing.
                m_CurrentlyPlayingVOItemId = string.Empty;

                TryStopQueuedVO();
                VOController.StopCurrentVoiceOver();
            }
        }
    }
}
