/*
 * Serializable stat row for one weapon. Each lowercase field is the serialized key and is wrapped
 * by a property with no extra logic. WeaponDatabase keys these rows by WeaponId, so that value
 * must be unique across the Weapons asset.
 */
using UnityEngine;


[System.Serializable]
public class WeaponData
{    // 武器ID
     [SerializeField] private string weaponid;
    /// <summary>
    /// GetWeaponData strips "Item_Weapon_" from an item id before looking it up, so for
    /// "Item_Weapon_Axe" this value must be "Axe".
    /// </summary>
    public string WeaponId { get => weaponid; set=>weaponid=value; }

    // 类型名
     [SerializeField] private string nameid;
    public string NameId { get => nameid; set=>nameid=value; }

    // 动画类型
     [SerializeField] private Undying.WeaponAnimaType animatype;
    /// <summary>
    /// Animation, attack type and attack effect are stored as enums, so reordering those enum
    /// members changes what existing assets load.
    /// </summary>
    public Undying.WeaponAnimaType AnimaType { get => animatype; set=>animatype=value; }

    // 子弹ID
     [SerializeField] private string bulletid;
    public string BulletId { get => bulletid; set=>bulletid=value; }

    // 基础CD(ms)
     [SerializeField] private float baseinterval;
    /// <summary>
    /// Stored as a float, so the millisecond interval can include fractions.
    /// </summary>
    public float BaseInterval { get => baseinterval; set=>baseinterval=value; }

    // 基础耐久降低
     [SerializeField] private float baseendudown;
    public float BaseEnduDown { get => baseendudown; set=>baseendudown=value; }

    // 基础攻击距离(cm)
     [SerializeField] private float basedistance;
    /// <summary>
    /// Measured in centimetres, not in the engine's world units.
    /// </summary>
    public float BaseDistance { get => basedistance; set=>basedistance=value; }

    // 攻击类型
     [SerializeField] private Undying.AttackType attacktype;
    public Undying.AttackType AttackType { get => attacktype; set=>attacktype=value; }

    // 基础伤害
     [SerializeField] private float baseatk;
    public float BaseAtk { get => baseatk; set=>baseatk=value; }

    // 击退力
     [SerializeField] private float pushbackforce;
    public float PushBackForce { get => pushbackforce; set=>pushbackforce=value; }

    // 额外穿透力
     [SerializeField] private float extpower;
    public float ExtPower { get => extpower; set=>extpower=value; }

    // 暴击率
     [SerializeField] private float crit;
    public float Crit { get => crit; set=>crit=value; }

    // 爆头伤害
     [SerializeField] private bool headshot;
    public bool HeadShot { get => headshot; set=>headshot=value; }

    // 声音强度
     [SerializeField] private float soundintensity;
    public float SoundIntensity { get => soundintensity; set=>soundintensity=value; }

    // 声音作用半径
     [SerializeField] private float soundrange;
    public float SoundRange { get => soundrange; set=>soundrange=value; }

    // 攻击效果类型
     [SerializeField] private Undying.AttackEffectType attackeffecttype;
    public Undying.AttackEffectType AttackEffectType { get => attackeffecttype; set=>attackeffecttype=value; }

    // 打断敌人动作
     [SerializeField] private float pause;
    public float Pause { get => pause; set=>pause=value; }

    // 对方瞄准情况下的护甲值
     [SerializeField] private float aimingarmor;
    public float AimingArmor { get => aimingarmor; set=>aimingarmor=value; }

    // 安灵状态能否使用
     [SerializeField] private bool anlingcanuse;
    public bool AnlingCanUse { get => anlingcanuse; set=>anlingcanuse=value; }

    // 受雨奖惩
     [SerializeField] private bool affectedbyrain;
    public bool AffectedByRain { get => affectedbyrain; set=>affectedbyrain=value; }

    // 基础换弹速度
     [SerializeField] private float baseactionspeed;
    /// <summary>
    /// Like the other fields, this is read and written as stored: no setter here clamps or checks
    /// ranges.
    /// </summary>
    public float BaseActionSpeed { get => baseactionspeed; set=>baseactionspeed=value; }
}
