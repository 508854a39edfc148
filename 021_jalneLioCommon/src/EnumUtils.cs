using System;

namespace jalneLio.Common
{
    /// <summary>
    /// Helpers for enums that stand in several copies (business object and contracts).
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Converts a value to the enum of the same name in another copy; a name the target lacks throws.
        /// </summary>
        public static TTo Convert<TFrom, TTo>(TFrom value)
            where TFrom : struct
            where TTo : struct
        {
            var name = value.ToString();
            if (!Enum.IsDefined(typeof(TTo), name))
                throw new ArgumentException($"{typeof(TTo).FullName} has no value {name}", nameof(value));
            return (TTo)Enum.Parse(typeof(TTo), name);
        }
    }
}
