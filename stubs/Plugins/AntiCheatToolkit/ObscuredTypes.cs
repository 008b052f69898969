// Stand-in for Anti-Cheat Toolkit's ObscuredTypes (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt, ObscuredFloat and
// ObscuredPrefs, holding and storing values plainly (no obfuscation); ObscuredPrefs writes through UnityEngine.PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private readonly int value;

        private ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;
        public static ObscuredInt operator ++(ObscuredInt input) => new ObscuredInt(input.value + 1);
    }

    public struct ObscuredFloat
    {
        private readonly float value;

        private ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.value;
    }

    /// <summary>Prefs under the same keys as PlayerPrefs; a bool is kept as the int 1 or 0.</summary>
    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static float GetFloat(string key, float defaultValue) => PlayerPrefs.GetFloat(key, defaultValue);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
