using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// A place a plan copy can be (the counter, a reviewer's desk...). A single-plan place holds
	/// one copy at a time.
	/// </summary>
	public partial interface IPlanLocation : IComponent
	{
		int PlanLocationKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		bool IsSinglePlan { get; set; }
	}

	/// <summary>
	/// The kind of a plan copy (full set, site plan...).
	/// </summary>
	public partial interface IPlanCopyType : IComponent
	{
		int PlanCopyTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// What a plan copy is, whatever it is a copy for: its number, ID and version, its kind, its
	/// status and where it is, each with the time it was set.
	/// </summary>
	public partial interface ICommonPlanCopy : IComponent
	{
		int CommonPlanCopyKey { get; set; }
		int CopyNumber { get; set; }
		string CopyId { get; set; }
		string Version { get; set; }
		IPlanCopyType PlanCopyType { get; }
		CopyStatus CopyStatus { get; set; }
		DateTime CopyStatusDateTime { get; set; }
		IPlanLocation CurrentLocation { get; }
		DateTime CurrentLocationDateTime { get; set; }
		bool IsLocationInUse();
		Result CopyFrom(ICommonPlanCopy other);
	}

	/// <summary>
	/// A copy of the plans handed in with an application.
	/// </summary>
	public partial interface IPlanCopy : IComponent
	{
		int PlanCopyKey { get; set; }
		IApplication Application { get; set; }
		ICommonPlanCopy CommonPlanCopy { get; }
		Result CopyFrom(IPlanCopy other);
	}

	/// <summary>
	/// The plan copies of an application.
	/// </summary>
	public partial interface IPlanCopyCollection : IComponentCollection
	{
		IPlanCopy this[int index] { get; }
		Result Add(IPlanCopy item);
		Result Remove(IPlanCopy item);
	}

	public partial class PlanLocation : BusinessComponent, IPlanLocation
	{
		#region Properties
		public int PlanLocationKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		public bool IsSinglePlan { get { return Get<bool>(); } set { Set(value); } }
		#endregion
	}

	public partial class PlanCopyType : BusinessComponent, IPlanCopyType
	{
		#region Properties
		public int PlanCopyTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public partial class CommonPlanCopy : BusinessComponent, ICommonPlanCopy
	{
		#region Properties
		public int CommonPlanCopyKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The number of the copy among the copies of its application: 1, 2...
		/// </summary>
		public int CopyNumber { get { return Get<int>(); } set { Set(value); } }
		public string CopyId { get { return Get<string>(); } set { Set(value); } }
		public string Version { get { return Get<string>(); } set { Set(value); } }
		public IPlanCopyType PlanCopyType { get { return Ref<IPlanCopyType>(); } }
		public CopyStatus CopyStatus { get { return Get<CopyStatus>(); } set { Set(value); } }
		public DateTime CopyStatusDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public IPlanLocation CurrentLocation { get { return Ref<IPlanLocation>(); } }
		public DateTime CurrentLocationDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>
		/// True when another saved copy is at the place this copy's location code names.
		/// </summary>
		public bool IsLocationInUse()
		{
			string code = CurrentLocation.Code;
			if (String.IsNullOrEmpty(code) || code.Trim().Length == 0) return false;
			object found = Database.Scalar(
				"SELECT 1 FROM commonplancopy c JOIN planlocation l ON l.planlocationkey = c.currentlocationkey" +
				" WHERE upper(trim(l.code)) = upper(trim(@p0)) AND c.commonplancopykey <> @p1 LIMIT 1", code, CommonPlanCopyKey);
			return found != null && !(found is DBNull);
		}

		public Result CopyFrom(ICommonPlanCopy other)
		{
			return base.CopyFrom(other);
		}

		/// <summary>
		/// Saves the copy as a new row. A location or kind given by its code alone is found by
		/// its code first.
		/// </summary>
		internal Result AddCommonPlanCopy()
		{
			Result result = ResolveByCode(CurrentLocation) + ResolveByCode(PlanCopyType);
			if (result.HasFailed) return result;
			return Add();
		}

		private static Result ResolveByCode(IComponent comp)
		{
			if (comp.Key > 1) return Result.Success;
			string code = comp is IPlanLocation ? ((IPlanLocation)comp).Code : ((IPlanCopyType)comp).Code;
			if (String.IsNullOrEmpty(code) || code.Trim().Length == 0) return Result.Success;
			Result result = comp.Load();
			if (result.IsNoDataFound) return new Result(comp, 2020, ResultSeverity.Error, "No plan copy location or type " + code + ".");
			return result;
		}
		#endregion
	}

	public partial class PlanCopy : BusinessComponent, IPlanCopy
	{
		#region Properties
		public int PlanCopyKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } set { SetRef(value); } }
		public ICommonPlanCopy CommonPlanCopy { get { return Ref<ICommonPlanCopy>(); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Takes the values of another plan copy; its common part is copied on its own
		/// (CommonPlanCopy.CopyFrom), so the two copies do not share it.
		/// </summary>
		public Result CopyFrom(IPlanCopy other)
		{
			ICommonPlanCopy common = CommonPlanCopy;
			Result result = base.CopyFrom(other);
			SetRef(common, "CommonPlanCopy");
			return result;
		}

		/// <summary>
		/// Saves the copy and its common part as new rows of its application.
		/// </summary>
		public Result AddPlanCopy()
		{
			if (ForeignKey("Application") <= 1) return new Result(this, 2021, ResultSeverity.Error, "The plan copy has no application.");
			CommonPlanCopy common = (CommonPlanCopy)CommonPlanCopy;
			Result result = common.AddCommonPlanCopy();
			if (result.HasFailed) return result;
			SetRef(common, "CommonPlanCopy");
			return Add();
		}
		#endregion
	}

	public partial class PlanCopyCollection : ComponentCollection<PlanCopy>, IPlanCopyCollection
	{
		IPlanCopy IPlanCopyCollection.this[int index] { get { return (IPlanCopy)m_items[index]; } }

		public Result Add(IPlanCopy item)
		{
			base.Add(item);
			return Result.Success;
		}

		public Result Remove(IPlanCopy item)
		{
			int n = m_items.Count;
			base.Remove(item);
			return m_items.Count < n ? Result.Success : Result.NoDataFound;
		}
	}
}
