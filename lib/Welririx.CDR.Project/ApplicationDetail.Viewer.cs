using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The right a detail type is guarded by: its path ends in the action (View); the same path
	/// ending in Delete is the right to delete such details.
	/// </summary>
	public partial interface IApplicationDetailType
	{
		IAccessItem AccessItem { get; }
	}

	/// <summary>
	/// A detail added to an application in its viewer.
	/// </summary>
	public partial interface IApplicationDetail
	{
		Result AddApplicationDetail();
	}

	public partial class ApplicationDetailType
	{
		/// <summary>The right that guards the details of the type.</summary>
		public IAccessItem AccessItem { get { return Ref<IAccessItem>(); } }
	}

	public partial class ApplicationDetail
	{
		/// <summary>
		/// Saves the detail as a new row; it needs its application and its type, which it then
		/// shows (a type given by its key alone is loaded).
		/// </summary>
		public Result AddApplicationDetail()
		{
			if (ForeignKey("ProjectApplication") <= 1 || ForeignKey("ApplicationDetailType") <= 1)
				return new Result(this, 2018, ResultSeverity.Error, "The detail has no application or no type.");
			Result result = Add();
			if (result.IsSuccess && !ApplicationDetailType.IsLoaded) result += ApplicationDetailType.LoadByKey();
			return result;
		}
	}
}
