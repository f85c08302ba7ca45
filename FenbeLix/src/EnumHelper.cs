/*
 * Maps enum members to the Name of their Display attribute and back, by reflection over the enum
 * type. GetDisplayValues lists each member's name and reads its Display name; GetValue scans all
 * values for a matching name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace FenbeLix
{
    public static class EnumHelper<T>
    {

        private static List<string> GetNames(T value)
        {
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).Select(fi => fi.Name).ToList();
        }

        public static List<string> GetDisplayValues(T value)
        {
            // value only supplies the type; members without Display give empty strings in the
            // list.
            return GetNames(value).Select(obj => GetDisplayValue(Parse(obj))).ToList();
        }

        public static T Parse(string value)
        {
            // Case-insensitive; an unknown name makes Enum.Parse throw ArgumentException.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static T GetValue(string description)
        {
            foreach (var enumValue in typeof(T).GetEnumValues())
            {
                // The first member in value order whose Display name matches wins.
                if (GetDisplayValue((T)enumValue) == description)
                {
                    return (T)enumValue;
                }
            }
            throw new ArgumentOutOfRangeException("Enumérateur introuvable.");
        }

        /// <summary>
        /// Values without a member, such as combined or out-of-range numbers, and members with no
        /// Display attribute give an empty string.
        /// </summary>
        public static string GetDisplayValue(T value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());
            if (fieldInfo == null)
                return string.Empty;
            var descriptionAttributes = fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false) as DisplayAttribute[];
            if (descriptionAttributes == null || descriptionAttributes.Length == 0) return string.Empty;
            return descriptionAttributes[0].Name;
        }

    } 
}
