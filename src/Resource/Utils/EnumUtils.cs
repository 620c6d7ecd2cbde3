using System;
using System.Collections.Generic;

namespace Resource.Utils
{
    /// <summary>
    /// Helpers for flag enums.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Each single-bit member of T that is set in aValue, lowest first (e.g. Point | Health gives
        /// Point, then Health). A value of 0 gives the enum's zero member when it has one (e.g. None).
        /// </summary>
        public static IEnumerable<T> GetIndividualFlags<T>(T aValue) where T : struct, Enum
        {
            ulong bits = unchecked((ulong)Convert.ToInt64(aValue));

            if (bits == 0)
            {
                if (Enum.IsDefined(typeof(T), aValue))
                {
                    yield return aValue;
                }

                yield break;
            }

            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                ulong flagBits = unchecked((ulong)Convert.ToInt64(flag));

                if (flagBits != 0 && (flagBits & (flagBits - 1)) == 0 && (bits & flagBits) == flagBits)
                {
                    yield return flag;
                }
            }
        }
    }
}
