/*
 * Keeps per-slot counts for each ItemStateType in memory and writes each change straight back to
 * UserData. The counts are loaded on first access to Instance. Each type gets a list whose length
 * comes from GetMaxIndex. Each slot is stored under the type name plus the slot index, such as
 * Trap3.
 */
using System;
using System.Collections.Generic;
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// 所持マテリアルの個数を保持
    /// </summary>
    public class ItemStateModel : Singleton<ItemStateModel>
    {
        private static ItemStateModel instance;
        //種類＞位置＞個数
        private Dictionary<ItemStateType, List<int>> materialDict = new Dictionary<ItemStateType, List<int>>();
        public static ItemStateModel Instance
        {

            get
            {
                if (instance == null)
                {
                    instance = new ItemStateModel();
                    // Initialize runs once, at creation, so the lists are filled before any Get or
                    // Set.
                    instance.Initialize();
                }
                return instance;
            }
        }

        public void Initialize()
        {
            foreach (ItemStateType itemStateType in Enum.GetValues(typeof(ItemStateType)))
            {
                materialDict[itemStateType] = new List<int>();
                Debug.Log("materialDict:" + itemStateType);
                int maxIndex = GetMaxIndex(itemStateType);
                // A type not listed in GetMaxIndex gets 0 slots, so any index on it throws.
                for (int i = 0; i < maxIndex; i++)
                {
                    // A slot that was never saved reads as 0.
                    int data = UserData.Instance.GetInt(_Key(itemStateType, i), 0);
                    materialDict[itemStateType].Add(data);
                }
            }
        }

        public int GetMaxIndex(ItemStateType type)
        {
            switch (type)
            {
                case ItemStateType.CreatedTrap:
                case ItemStateType.Trap:
                case ItemStateType.CreatedUma:
                case ItemStateType.Uma:
                    return GameConfig.MaterialTotalNum;
                case ItemStateType.SetTrapNum:
                case ItemStateType.SetTrapType:
                    return GameConfig.SetupPositionNum;
                case ItemStateType.SaleUmaNum:
                case ItemStateType.SaleUmaType:
                    return GameConfig.SalingPositionNum;
                case ItemStateType.CreatedMoney:
                    return GameConfig.MoneyTypeNum;
                case ItemStateType.Money:
                    return 1;
            }
            return 0;
        }

        public int Get(ItemStateType type, int index)
        {
            // index must be below GetMaxIndex(type); a larger one makes the list throw
            // ArgumentOutOfRangeException.
            return materialDict[type][index];
        }

        public void Set(ItemStateType type, int index, int value)
        {
            materialDict[type][index] = value;
            UserData.Instance.SetInt(_Key(type, index), value, true);
        }

        public void Add(ItemStateType type, int index, int add)
        {
            // Reads, then writes. Adding 3 to a slot holding 5 stores 8, both in memory and in
            // UserData.
            Set(type, index, Get(type, index) + add);
        }


        private string _Key(ItemStateType type, int index)
        {
            return type.ToString() + index.ToString();
        }
    }
}
