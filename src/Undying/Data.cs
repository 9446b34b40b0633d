/*
 * Defines a consume record, a food stat row whose GetId returns FoodId, and a weapon database
 * asset that indexes the rows of a Weapons asset by WeaponId. InitDatabase must run before either
 * lookup method, because the dictionary starts empty and nothing else fills it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Undying
{
    public class ConsumeItemData
    {
        public string itemId;
        public int totalCount;
        public int consumeCount;
        /// <summary>
        /// Copies the three values as given; the constructor does not check the counts against each
        /// other or against zero.
        /// </summary>
        public ConsumeItemData(string id,int total,int consume)
        {
            itemId = id;
            totalCount = total;
            consumeCount = consume;
        }
    }

    [System.Serializable, CreateAssetMenu(menuName = "Data/Food")]
    public class FoodData : IGameData
    {
        public string FoodId;
        public string _name;
        [Tooltip("生命值")]
        public float HP;
        [Tooltip("健康值")]
        public float Health;
        [Tooltip("饱腹值")]
        public float Satiety;
        [Tooltip("水分值")]
        public float WaterContent;

        public float BonusHP;
        public float BonusHealth;
        public float BonusSatiety;
        public float BonusWaterContent;

        [Tooltip("体感温度值，外部环境温度")]
        public float FeelsTemperature;
        [Tooltip("感染值")]
        public float ContructVirus;
        [Tooltip("情绪值")]
        public float Emotion;
        [Tooltip("走的移动值，跑=走*1.8")]
        public float MoveSpeed;

        [Tooltip("效果Buffer")]
        public string BufferId;

        public bool HiddenFood;

        public override string GetId()
        {
            return FoodId;
        }
    }

    [CreateAssetMenu(menuName = "Undying/Database/WeaponDatabase")]
    public class WeaponDatabase : ScriptableObject
    {
        [SerializeField]
        private Weapons rawData;
        /// <summary>
        /// Rows are written by key, so a later row with a repeated WeaponId replaces an earlier
        /// one, and calling this again overwrites entries without clearing the dictionary.
        /// </summary>
        public void InitDatabase()
        {
            foreach (var d in rawData.dataArray)
            {
                WeaponDataDic[d.WeaponId] = d;
            }
        }
        public WeaponData GetWeaponData(string itemId)
        {
            // Removes every "Item_Weapon_" occurrence before the lookup, so "Item_Weapon_Axe" is
            // looked up as "Axe"; a miss returns null without logging, and a null itemId throws.
            if(WeaponDataDic.TryGetValue(itemId.Replace("Item_Weapon_",string.Empty),out var result))
            {
                return result;                 
            }
            return null;
        }
        public WeaponData GetData(string weaponId)
        {
            if (WeaponDataDic.TryGetValue(weaponId, out var result))
            {
                return result;
            }
            // Unlike GetWeaponData, a miss here logs an error before returning null.
            Debug.LogError("无法获取WeaponData,weaponId:" + weaponId);
            return null;
        }
        private readonly Dictionary<string, WeaponData> WeaponDataDic = new Dictionary<string, WeaponData>();
    }
}
