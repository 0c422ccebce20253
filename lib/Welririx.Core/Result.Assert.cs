using System;

namespace Welririx.Core
{
	/// <summary>
	/// The exception Assert throws for a failed result.
	/// </summary>
	[Serializable]
	public class ResultException : System.Exception
	{
		public Result Result { get; private set; }

		public ResultException(Result result) : base(result.Description, result.Exception)
		{
			Result = result;
		}
	}

	public partial class Result
	{
		/// <summary>
		/// Stops the caller when the result failed: throws a ResultException that carries it.
		/// </summary>
		public void Assert()
		{
			if (HasFailed) throw new ResultException(this);
		}
	}
}
