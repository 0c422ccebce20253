using System;

namespace Welririx.Core
{
	/// <summary>
	/// Results compare by what they say: two results are equal when they have the same severity,
	/// code and no-data-found flag ("result != Result.Success" is true for anything but a plain
	/// success). The description does not count.
	/// </summary>
	public partial class Result
	{
		public static bool operator ==(Result a, Result b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			return a.m_severity == b.m_severity && a.m_code == b.m_code && a.m_noDataFound == b.m_noDataFound;
		}

		public static bool operator !=(Result a, Result b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == (obj as Result);
		}

		public override int GetHashCode()
		{
			return ((int)m_severity * 397) ^ m_code.GetHashCode() ^ (m_noDataFound ? 1 : 0);
		}
	}
}
