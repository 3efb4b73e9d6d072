// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values
// kept XOR-ed with a per-value key in memory and in the save, and ObscuredPrefs saving strings
// through PlayerPrefs with the same kind of masking. Own small code, not the toolkit's.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class Keys
    {
        static readonly System.Random random = new System.Random();
        internal static int Next() => random.Next(1, int.MaxValue);
        internal static string Mask(string value, int key) =>
            value == null ? null : new string(value.Select((c, i) => (char)(c ^ ((key >> (i % 4 * 8)) & 0x7F))).ToArray());
    }

    /// <summary>
    /// Unlike the toolkit's type, this stub keeps no decoy copy of the value, so no cheat detector
    /// ever hears of a change in memory.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int currentCryptoKey;
        [SerializeField] int hiddenValue;
        ObscuredInt(int value) { currentCryptoKey = Keys.Next(); hiddenValue = value ^ currentCryptoKey; }
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.hiddenValue ^ value.currentCryptoKey;
        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt((int)value + 1);
        public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt((int)value - 1);
        public override string ToString() => ((int)this).ToString();
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] int currentCryptoKey;
        [SerializeField] int hiddenValue;
        ObscuredBool(bool value) { currentCryptoKey = Keys.Next(); hiddenValue = (value ? 1 : 0) ^ currentCryptoKey; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => (value.hiddenValue ^ value.currentCryptoKey) == 1;
        public override string ToString() => ((bool)this).ToString();
    }

    [Serializable]
    public sealed class ObscuredString
    {
        [SerializeField] int currentCryptoKey;
        [SerializeField] string hiddenValue;
        ObscuredString() { }
        ObscuredString(string value) { currentCryptoKey = Keys.Next(); hiddenValue = Keys.Mask(value, currentCryptoKey); }
        public static implicit operator ObscuredString(string value) => new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value == null ? null : Keys.Mask(value.hiddenValue, value.currentCryptoKey);
        public override string ToString() => this;
    }

    public static class ObscuredPrefs
    {
        const int key = 0x5A3C6E21;
        public static string GetString(string name)
        {
            string stored = PlayerPrefs.GetString(name, null);
            return stored == null ? null : Keys.Mask(Encoding.UTF8.GetString(Convert.FromBase64String(stored)), key);
        }
        public static void SetString(string name, string value) =>
            PlayerPrefs.SetString(name, Convert.ToBase64String(Encoding.UTF8.GetBytes(Keys.Mask(value, key))));
    }
}
