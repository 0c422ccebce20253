using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// Numbers the applets compare keys with: a key greater than ONE is a real record.
	/// </summary>
	public static class CDRBaseIntegerConstants
	{
		public const int ONE = 1;
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>
	/// How a status check or an item it looks at stands: a check has Passed or Failed, an item
	/// (a review, a fee...) is Successful or Failed.
	/// </summary>
	public enum ProjectStatusEnum
	{
		Passed = 1,
		Failed = 2,
		Successful = 3
	}

	/// <summary>
	/// What a status check of a milestone looks at (processstatestatuscheck.checktype).
	/// </summary>
	public enum ProjectProcessStateCheckType
	{
		OpenCase = 1,
		Condition = 2,
		IssueCondition = 3,
		Fee = 4,
		Inspection = 5,
		Review = 6,
		ProfLicense = 7,
		Formula = 8
	}

	#region Process state
	/// <summary>
	/// A milestone as the status pages see it: its code within its application type, the status an
	/// application gets when it reaches it, the comments that tell what it is about, and the status
	/// checks an application must pass to move on from it.
	/// </summary>
	public partial interface IApplicationProcessState
	{
		int ProcessStateKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		IApplicationType ApplicationType { get; set; }
		IProjectStatusCode ProjectApplicationStatus { get; }
		string Comments { get; set; }
		IProcessStateStatusCheckCollection ProcessStateStatusChecks { get; }
	}

	public partial class ProcessState
	{
		#region Properties
		/// <summary>The status an application gets when it reaches the milestone; none: it keeps its own.</summary>
		public IProjectStatusCode ProjectApplicationStatus { get { return Ref<IProjectStatusCode>(); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The checks an application must pass to move on from the milestone.</summary>
		public IProcessStateStatusCheckCollection ProcessStateStatusChecks { get { return Children<IProcessStateStatusCheckCollection>(); } }

		IApplicationType IApplicationProcessState.ApplicationType
		{
			get { return ApplicationType; }
			set { SetRef(value, "ApplicationType"); }
		}
		#endregion

		/// <summary>
		/// Loads the milestone of the code that is set; with an application type set too, the
		/// milestone of that code of that type (codes repeat from type to type).
		/// </summary>
		public override Result Load()
		{
			int typeKey = ForeignKey("ApplicationType");
			if (typeKey > 1 && Code.Trim().Length > 0)
			{
				return LoadWhere("code = @p0 AND applicationtypekey = @p1", Code.Trim(), typeKey);
			}
			return base.Load();
		}
	}

	/// <summary>
	/// A milestone with the status it gives (the process state popup lists these).
	/// </summary>
	[Table("processstate", Key = "ProcessStateKey")]
	public class ApplicationProcessState : ProcessState
	{
	}
	#endregion

	#region Status checks
	/// <summary>
	/// A check an application must pass to move on from a milestone. It looks at the items of a
	/// kind (CheckType) of the application, those of one type (ItemType) or all: reviews and
	/// inspections pass when there is one at least and all have the PassStatus; conditions when
	/// all have the approval code PassStatus (none given: all approved); fees when the payments
	/// cover them. A check counts only while it is effective (between its effective and expiry
	/// dates; no date: no limit).
	/// </summary>
	public interface IProcessStateStatusCheck : IComponent
	{
		int ProcessStateStatusCheckKey { get; set; }
		IProcessState ProcessState { get; }
		ProjectProcessStateCheckType CheckType { get; set; }
		string Description { get; set; }
		string ItemType { get; set; }
		string PassStatus { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		bool IsEffective { get; }
		Welririx.Core.IHandler CheckFormula { get; }
		IProcessStateCaseStatusCheckCollection ProcessStateCaseStatusCheck { get; }
	}

	/// <summary>The checks of a milestone (filter ProcessState: its key).</summary>
	public interface IProcessStateStatusCheckCollection : IComponentCollection
	{
		int ProcessState { get; set; }
	}

	/// <summary>
	/// A status of code enforcement cases an open-case check looks for.
	/// </summary>
	public interface IProcessStateCaseStatusCheck : IComponent
	{
		int ProcessStateCaseStatusCheckKey { get; set; }
		IProcessStateStatusCheck ProcessStateStatusCheck { get; }
		string CaseInfoStatus { get; set; }
	}

	public interface IProcessStateCaseStatusCheckCollection : IComponentCollection
	{
	}

	public class ProcessStateStatusCheck : BusinessComponent, IProcessStateStatusCheck
	{
		#region Properties
		public int ProcessStateStatusCheckKey { get { return Get<int>(); } set { Set(value); } }
		public IProcessState ProcessState { get { return Ref<IProcessState>(); } }
		public ProjectProcessStateCheckType CheckType { get { return Get<ProjectProcessStateCheckType>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The type of the items looked at (a review or inspection type, a condition type code); none: all.</summary>
		public string ItemType { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The status an item must have.</summary>
		public string PassStatus { get { return Get<string>(); } set { Set(value); } }
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>The method a formula check calls.</summary>
		public Welririx.Core.IHandler CheckFormula { get { return Ref<Welririx.Core.IHandler>(); } }
		public IProcessStateCaseStatusCheckCollection ProcessStateCaseStatusCheck { get { return Children<IProcessStateCaseStatusCheckCollection>(); } }

		/// <summary>Whether the check counts today.</summary>
		[NotStored]
		public bool IsEffective
		{
			get
			{
				DateTime today = ServerApplication.GetDateToday();
				return (EffectiveDate == DateTime.MinValue || EffectiveDate.Date <= today)
					&& (ExpireDate == DateTime.MinValue || ExpireDate.Date >= today);
			}
		}
		#endregion
	}

	public class ProcessStateStatusCheckCollection : ComponentCollection<ProcessStateStatusCheck>, IProcessStateStatusCheckCollection
	{
		public int ProcessState { get { return Filter<int>(); } set { SetFilter(value); } }
	}

	public class ProcessStateCaseStatusCheck : BusinessComponent, IProcessStateCaseStatusCheck
	{
		#region Properties
		public int ProcessStateCaseStatusCheckKey { get { return Get<int>(); } set { Set(value); } }
		public IProcessStateStatusCheck ProcessStateStatusCheck { get { return Ref<IProcessStateStatusCheck>(); } }
		public string CaseInfoStatus { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public class ProcessStateCaseStatusCheckCollection : ComponentCollection<ProcessStateCaseStatusCheck>, IProcessStateCaseStatusCheckCollection
	{
	}
	#endregion
}
