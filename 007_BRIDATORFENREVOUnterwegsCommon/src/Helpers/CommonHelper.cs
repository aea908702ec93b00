using System;
using System.ComponentModel;
using System.Reflection;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Small helpers used across the app.
    /// </summary>
    public static class CommonHelper
    {
        private static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The application resource (style, colour, …) under the key, or null.
        /// </summary>
        public static object GetResource(string key)
        {
            return Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// A copy of the object: a new instance with the same property values (referenced objects
        /// are shared).
        /// </summary>
        public static T CopyObject<T>(this T obj)
        {
            return obj == null ? default : (T)_memberwiseClone.Invoke(obj, null);
        }

        /// <summary>
        /// The [Description] text of an enum member, of a type, or of the object's type; null when
        /// there is none.
        /// </summary>
        public static string GetDescription(object obj)
        {
            switch (obj)
            {
                case null:
                    return null;
                case Type type:
                    return type.GetDescription();
                case Enum value:
                    return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description;
                default:
                    return obj.GetType().GetDescription();
            }
        }

        /// <summary>
        /// The [Description] text of the type; null when there is none.
        /// </summary>
        public static string GetDescription(this Type type)
        {
            return type?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        /// <summary>
        /// The absolute URI of the text; null when the text is none.
        /// </summary>
        public static Uri ConvertToUri(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri : null;
        }
    }
}
