/*
 * Holds the static item table and the per-instance item state. Item is an asset with an array of
 * ItemData rows, and ItemData wraps each serialized column in a property. ItemDataExtension adds
 * null-tolerant checks and floored counts on top of those rows. ItemInfo is the value carried for
 * one item instance: its id, count, endurance, guid and a lazily created list of typed mutable
 * properties. CoalescedValueType overlays every primitive type on one 8-byte slot, DropItemConfig
 * pairs an item description with a weight, and ItemList exposes a copied list of strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Serialization;
namespace Undying.Item
{
    [Serializable]
    public class Item : ScriptableObject
    {
        public ItemData[] dataArray;

        /// <summary>
        /// Swaps a null array for an empty one, so code that reads dataArray can iterate it without
        /// a null check.
        /// </summary>
        private void OnEnable()
        {
            if (dataArray == null)
            {
                dataArray = new ItemData[0];
            }
        }
        [HideInInspector]
        [SerializeField]
        public string SheetName = "";
        [HideInInspector]
        [SerializeField]
        public string WorksheetName = "";
    }





    /// <summary>
    /// Every field sits at offset 0, so all of them share the same 8 bytes: writing one field and
    /// reading another reinterprets those bytes instead of converting the value.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [Serializable]
    internal struct CoalescedValueType : IEquatable<CoalescedValueType>, IEqualityComparer<CoalescedValueType>, IComparable<CoalescedValueType>
    {
        /// <summary>
        /// longValue is the only serialized field, so it carries all 8 bytes whichever typed field
        /// was written; the other fields are NonSerialized views of the same memory.
        /// </summary>
        [FieldOffset(0)]
        [SerializeField]
        public long longValue;

        [NonSerialized]
        [FieldOffset(0)]
        public ulong ulongValue;
        [NonSerialized]
        [FieldOffset(0)]
        public byte byteValue;
        [NonSerialized]
        [FieldOffset(0)]
        public sbyte sbyteValue;
        [NonSerialized]
        [FieldOffset(0)]
        public short shortValue;
        [NonSerialized]
        [FieldOffset(0)]
        public ushort ushortValue;
        [NonSerialized]
        [FieldOffset(0)]
        public int intValue;
        [NonSerialized]
        [FieldOffset(0)]
        public uint uintValue;
        [NonSerialized]
        [FieldOffset(0)]
        public float floatValue;
        [NonSerialized]
        [FieldOffset(0)]
        public double doubleValue;
        [NonSerialized]
        [FieldOffset(0)]
        public bool boolValue;
        [NonSerialized]
        [FieldOffset(0)]
        public char charValue;
        /// <summary>
        /// Each conversion into this type starts from a zeroed struct and sets one field, so the
        /// bytes not covered stay zero; for example (byte)5 gives longValue 5, and 1.0f gives
        /// longValue 1065353216, which is its bit pattern.
        /// </summary>
        public static implicit operator long(CoalescedValueType value) { return value.longValue; }
        public static implicit operator CoalescedValueType(long value) { return new CoalescedValueType { longValue = value }; }
        public static implicit operator ulong(CoalescedValueType value) { return value.ulongValue; }
        public static implicit operator CoalescedValueType(ulong value) { return new CoalescedValueType { ulongValue = value }; }
        public static implicit operator byte(CoalescedValueType value) { return value.byteValue; }
        public static implicit operator CoalescedValueType(byte value) { return new CoalescedValueType { byteValue = value }; }
        public static implicit operator sbyte(CoalescedValueType value) { return value.sbyteValue; }
        public static implicit operator CoalescedValueType(sbyte value) { return new CoalescedValueType { sbyteValue = value }; }
        public static implicit operator short(CoalescedValueType value) { return value.shortValue; }
        public static implicit operator CoalescedValueType(short value) { return new CoalescedValueType { shortValue = value }; }
        public static implicit operator ushort(CoalescedValueType value) { return value.ushortValue; }
        public static implicit operator CoalescedValueType(ushort value) { return new CoalescedValueType { ushortValue = value }; }
        public static implicit operator int(CoalescedValueType value) { return value.intValue; }
        public static implicit operator CoalescedValueType(int value) { return new CoalescedValueType { intValue = value }; }
        public static implicit operator uint(CoalescedValueType value) { return value.uintValue; }
        public static implicit operator CoalescedValueType(uint value) { return new CoalescedValueType { uintValue = value }; }
        public static implicit operator float(CoalescedValueType value) { return value.floatValue; }
        public static implicit operator CoalescedValueType(float value) { return new CoalescedValueType { floatValue = value }; }
        public static implicit operator double(CoalescedValueType value) { return value.doubleValue; }
        public static implicit operator CoalescedValueType(double value) { return new CoalescedValueType { doubleValue = value }; }
        public static implicit operator bool(CoalescedValueType value) { return value.boolValue; }
        public static implicit operator CoalescedValueType(bool value) { return new CoalescedValueType { boolValue = value }; }
        public static implicit operator char(CoalescedValueType value) { return value.charValue; }
        public static implicit operator CoalescedValueType(char value) { return new CoalescedValueType { charValue = value }; }

        /// <summary>
        /// Equality, hashing and ordering all use the full longValue, so two values are equal only
        /// when all 8 bytes match.
        /// </summary>
        public bool Equals(CoalescedValueType other)
        {
            return longValue.Equals(other.longValue);
        }

        /// <summary>
        /// The IEqualityComparer members let any instance act as a comparer, and they apply the
        /// same longValue rule as the instance Equals.
        /// </summary>
        public bool Equals(CoalescedValueType x, CoalescedValueType y)
        {
            return x.longValue.Equals(y.longValue);
        }

        public override int GetHashCode()
        {
            return longValue.GetHashCode();
        }

        public int GetHashCode(CoalescedValueType obj)
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Ordering follows the raw longValue; for example, an int -1 written through the int
        /// conversion sets only the low 4 bytes, so its longValue is 4294967295 and it sorts above
        /// int 1.
        /// </summary>
        public int CompareTo(CoalescedValueType other)
        {
            return longValue.CompareTo(other.longValue);
        }
    }
    /// <summary>
    /// Serializable item table row. Each private field is serialized under its own name, and a
    /// matching property exposes it without changing the value, except for _Itemvalue.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        /// <summary>
        /// The lowercase field names are the serialized keys, so renaming a field stops existing
        /// assets from loading their value into it.
        /// </summary>
        [SerializeField] private string comment;

        //物品id
        [SerializeField] private string _itemid;

        //物品损坏后的Item
        [SerializeField] private string _itemBrokenId;

        //物品名称
        [SerializeField] private string _name;

        //图片地址
        [SerializeField] private string imgpath;


        //物品描述
        [SerializeField] private string _describe;

        //叠加数量
        [SerializeField] private int _stackable;


        //物品价值
        [SerializeField] private int _itemvalue;
        [SerializeField] private BaseType basetype;


        //本性类型
        [SerializeField] private string[] _naturetype = new string[0];

        //默认掉落
        [SerializeField] private int _defaultloot;

        //稀有度0-1
        [SerializeField] private int _lootrarity;

        //是否有耐久
        [SerializeField] private bool _enduraceflag;

        //默认耐久值eg:(100)
        [SerializeField] private int _endurance;

        //模型Id
        [SerializeField] private string _modelid;

        //模型体积
        [SerializeField]private float _modelscale;

        //扩展类型
        [SerializeField] private string exttype;

        //武器Id
        [SerializeField] private string _weaponid;

        //子弹id
        [SerializeField] private string _missileid;


        //食物
        [SerializeField] private string _foodid;

        //陷阱
        [SerializeField] private string _trapid;

        //材料
        [SerializeField] private string _materialid;

        //道具处理
        [SerializeField] private int _pickupmask;

        //耐久减少率
        [SerializeField] private int _endurance_reduce_rate;

        [SerializeField] private string _next_item;

        //游戏卡片类型
        [SerializeField] private string _gamecardid;

        //递归次数限制
        [SerializeField] private int _slot_limit;

        //动作
        [SerializeField] private string _animation;

        //图片Id
        [SerializeField] private string iconid;

        //来源关键词(价格关键词 收钱系统)
        [SerializeField] private string sourcekey;

        [SerializeField] private string booktag;

        [SerializeField] private float tradevalue;

        /// <summary>
        /// 武器的额外功能
        /// </summary>
        public ExtType[] ExtTypes;
        /// <summary>
        /// storageType is kept as a plain int here rather than as an enum.
        /// </summary>
        [SerializeField] private int storageType;

        [SerializeField]float gamblevalue;

        [SerializeField] private bool mendFlag;


        /// <summary>
        /// 拆解的标识
        /// </summary>
        [SerializeField] private bool disassembleFlag;

        [SerializeField] private bool enhancedFlag;

        public string Comment { get => comment; set => comment = value; }
        public string _Itemid
        {
            get => _itemid;
            set
            {
                _itemid = value;
            }
        }

        public string _ItemBrokenId { get => _itemBrokenId; set => _itemBrokenId = value; }
        public string _Name { get => _name; set => _name = value; }
        public string Imgpath { get => imgpath; set => imgpath = value; }
        public string _Describe { get => _describe; set => _describe = value; }
        /// <summary>
        /// Returns the stored value as is, even 0 or a negative number; GetStackCount is the
        /// variant with a floor of 1.
        /// </summary>
        public int _Stackable {
            get => _stackable; 
            set => _stackable = value; 
        }
        /// <summary>
        /// The getter floors the value at 1: a stored 0 or -5 reads as 1 and a stored 30 reads as
        /// 30. The setter stores the raw value, so the field itself can still hold 0 or less.
        /// </summary>
        public int _Itemvalue {
            get
            {
                if(_itemvalue <= 0)
                {
                    return 1;
                }
                else
                {
                    return _itemvalue;
                }
            }
            set => _itemvalue = value; 
        }
        public BaseType BASETYPE { get => basetype; set => basetype = value; }
        public string[] _Naturetype { get => _naturetype; set => _naturetype = value; }
        public int _Defaultloot { get => _defaultloot; set => _defaultloot = value; }
        public int _Lootrarity { get => _lootrarity; set => _lootrarity = value; }
        public bool _Enduraceflag { get => _enduraceflag; set => _enduraceflag = value; }
        public int _Endurance { get => _endurance; set => _endurance = value; }
        public string _Modelid { get => _modelid; set => _modelid = value; }
        public float _Modelscale { get => _modelscale; set => _modelscale = value; }
        public string Exttype { get => exttype; set => exttype = value; }
        public string _Weaponid { get => _weaponid; set => _weaponid = value; }
        public string _Missileid { get => _missileid; set => _missileid = value; }
        public string _Foodid { get => _foodid; set => _foodid = value; }
        public string _Trapid { get => _trapid; set => _trapid = value; }
        public string _Materialid { get => _materialid; set => _materialid = value; }
        public int _Pickupmask { get => _pickupmask; set => _pickupmask = value; }
        public int _Endurance_Reduce_Rate { get => _endurance_reduce_rate; set => _endurance_reduce_rate = value; }
        public string _Next_Item { get => _next_item; set => _next_item = value; }
        public string _Gamecardid { get => _gamecardid; set => _gamecardid = value; }
        public int _Slot_Limit { get => _slot_limit; set => _slot_limit = value; }
        public string _Animation { get => _animation; set => _animation = value; }
        public string Iconid { get => iconid; set => iconid = value; }
        public string Sourcekey { get => sourcekey; set => sourcekey = value; }
        public string Booktag { get => booktag; set => booktag = value; }
        public float Tradevalue { get => tradevalue; set => tradevalue = value; }
        public int StorageType { get => storageType; set => storageType = value; }
        public float Gamblevalue { get => gamblevalue; set => gamblevalue = value; }
        public bool MendFlag { get => mendFlag; set => mendFlag = value; }
        public bool DisassembleFlag { get => disassembleFlag; set => disassembleFlag = value; }
        public bool EnhancedFlag { get => enhancedFlag; set => enhancedFlag = value; }
    }

    /// <summary>
    /// Extension helpers over ItemData. CheckExtType accepts a null receiver, while the other
    /// methods dereference self directly.
    /// </summary>
    public static class ItemDataExtension
    {
        /// <summary>
        /// 判断道具是否有指定的拓展功能
        /// </summary>
        public static bool CheckExtType(this ItemData self, ExtType type)
        {
            if(self == null)
            {
                return false;
            }
            if (self.ExtTypes == null)
            {
                return false;
            }
            foreach (var etp in self.ExtTypes)
            {
                if (etp == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any value below 1 becomes 1, so 0 and -2 both give a stack size of 1, while 20 gives 20.
        /// </summary>
        public static int GetStackCount(this ItemData self)
        {
            if (self._Stackable >= 1)
            {
                return self._Stackable;
            }
            return 1;
        }
        /// <summary>
        /// Reads the raw endurance flag, so it throws on a null item, unlike CheckExtType.
        /// </summary>
        public static bool CheckWithEndurance(this ItemData self)
        {
            return self._Enduraceflag;
        }
        public static string GetItemId(this ItemData self)
        {
            return self._Itemid;
        }
    }
    /// <summary>
    /// Pairs an ItemDescription with a float weight.
    /// </summary>
    [System.Serializable]
    public class DropItemConfig
    {
        public ItemDescription item;
        public float weight;
    }
    /// <summary>
    /// Per-instance item state. FormerlySerializedAs lets data saved under the capitalized names
    /// load into the renamed lowercase fields. The static Null entry has an empty itemId and count
    /// 0, so CheckAvailable returns false for it.
    /// </summary>
    [Serializable]
    public struct ItemInfo : IEquatable<ItemInfo>
    {
        [FormerlySerializedAs("ItemId")]
        public string itemId;
        [FormerlySerializedAs("Count")]
        public int count;
        [FormerlySerializedAs("Endurance")]
        public float endurance;
        [FormerlySerializedAs("TimeStamp")]
        public uint timeStamp;
        public SerializableGuid serializableGuid;
        [HideInInspector]
        public QualityType qualityType;

        public List<PropertyData> mutableProperties;

        /// <summary>
        /// Converted from serializableGuid on every access, so RefreshGuid changes what it returns.
        /// </summary>
        public Guid Guid => serializableGuid;

        /// <summary>
        /// Null,在NonCountable的背包中使用
        /// </summary>
        public static ItemInfo Null = new ItemInfo
        {
            itemId = String.Empty,
        };

        /// <summary>
        /// Any two infos with count 0 are equal whatever their other fields, which makes the Null
        /// entry equal to every empty slot. Otherwise guid, count, itemId, endurance and timeStamp
        /// must all match; qualityType and mutableProperties are not compared.
        /// </summary>
        public bool Equals(ItemInfo other)
        {
            if (count == 0 && other.count == 0)
                return true;
            else
                return serializableGuid == other.serializableGuid && count == other.count && itemId == other.itemId &&
                       endurance == other.endurance && timeStamp == other.timeStamp;
        }

        /// <summary>
        /// Clamps negative values to 0 (for example -3 becomes 0) and leaves the top end unbounded.
        /// </summary>
        public void SetEndurance(float newValue)
        {
            endurance = newValue < 0? 0: newValue;
        }
        /// <summary>
        /// An info is usable only when it has a non-empty itemId and a nonzero count; a negative
        /// count still passes.
        /// </summary>
        public bool CheckAvailable()
        {
            if (string.IsNullOrEmpty(itemId))
            {
                return false;
            }
            else if (count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only key returns false with a default Property. The first
        /// entry with a matching key wins. Because ItemInfo is a struct, the list created for a
        /// null mutableProperties is stored only in the copy this method runs on.
        /// </summary>
        public bool TryGetMutablePropertyValue(string propertyKey, out Property propertyValue)
        {
            propertyValue = default(Property);
            if (string.IsNullOrWhiteSpace(propertyKey))
            {
                return false;
            }
            if (mutableProperties == null)
            {
                mutableProperties = new List<PropertyData>();
            }

            foreach (var property in mutableProperties)
            {
                if (property.key == propertyKey)
                {
                    propertyValue = property.value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Throws for a null or empty key, but a whitespace key is searched like any other. When no
        /// entry matches, it returns the Property converted from a null string instead of throwing.
        /// </summary>
        public Property GetMutablePropertyValue(string propertyKey)
        {
            if (string.IsNullOrEmpty(propertyKey))
            {
                throw new ArgumentNullException(nameof(propertyKey));
            }
            if (mutableProperties == null)
            {
                mutableProperties = new List<PropertyData>();
            }

            foreach (var property in mutableProperties)
            {
                if (property.key == propertyKey)
                {
                    return property.value;
                }
            }
            return (string)null;
        }

        /// <summary>
        /// Updates the first entry with a matching key in place, or appends a new entry when none
        /// exists. A null or empty key throws, and so does changing an existing entry's type.
        /// </summary>
        public void SetMutablePropertyValue(string propertyKey, Property value)
        {
            if (string.IsNullOrEmpty(propertyKey))
            {
                throw new ArgumentNullException(nameof(propertyKey));
            }
            if (mutableProperties == null)
            {
                mutableProperties = new List<PropertyData>();
            }
            for (int i = 0; i < mutableProperties.Count; i++)
            {
                var item = mutableProperties[i];
                if (item.key == propertyKey)
                {
                    // An existing key keeps its type: assigning a value of a different Property
                    // type throws instead of replacing it.
                    if(item.value.type != value.type)
                    {
                        throw new Exception($"属性 {propertyKey},存在的类型为{item.value.type},要赋值的类型为{value.type}");
                    }
                    item.value = value;
                    // item is read out of the list, so it must be written back at index i; if
                    // PropertyData is a value type, the change would otherwise be lost.
                    mutableProperties[i] = item;
                    return;
                }
            }
            // Adding a key that was not there before only logs a warning, so misspelled keys
            // create new entries silently.
            Debug.LogWarning($"自动添加Property:{propertyKey},value:{value}");
            mutableProperties.Add(new PropertyData { key = propertyKey, value = value });
        }

        public void RefreshGuid()
        {
            // Stores a fresh Guid through its string form; it keeps no earlier identity, so
            // anything that matched the old guid will no longer be Equal.
            serializableGuid = Guid.NewGuid().ToString();
        }

        public override string ToString()
        {
            // Only the id, count and endurance are printed; the guid, timestamp, quality and
            // properties are left out.
            return "ItemId:" + itemId + ",Count:" + count + ",Endurance:" + endurance;
        }
    }

    [CreateAssetMenu(menuName = "Undying/Configs/ItemList")]
    public class ItemList : ScriptableObject
    {
        [SerializeField] private string[] list = Array.Empty<string>();
        /// <summary>
        /// ToArray returns a new array on each read, so callers cannot alter the serialized list
        /// through it.
        /// </summary>
        public string[] List => list.ToArray();

     
        /// <summary>
        /// Enum.GetNames builds a fresh array of the ItemIds enum member names on every access.
        /// </summary>
        private string[] ItemIds => Enum.GetNames(typeof(ItemIds));

    }
}
