// Stands in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): values kept obscured in UnityEngine.PlayerPrefs
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string CryptoKey = "e806f6";

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void SetString(string key, string value)
        {
            // Unlike the toolkit, which also encrypts key names and marks each value's type, this
            // stub uses the plain key, so GetInt also parses numbers saved by SetString.
            PlayerPrefs.SetString(key, Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value ?? ""))));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(PlayerPrefs.GetString(key))));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        private static byte[] Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= (byte)CryptoKey[i % CryptoKey.Length];
            }
            return bytes;
        }
    }
}
