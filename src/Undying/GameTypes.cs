using UnityEngine;

namespace Undying
{
    // The sheet stores each of these as a number; the code names no member.
    public enum WeaponAnimaType { }
    public enum AttackType { }
    public enum AttackEffectType { }

    /// <summary>
    /// A game data asset, looked up by the key GetId gives.
    /// </summary>
    public abstract class IGameData : ScriptableObject
    {
        public abstract string GetId();
    }
}
