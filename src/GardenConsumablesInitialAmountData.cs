/*
 * Reads the starting amounts of flower, tree and crop seeds and of fruit and flower consumables,
 * each for free and VIP users, from a Hashtable. Each read passes the key and its matching
 * constant from Defaults to GetValue. The constructor fills ten read-only fields first and then
 * builds two category-to-amount dictionaries from the seed fields only. GetInitialAmount uses
 * those dictionaries, while consumable amounts are reachable only through their properties. With a
 * null table nothing is read, so every field and every lookup gives 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia;
using TelraTia.Extensions;
using static GameEnums;


[Serializable]
public class GardenConsumablesInitialAmountData
{
    //class Defaults

    private static class Defaults
    {
        /// <summary>
        /// Free users get 2 and VIP users 5 for every seed category, and the two consumable kinds
        /// share one free and one VIP constant.
        /// </summary>
        public const int DEFAULT_FLOWER_SEED_FREE = 2;
        public const int DEFAULT_FLOWER_SEED_VIP = 5;
        public const int DEFAULT_TREE_SEED_FREE = 2;
        public const int DEFAULT_TREE_SEED_VIP = 5;
        public const int DEFAULT_CROP_SEED_FREE = 2;
        public const int DEFAULT_CROP_SEED_VIP = 5;
        public const int DEFAULT_CONSUMABLES_FREE = 2;
        public const int DEFAULT_CONSUMABLES_VIP = 5;        
    }
    //class Keys
   
        public static class Keys
        {
            /// <summary>
            /// Keys read from the config table: one free and one VIP key per seed category and per
            /// consumable kind.
            /// </summary>
            public const string SEEDS_FLOWER_INITIAL_AMOUNT_FREE = "Seeds_Flower_Initial_Amount_Free";
            public const string SEEDS_FLOWER_INITIAL_AMOUNT_VIP = "Seeds_Flower_Initial_Amount_VIP";
            public const string SEEDS_TREE_INITIAL_AMOUNT_FREE = "Seeds_Tree_Initial_Amount_Free";
            public const string SEEDS_TREE_INITIAL_AMOUNT_VIP = "Seeds_Tree_Initial_Amount_VIP";
            public const string SEEDS_CROP_INITIAL_AMOUNT_FREE = "Seeds_Crop_Initial_Amount_Free";
            public const string SEEDS_CROP_INITIAL_AMOUNT_VIP = "Seeds_Crop_Initial_Amount_VIP";
            public const string CONSUMABLES_FRUITS_INITIAL_AMOUNT_FREE = "Consumables_Fruits_Initial_Amount_Free";
            public const string CONSUMABLES_FRUITS_INITIAL_AMOUNT_VIP = "Consumables_Fruits_Initial_Amount_VIP";
            public const string CONSUMABLES_FLOWER_INITIAL_AMOUNT_FREE = "Consumables_Flower_Initial_Amount_Free";
            public const string CONSUMABLES_FLOWER_INITIAL_AMOUNT_VIP = "Consumables_Flower_Initial_Amount_VIP";
        }
    

    /// <summary>
    /// Assigned only in the constructor; they stay 0 when the constructor gets a null table.
    /// </summary>
    private readonly int m_FlowerSeedsInitialAmountFreeUser;
    private readonly int m_FlowerSeedsInitialAmountVIP;
    private readonly int m_TreeSeedsInitialAmountFreeUser;
    private readonly int m_TreeSeedsInitialAmountVIP;
    private readonly int m_CropSeedsInitialAmountFreeUser;
    private readonly int m_CropSeedsInitialAmountVIP;
    private readonly int m_ConsumablesFruitsInitialAmountFreeUser;
    private readonly int m_ConsumablesFruitsInitialAmountVIP;
    private readonly int m_ConsumablesFlowersInitialAmountFreeUser;
    private readonly int m_ConsumablesFlowersInitialAmountVIP;

    /// <summary>
    /// Seed amounts for free users and for VIP users, keyed by plant category; only CROPS, FLOWERS
    /// and TREES are ever added, and they stay empty for a null table.
    /// </summary>
    private Dictionary<ePlantCategory, int> m_CategoryToFreeInitialAmount = new Dictionary<ePlantCategory, int>();
    private Dictionary<ePlantCategory, int> m_CategoryToVIPInitialAmount = new Dictionary<ePlantCategory, int>();

    //
    // Properties
    //
    public int FlowerSeedsInitialAmountFreeUser { get { return m_FlowerSeedsInitialAmountFreeUser; } }
    public int FlowerSeedsInitialAmountVIP { get { return m_FlowerSeedsInitialAmountVIP; } }
    public int TreeSeedsInitialAmountFreeUser { get { return m_TreeSeedsInitialAmountFreeUser; } }
    public int TreeSeedsInitialAmountVIP { get { return m_TreeSeedsInitialAmountVIP; } }
    public int CropSeedsInitialAmountFreeUser { get { return m_CropSeedsInitialAmountFreeUser; } }
    public int CropSeedsInitialAmountVIP { get { return m_CropSeedsInitialAmountVIP; } }
    public int ConsumablesFruitsInitialAmountFreeUser { get { return m_ConsumablesFruitsInitialAmountFreeUser; } }
    public int ConsumablesFruitsInitialAmountVIP { get { return m_ConsumablesFruitsInitialAmountVIP; } }
    public int ConsumablesFlowersInitialAmountFreeUser { get { return m_ConsumablesFlowersInitialAmountFreeUser; } }
    public int ConsumablesFlowersInitialAmountVIP { get { return m_ConsumablesFlowersInitialAmountVIP; } }


    //
    // api
    //

    public int GetInitialAmount(ePlantCategory seedType, bool isVIP)
    {
        // Picks the VIP or the free dictionary. For example, (TREES, false) returns
        // m_TreeSeedsInitialAmountFreeUser, and (TREES, true) returns the VIP tree amount.
        int outVal = 0;
        var catDict = isVIP ? m_CategoryToVIPInitialAmount : m_CategoryToFreeInitialAmount;
        // TryGetValue sets outVal to 0 on a miss, so a category other than the three added ones,
        // or any category after a null table, yields 0 instead of throwing.
        catDict.TryGetValue(seedType, out outVal);
        return outVal;
    }

    //
    // ctor
    //
    public GardenConsumablesInitialAmountData(Hashtable config)
    {
        // Returning here also skips the defaults, so all amounts read 0 rather than 2 or 5.
        if (config == null)
            return;

        m_FlowerSeedsInitialAmountFreeUser = config.GetValue(Keys.SEEDS_FLOWER_INITIAL_AMOUNT_FREE, Defaults.DEFAULT_FLOWER_SEED_FREE);
        m_FlowerSeedsInitialAmountVIP = config.GetValue(Keys.SEEDS_FLOWER_INITIAL_AMOUNT_VIP, Defaults.DEFAULT_FLOWER_SEED_VIP);
        m_TreeSeedsInitialAmountFreeUser = config.GetValue(Keys.SEEDS_TREE_INITIAL_AMOUNT_FREE, Defaults.DEFAULT_TREE_SEED_FREE);
        m_TreeSeedsInitialAmountVIP = config.GetValue(Keys.SEEDS_TREE_INITIAL_AMOUNT_VIP, Defaults.DEFAULT_TREE_SEED_VIP);
        m_CropSeedsInitialAmountFreeUser = config.GetValue(Keys.SEEDS_CROP_INITIAL_AMOUNT_FREE, Defaults.DEFAULT_CROP_SEED_FREE);
        m_CropSeedsInitialAmountVIP = config.GetValue(Keys.SEEDS_CROP_INITIAL_AMOUNT_VIP, Defaults.DEFAULT_CROP_SEED_VIP);
        // Fruit and flower consumables fall back to the same DEFAULT_CONSUMABLES constants.
        m_ConsumablesFruitsInitialAmountFreeUser = config.GetValue(Keys.CONSUMABLES_FRUITS_INITIAL_AMOUNT_FREE, Defaults.DEFAULT_CONSUMABLES_FREE);
        m_ConsumablesFruitsInitialAmountVIP = config.GetValue(Keys.CONSUMABLES_FRUITS_INITIAL_AMOUNT_VIP, Defaults.DEFAULT_CONSUMABLES_VIP);
        m_ConsumablesFlowersInitialAmountFreeUser = config.GetValue(Keys.CONSUMABLES_FLOWER_INITIAL_AMOUNT_FREE, Defaults.DEFAULT_CONSUMABLES_FREE);
        m_ConsumablesFlowersInitialAmountVIP = config.GetValue(Keys.CONSUMABLES_FLOWER_INITIAL_AMOUNT_VIP, Defaults.DEFAULT_CONSUMABLES_VIP);

        // Built after the fields are read so the dictionaries mirror them; each category is added
        // once per dictionary, so Add cannot meet a duplicate key.
        m_CategoryToFreeInitialAmount.Add(ePlantCategory.CROPS, m_CropSeedsInitialAmountFreeUser);
        m_CategoryToFreeInitialAmount.Add(ePlantCategory.FLOWERS, m_FlowerSeedsInitialAmountFreeUser);
        m_CategoryToFreeInitialAmount.Add(ePlantCategory.TREES, m_TreeSeedsInitialAmountFreeUser);
        m_CategoryToVIPInitialAmount.Add(ePlantCategory.CROPS, m_CropSeedsInitialAmountVIP);
        m_CategoryToVIPInitialAmount.Add(ePlantCategory.FLOWERS, m_FlowerSeedsInitialAmountVIP);
        m_CategoryToVIPInitialAmount.Add(ePlantCategory.TREES, m_TreeSeedsInitialAmountVIP);
    }
}
