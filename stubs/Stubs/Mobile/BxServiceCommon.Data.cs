// Stand-in for the broker's common service data library (BxServiceCommon.Data): the start-up
// information a client reads, and user-query parameters that travel as name, type and text value.
using System;
using System.Globalization;

namespace BxServiceCommon.Data
{
    /// <summary>What a client needs at start: company, formats, digits, server version.</summary>
    public class AdminInfo
    {
        public string ApplicationName { get; set; }
        public string HostAddOnID { get; set; }
        public string DatabaseName { get; set; }
        public string ServerName { get; set; }
        public string Language { get; set; }
        public bool OnLine { get; set; }
        public string TimeSeparator { get; set; }
        public string CompanyName { get; set; }
        public string DateSeparator { get; set; }
        public bool MultipleBranches { get; set; }
        public string DateFormatString { get; set; }
        public string TimeFromatString { get; set; }
        public string DecimalSeparator { get; set; }
        public string ThousandSeparator { get; set; }
        public int ValueDigits { get; set; }
        public int PriceDigits { get; set; }
        public int RateDigits { get; set; }
        public int QuantityDigits { get; set; }
        public int PercentDigits { get; set; }
        public int MeasurementDigits { get; set; }
        public string SystemCurrency { get; set; }
        public int SystemCurrencyPosition { get; set; }
        public int ServerVersionMajor { get; set; }
        public int ServerVersionMinor { get; set; }
        public int ServerVersionBuild { get; set; }
        public int ServerVersionRevision { get; set; }
        public int KillTimeout { get; set; }
        public string Country { get; set; }
    }

    /// <summary>A user-query parameter: its name, the name of its type and its value as text.</summary>
    public class UserQueryNamedParameter
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public static class UserQueryNamedParameterUtil
    {
        /// <summary>
        /// The value turned into the named type: Int32/int, Int64/long, Decimal, Double, DateTime,
        /// Boolean/bool or String (also when no type is named), with or without "System.", read in
        /// the invariant culture. A null value stays null; an unknown type throws.
        /// </summary>
        public static object DeserializeValue(UserQueryNamedParameter parameter)
        {
            var value = parameter.Value;
            var type = (parameter.Type ?? string.Empty).Trim();
            if (type.StartsWith("System.", StringComparison.Ordinal))
                type = type.Substring("System.".Length);

            switch (type.ToLowerInvariant())
            {
                case "":
                case "string":
                    return value;
            }
            if (value == null)
                return null;

            var culture = CultureInfo.InvariantCulture;
            switch (type.ToLowerInvariant())
            {
                case "int":
                case "int32":
                    return int.Parse(value, NumberStyles.Integer, culture);
                case "long":
                case "int64":
                    return long.Parse(value, NumberStyles.Integer, culture);
                case "decimal":
                    return decimal.Parse(value, NumberStyles.Number, culture);
                case "double":
                    return double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, culture);
                case "datetime":
                    return DateTime.Parse(value, culture, DateTimeStyles.RoundtripKind);
                case "bool":
                case "boolean":
                    return bool.Parse(value);
                default:
                    throw new ArgumentException("Unknown type '" + parameter.Type + "' for user query parameter " + parameter.Name);
            }
        }
    }
}
