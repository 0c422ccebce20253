using System;

namespace Welririx.Core
{
	/// <summary>
	/// How bad a Result is. Success and Info do not fail a call; the rest do.
	/// </summary>
	public enum ResultSeverity
	{
		Success = 0,
		Info,
		Warning,
		Alert,
		Retry,
		Invariant,
		Error,
		ERROR = Error,
		Exception,
		Severe,
		Critical,
		SeverityCritical = Critical,
		Fatal
	}

	/// <summary>
	/// The outcome of a framework or business call. Results are combined with +, the worse
	/// severity winning; "no data found" is a successful result that carries a flag.
	/// </summary>
	[Serializable]
	public partial class Result
	{
		#region Members
		private long m_code;
		private ResultSeverity m_severity;
		private string m_description;
		private bool m_noDataFound;
		private System.Exception m_exception;
		#endregion

		#region Constructors
		public Result(long code, ResultSeverity severity, string description)
		{
			m_code = code;
			m_severity = severity;
			m_description = description;
		}
		public Result(long code, ResultSeverity severity, string description, System.Exception ex) : this(code, severity, description)
		{
			m_exception = ex;
		}
		public Result(long code, ResultSeverity severity, System.Exception ex) : this(code, severity, ex == null ? null : ex.Message, ex)
		{
		}
		public Result(object source, long code, ResultSeverity severity, string description) : this(code, severity, description)
		{
		}
		public Result(object source, long code, ResultSeverity severity, string description, System.Exception ex) : this(code, severity, description, ex)
		{
		}
		#endregion

		#region Well-known results
		public static Result Success
		{
			get { return new Result(0, ResultSeverity.Success, (string)null); }
		}
		/// <summary>
		/// A success that found nothing: code 100 (the code of "no data" of SQL), so that callers
		/// tell it from a plain success by its code too.
		/// </summary>
		public static Result NoDataFound
		{
			get { Result r = new Result(100, ResultSeverity.Success, "No data found."); r.m_noDataFound = true; return r; }
		}
		public static Result FromException(System.Exception ex)
		{
			return new Result(1004, ResultSeverity.Exception, ex.Message, ex);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The result's code. A code set with its high bit on (a negative number) marks the result
		/// failed.
		/// </summary>
		public long Code
		{
			get { return m_code; }
			set
			{
				m_code = value;
				if (value < 0 && m_severity < ResultSeverity.Error) m_severity = ResultSeverity.Error;
			}
		}
		public ResultSeverity Severity { get { return m_severity; } }
		public string Description { get { return m_description; } set { m_description = value; } }
		public System.Exception Exception { get { return m_exception; } }
		public bool IsSuccess { get { return m_severity <= ResultSeverity.Info; } }
		public bool HasFailed { get { return !IsSuccess; } }
		public bool IsNoDataFound { get { return m_noDataFound; } }
		#endregion

		/// <summary>
		/// Combines two results: the worse one is kept; a failure beats no-data-found.
		/// </summary>
		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b;
			if (b == null) return a;
			if (b.m_severity > a.m_severity) return b;
			if (a.m_severity > b.m_severity) return a;
			return b.m_noDataFound ? b : a;
		}

		public override string ToString()
		{
			return m_severity + " " + m_code + ": " + m_description;
		}
	}
}
