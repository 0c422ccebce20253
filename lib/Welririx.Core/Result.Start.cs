using System;

namespace Welririx.Core
{
	public partial class Result
	{
		/// <summary>
		/// A result stands for true when it succeeded (see IsSuccess).
		/// </summary>
		public static implicit operator bool(Result result)
		{
			return result != null && result.IsSuccess;
		}
	}
}
