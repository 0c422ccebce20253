using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Security.Authentication;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A kind of condition an application can be given: the conditions of an application type,
	/// from when to when they can be given, and whether a supervisor must approve them.
	/// </summary>
	public partial interface IConditionType : IComponent
	{
		int ConditionTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		IApplicationType ApplicationType { get; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		bool IsSupervisorApprovalRequired { get; set; }
	}

	/// <summary>
	/// The condition types of an application type: set ApplicationType (its key), then Load.
	/// </summary>
	public partial interface IConditionTypeCollection : IComponentCollection
	{
		int ApplicationType { get; set; }
	}

	/// <summary>
	/// The approval a condition has reached (the status of a condition), known by its code.
	/// </summary>
	public partial interface IApprovalCode : IComponent
	{
		int ApprovalCodeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// A condition on a project application: its type, who applied and approved it and when,
	/// whether it is approved and with which approval code, whom it is assigned to, and whether
	/// a supervisor must approve it. Its type and approval code are given by their codes, its
	/// employees by their employee IDs; a save stores the rows they name.
	/// </summary>
	public partial interface ICondition : IComponent
	{
		int ConditionKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IConditionType ConditionType { get; set; }
		IApprovalCode ApprovalCode { get; set; }
		bool IsApproved { get; set; }
		DateTime AppliedDateTime { get; set; }
		IEmployee AppliedBy { get; set; }
		DateTime ApprovedDateTime { get; set; }
		IEmployee ApprovedBy { get; set; }
		IEmployee AssignedTo { get; set; }
		bool IsSupervisorRequired { get; set; }
		string Comments { get; set; }
		Result AddCondition();
		Result UpdateCondition();
		Result DeleteCondition();
		Result Update();
	}

	/// <summary>
	/// The conditions of a project application, or conditions gathered to be changed together
	/// in one transaction (BeginTransaction, each condition's Update, CommitTransaction).
	/// </summary>
	public partial interface IConditionCollection : IComponentCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	public partial class ConditionType : BusinessComponent, IConditionType
	{
		#region Members
		// The key the type was last loaded by: a key set since (a type picked in a popup) is
		// loaded before its rules are read.
		private int m_loadedKey;
		#endregion

		#region Properties
		public int ConditionTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The description of the type typed or picked last (see IsSupervisorApprovalRequired).</summary>
		public string Description { get { LoadCurrent(); return Get<string>(); } set { Set(value); } }
		/// <summary>The application type whose applications the condition type is for.</summary>
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } }
		/// <summary>The first day the type can be given (no date: it cannot).</summary>
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>The day from which the type can no longer be given (no date: it cannot).</summary>
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>
		/// Whether approving a condition of the type takes a supervisor's approval. Read from the
		/// row of the type's code where a code was typed since it loaded, else of the type's key.
		/// </summary>
		public bool IsSupervisorApprovalRequired
		{
			get
			{
				LoadCurrent();
				return Get<bool>();
			}
			set { Set(value); }
		}
		#endregion

		/// <summary>Loads the row of a code typed since the type loaded, else of a key set since.</summary>
		private void LoadCurrent()
		{
			if (IsLoaded && Changed("Code")) LoadByID();
			else if (ConditionTypeKey > 1 && (!IsLoaded || m_loadedKey != ConditionTypeKey)) LoadByKey();
		}

		public override Result LoadByKey()
		{
			Result result = base.LoadByKey();
			m_loadedKey = IsLoaded ? ConditionTypeKey : 0;
			return result;
		}
	}

	public partial class ConditionTypeCollection : ComponentCollection<ConditionType>, IConditionTypeCollection
	{
		#region Filters
		/// <summary>The key of the application type whose condition types are loaded.</summary>
		public int ApplicationType { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}

	public partial class ApprovalCode : BusinessComponent, IApprovalCode
	{
		#region Properties
		public int ApprovalCodeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	/// <summary>
	/// Kept in the table projectcondition.
	/// </summary>
	[Table("projectcondition")]
	public partial class Condition : BusinessComponent, ICondition
	{
		#region Properties
		public int ConditionKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public IConditionType ConditionType { get { return Ref<IConditionType>(); } set { SetRef(value); } }
		public IApprovalCode ApprovalCode { get { return Ref<IApprovalCode>(); } set { SetRef(value); } }
		/// <summary>Whether the condition has been approved (by ApprovedBy, at ApprovedDateTime).</summary>
		public bool IsApproved { get { return Get<bool>(); } set { Set(value); } }
		public DateTime AppliedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public IEmployee AppliedBy { get { return Ref<IEmployee>(); } set { SetRef(value); } }
		public DateTime ApprovedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public IEmployee ApprovedBy { get { return Ref<IEmployee>(); } set { SetRef(value); } }
		public IEmployee AssignedTo { get { return Ref<IEmployee>(); } set { SetRef(value); } }
		public bool IsSupervisorRequired { get { return Get<bool>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Adds the condition to its application. It is applied now, by the user's employee,
		/// unless it says when and by whom.
		/// </summary>
		public Result AddCondition()
		{
			if (ForeignKey("ProjectApplication") <= 1) return new Result(this, 2017, ResultSeverity.Error, "The condition has no application.");
			if (AppliedDateTime == DateTime.MinValue) AppliedDateTime = DateTime.Now;
			if (AppliedBy.EmployeeID.Trim().Length == 0 && CurrentUser is User) AppliedBy = ((User)CurrentUser).Employee;
			// A flag not given is false.
			IsApproved = IsApproved;
			IsSupervisorRequired = IsSupervisorRequired;
			Result result = ResolveReferences();
			if (result.HasFailed) return result;
			return Add();
		}

		public Result UpdateCondition()
		{
			Result result = ResolveReferences();
			if (result.HasFailed) return result;
			return base.Update();
		}

		/// <summary>Saves the changes of the condition (as UpdateCondition).</summary>
		public new Result Update()
		{
			return UpdateCondition();
		}

		public Result DeleteCondition()
		{
			return Delete();
		}

		/// <summary>
		/// Finds the rows the condition's type, approval code and employees name by their codes
		/// and employee IDs (a blank one names none); a code or ID no row has fails. An approved
		/// condition with no approval date is approved now.
		/// </summary>
		private Result ResolveReferences()
		{
			Result result = Result.Success;
			IConditionType type = ConditionType;
			string code = type.Code.Trim();
			if (code.Length > 0)
			{
				type = (IConditionType)ServerApplication.NewComponent(typeof(IConditionType), CurrentUser);
				type.Code = code;
				result = type.LoadByID();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) return new Result(this, 2018, ResultSeverity.Error, "There is no condition type " + code + ".");
			}
			code = ApprovalCode.Code.Trim();
			IApprovalCode approval = (IApprovalCode)ServerApplication.NewComponent(typeof(IApprovalCode), CurrentUser);
			if (code.Length > 0)
			{
				approval.Code = code;
				result = approval.LoadByID();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) return new Result(this, 2019, ResultSeverity.Error, "There is no approval code " + code + ".");
			}
			// The condition takes the rows found only when every one is found.
			IEmployee applied, approved, assigned;
			result = FindEmployee(AppliedBy, out applied);
			if (result.HasFailed) return result;
			result = FindEmployee(ApprovedBy, out approved);
			if (result.HasFailed) return result;
			result = FindEmployee(AssignedTo, out assigned);
			if (result.HasFailed) return result;
			ConditionType = type;
			ApprovalCode = approval;
			AppliedBy = applied;
			ApprovedBy = approved;
			AssignedTo = assigned;
			if (IsApproved && ApprovedDateTime == DateTime.MinValue) ApprovedDateTime = DateTime.Now;
			return Result.Success;
		}

		/// <summary>
		/// The employee of the given one's employee ID: an empty one for a blank ID, a failure for
		/// an ID no employee has.
		/// </summary>
		private Result FindEmployee(IEmployee given, out IEmployee found)
		{
			found = (IEmployee)ServerApplication.NewComponent(typeof(IEmployee), CurrentUser);
			string id = given == null ? "" : given.EmployeeID.Trim();
			if (id.Length == 0) return Result.Success;
			found.EmployeeID = id;
			Result result = found.LoadByID();
			if (result.HasFailed) return result;
			if (result.IsNoDataFound) return new Result(this, 2020, ResultSeverity.Error, "There is no employee " + id + ".");
			return Result.Success;
		}
		#endregion
	}

	public partial class ConditionCollection : ComponentCollection<Condition>, IConditionCollection
	{
		#region Transactions
		/// <summary>
		/// Begins the transaction the conditions are changed in (the name tells the caller's
		/// transactions apart; the program has one at a time).
		/// </summary>
		public Result BeginTransaction(string name)
		{
			return Database.BeginTransaction();
		}

		public Result CommitTransaction(string name)
		{
			return Database.CommitTransaction();
		}

		public Result RollBackTransaction(string name)
		{
			return Database.RollBackTransaction();
		}
		#endregion
	}
}
