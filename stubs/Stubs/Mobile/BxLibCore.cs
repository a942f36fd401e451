// Stand-in for the broker's core library (BxLibCore): the utility members, dictionary and time
// types the mobile part uses, beside BxCoreUtility.IntToString in BrokerLibraries.cs.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BxLibCore
{
    public static partial class BxCoreUtility
    {
        /// <summary>The integer that stands for "no value".</summary>
        public const int NULL_Int = int.MinValue;

        /// <summary>The text as an integer; 0 when it is empty or not a number.</summary>
        public static int IntParse(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static bool IsEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Gives a user-table row its key: Code and Name both take the index, zero-padded to eight
        /// digits when asked so that the keys sort in index order.
        /// </summary>
        public static void SetCodeAndName(ICodeAndNameRow row, int index, bool padWithZeros)
        {
            var code = index.ToString(padWithZeros ? "D8" : "D", CultureInfo.InvariantCulture);
            row.Code = code;
            row.Name = code;
        }
    }

    /// <summary>A row of a user table, keyed by Code and Name.</summary>
    public interface ICodeAndNameRow
    {
        string Code { get; set; }
        string Name { get; set; }
    }

    public class BxDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }

    /// <summary>A time of day as the database's time columns keep it.</summary>
    public class BxTime
    {
        public BxTime(DateTime time)
        {
            TimeOfDay = time.TimeOfDay;
        }

        public TimeSpan TimeOfDay { get; }
    }
}
