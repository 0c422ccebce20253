/*
 * Turns loosely typed values, such as control values or database cells, into strings, ints,
 * decimals, dates and bools without throwing on bad input, and ChangeType picks one of these by
 * the target type. Each Cast method returns a value already of the wanted type as it is; otherwise
 * it goes through CastToString and parses the trimmed text in the invariant culture, falling back
 * to 0, 0m, DateTime.MinValue or false when parsing fails.
 */
using System;
using System.Globalization;

namespace Welririx.Core
{
	/// <summary>
	/// Null-safe conversions between control values and component values.
	/// </summary>
	public static class Converter
	{
		public static string CastToString(object value)
		{
			if (value == null || value is DBNull) return "";
			// Dates become MM/dd/yyyy text, so the time of day is dropped; CastToDateTime reads
			// that text back as midnight of the same day.
			if (value is DateTime) return ((DateTime)value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		public static int CastToInt(object value)
		{
			int i;
			if (value is int) return (int)value;
			// NumberStyles.Any takes thousands separators, so "1,234" gives 1234; text that does
			// not parse, such as "abc", gives 0.
			return int.TryParse(CastToString(value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out i) ? i : 0;
		}
		public static decimal CastToDecimal(object value)
		{
			decimal d;
			if (value is decimal) return (decimal)value;
			return decimal.TryParse(CastToString(value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
		}
		public static DateTime CastToDateTime(object value)
		{
			DateTime d;
			if (value is DateTime) return (DateTime)value;
			return DateTime.TryParse(CastToString(value).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
		}
		public static bool CastToBool(object value)
		{
			if (value is bool) return (bool)value;
			string s = CastToString(value).Trim().ToUpperInvariant();
			// Any other text, the empty text of null included, is false; " yes" becomes YES and is
			// true.
			return s == "TRUE" || s == "Y" || s == "YES" || s == "1" || s == "ON";
		}

		/// <summary>
		/// Converts a value to the given type, as a component property takes it.
		/// </summary>
		public static object ChangeType(object value, Type type)
		{
			if (value is DBNull) value = null;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			// A null for a plain value type gives that type's default (0 for int); for a Nullable
			// or reference type it stays null.
			if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			if (t.IsInstanceOfType(value)) return value;
			if (t == typeof(string)) return CastToString(value);
			if (t == typeof(int)) return CastToInt(value);
			if (t == typeof(decimal)) return CastToDecimal(value);
			// A double is parsed as a decimal first, so it keeps the decimal range and rounding.
			if (t == typeof(double)) return (double)CastToDecimal(value);
			if (t == typeof(DateTime)) return CastToDateTime(value);
			if (t == typeof(bool)) return CastToBool(value);
			// A string must be the name of a member of the enum, or Enum.Parse throws; other
			// values go by their number.
			if (t.IsEnum) return value is string ? Enum.Parse(t, (string)value) : Enum.ToObject(t, CastToInt(value));
			return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}
	}
}
