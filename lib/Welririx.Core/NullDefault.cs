using System;

namespace Welririx.Core
{
	/// <summary>
	/// The values that stand for "not entered" in components and controls: an empty number, text
	/// or date.
	/// </summary>
	public static class NullDefault
	{
		public const int IntDefault = 0;
		public const string StringDefault = "";
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}
}
