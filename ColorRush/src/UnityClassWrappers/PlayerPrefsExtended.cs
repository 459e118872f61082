/*
 * Wraps PlayerPrefs with typed accessors: bools are kept as the ints 1 and 0, and dates as UTC
 * tick counts in a string. Unlike GameGlobals, none of the setters call PlayerPrefs.Save
 * themselves; the separate Save method does.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace UnityClassWrappers
{
    public static class PlayerPrefsExtended
    {
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key)
        {
            // Any stored int other than 1, and a missing key, both read as false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        // Stored as UTC ticks in a string.
        public static DateTime? GetDate(string key)
        {
            if (!PlayerPrefs.HasKey(key))
                return null;
            // Throws FormatException when the stored string is not an invariant-culture integer;
            // the result is always of kind Utc.
            return new DateTime(long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture), DateTimeKind.Utc);
        }

        public static void SetDate(string key, DateTime? value)
        {
            if (value == null)
                PlayerPrefs.DeleteKey(key);
            else
                PlayerPrefs.SetString(key, value.Value.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
