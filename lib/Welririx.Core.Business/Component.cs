using System;
using System.Collections;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The base of business components: what agencies added to a component (its agency children,
	/// by class name), and what counts as an empty value.
	/// </summary>
	[Serializable]
	public abstract class Component
	{
		private readonly Hashtable m_agencyChildren = new Hashtable();

		/// <summary>
		/// The components agencies added to this one, by class name.
		/// </summary>
		public Hashtable Children { get { return m_agencyChildren; } }

		/// <summary>
		/// Forgets the components agencies added to this one.
		/// </summary>
		public Result RemoveAgencyChildren()
		{
			m_agencyChildren.Clear();
			return Result.Success;
		}

		/// <summary>
		/// True for a value that stands for "not entered": null, an empty text, zero, no date.
		/// </summary>
		public static bool IsEmptyValue(object value)
		{
			if (value == null || value is DBNull) return true;
			if (value is string) return ((string)value).Length == 0;
			if (value is DateTime) return (DateTime)value == DateTime.MinValue;
			if (value is int) return (int)value == 0;
			if (value is decimal) return (decimal)value == 0m;
			return false;
		}
	}
}
