using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A kind of condition an application can be given.
	/// </summary>
	public partial interface IConditionType : IComponent
	{
		int ConditionTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// The approval a condition has reached.
	/// </summary>
	public partial interface IApprovalCode : IComponent
	{
		int ApprovalCodeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// A condition on a project application: its type, who applied and approved it and when,
	/// whom it is assigned to, and whether a supervisor must approve it.
	/// </summary>
	public partial interface ICondition : IComponent
	{
		int ConditionKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IConditionType ConditionType { get; }
		IApprovalCode ApprovalCode { get; }
		DateTime AppliedDateTime { get; set; }
		IEmployee AppliedBy { get; }
		DateTime ApprovedDateTime { get; set; }
		IEmployee ApprovedBy { get; }
		IEmployee AssignedTo { get; }
		bool IsSupervisorRequired { get; set; }
		string Comments { get; set; }
		Result AddCondition();
		Result UpdateCondition();
		Result DeleteCondition();
	}

	/// <summary>
	/// The conditions of a project application.
	/// </summary>
	public partial interface IConditionCollection : IComponentCollection
	{
	}

	public partial class ConditionType : BusinessComponent, IConditionType
	{
		#region Properties
		public int ConditionTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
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
		public IConditionType ConditionType { get { return Ref<IConditionType>(); } }
		public IApprovalCode ApprovalCode { get { return Ref<IApprovalCode>(); } }
		public DateTime AppliedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public IEmployee AppliedBy { get { return Ref<IEmployee>(); } }
		public DateTime ApprovedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public IEmployee ApprovedBy { get { return Ref<IEmployee>(); } }
		public IEmployee AssignedTo { get { return Ref<IEmployee>(); } }
		public bool IsSupervisorRequired { get { return Get<bool>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		public Result AddCondition()
		{
			if (ForeignKey("ProjectApplication") <= 1) return new Result(this, 2017, ResultSeverity.Error, "The condition has no application.");
			return Add();
		}

		public Result UpdateCondition()
		{
			return Update();
		}

		public Result DeleteCondition()
		{
			return Delete();
		}
		#endregion
	}

	public partial class ConditionCollection : ComponentCollection<Condition>, IConditionCollection
	{
	}
}
