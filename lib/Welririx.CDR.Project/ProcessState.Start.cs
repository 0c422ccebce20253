using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Whether a state is the first of its type's process.
	/// </summary>
	public partial interface IProcessState
	{
		bool IsInitialProcessState { get; }
	}

	public partial class ProcessState
	{
		/// <summary>
		/// True for the state with the lowest sequence number of its application type's process.
		/// </summary>
		[NotStored]
		public bool IsInitialProcessState
		{
			get
			{
				if (ProcessStateKey <= 1) return false;
				object first = Database.Scalar(
					"SELECT processstatekey FROM processstate WHERE applicationtypekey = (SELECT applicationtypekey FROM processstate WHERE processstatekey = @p0)" +
					" ORDER BY sequencenumber LIMIT 1", ProcessStateKey);
				return Converter.CastToInt(first) == ProcessStateKey;
			}
		}
	}
}
