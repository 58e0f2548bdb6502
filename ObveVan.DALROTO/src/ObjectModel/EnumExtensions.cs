using System;
using System.ComponentModel;

namespace ObveVan.DALROTO.ObjectModel
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's Description attribute, or the member's name when it has none.
        /// </summary>
        public static string Description<T>(this T value)
        {
            var field = typeof(T).GetField(value.ToString());
            var attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : value.ToString();
        }
    }
}
