// Stand-in for AvoEx EncryptPrefs: values stored encrypted (XOR with a key, then Base64) in PlayerPrefs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace AvoEx
{
    public static class EncryptPrefs
    {
        static readonly byte[] key = Encoding.UTF8.GetBytes("HideAndSeekPrefs");

        static string Crypt(string s, bool encrypt)
        {
            byte[] b = encrypt ? Encoding.UTF8.GetBytes(s) : Convert.FromBase64String(s);
            for (int i = 0; i < b.Length; i++) b[i] ^= key[i % key.Length];
            return encrypt ? Convert.ToBase64String(b) : Encoding.UTF8.GetString(b);
        }

        static string Key(string k) { return Crypt("key:" + k, true); }

        public static void SetString(string k, string value) { PlayerPrefs.SetString(Key(k), Crypt(value, true)); }
        public static string GetString(string k, string defaultValue)
        {
            string v = PlayerPrefs.GetString(Key(k), null);
            return v == null ? defaultValue : Crypt(v, false);
        }
        public static void SetFloat(string k, float value) { SetString(k, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string k, float defaultValue)
        {
            string v = GetString(k, null);
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
