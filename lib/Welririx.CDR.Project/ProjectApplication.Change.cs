using System;
using System.Collections;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The change of the information of saved applications (jobs 11, 12, 20 and 32): the save of
	/// its row with the codes entered for it, the same change on several applications, whether
	/// its characteristic group may change, and the applications at an address.
	/// </summary>
	public partial interface IProjectApplication
	{
		Result Update();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
		Result UpdateMultipleApplications(ref ArrayList keys);
		bool CanChangeCharacteristicsGroup();
		Result ProcessBillingAccountTransfer(ISupervisorApproval approval, BillingAccountChangeTransferType transferType);
		Result LoadAPInfoByAddressKey(out DataSetPager data);
	}

	/// <summary>
	/// An applicant added to each of several applications.
	/// </summary>
	public partial interface IProjectApplicationCollection
	{
		Result AddApplicantToAll(IApplicant applicant, ISupervisorApproval approval, BillingAccountChangeTransferType transferType, ref IProjectApplicationCollection failedApplications);
	}

	public partial class ProjectApplication
	{
		#region Constants
		/// <summary>The code of the result of a code entered that names no row.</summary>
		public const long InvalidCode = 2052;

		/// <summary>
		/// The applications a lookup lists for a grid: key, number, type, status
		/// (PROJAPPLICATIONSTATUS, the code a user's view right names), date taken in, and site
		/// address with its key; the columns are named by the grid's bind paths.
		/// </summary>
		internal const string APInfoSelect =
			"SELECT p.projectapplicationkey AS \"ProjectApplication.ProjectApplicationKey\"," +
			" p.applicationnumber AS \"ProjectApplication.ApplicationNumber\"," +
			" t.applicationtype AS \"ProjectApplication.ApplicationType.ApplicationType\"," +
			" s.code AS \"PROJAPPLICATIONSTATUS\"," +
			" p.applicationdatetime AS \"ProjectApplication.ApplicationDateTime\"," +
			" ad.fulladdress AS \"ProjectApplication.Address.FullAddress\"," +
			" p.addresskey AS \"ProjectApplication.Address.AddressKey\"" +
			" FROM projectapplication p" +
			" LEFT JOIN applicationtype t ON t.applicationtypekey = p.applicationtypekey" +
			" LEFT JOIN projectstatuscode s ON s.projectstatuscodekey = p.projectapplicationstatuskey" +
			" LEFT JOIN address ad ON ad.addresskey = p.addresskey";
		#endregion

		#region Save
		/// <summary>
		/// Saves the changes of the application's row. The job description's codes and the
		/// characteristic group name their rows by the code entered: each is the row of its code
		/// (none for no code); a code that names no row fails with code 2052 and nothing is saved.
		/// </summary>
		protected override Result Update()
		{
			Result result = ResolveEnteredCodes();
			if (result.HasFailed) return result;
			return base.Update();
		}

		Result IProjectApplication.Update()
		{
			return Update();
		}

		private Result ResolveEnteredCodes()
		{
			Result result = Result.Success;
			result += ResolveEntered<IWorkType>(WorkType, delegate(IWorkType c) { WorkType = c; }, "Work Type");
			if (result.IsSuccess) result += ResolveEntered<IOccupancyType>(OccupancyType, delegate(IOccupancyType c) { OccupancyType = c; }, "Occupancy Type");
			if (result.IsSuccess) result += ResolveEntered<IPriority>(Priority, delegate(IPriority c) { Priority = c; }, "Priority");
			if (result.IsSuccess) result += ResolveEntered<ISubDivision>(SubDivision, delegate(ISubDivision c) { SubDivision = c; }, "Subdivision");
			if (result.IsSuccess) result += ResolveEntered<IUnitOfMeasure>(AreaSizeUnitOfMeasure, delegate(IUnitOfMeasure c) { AreaSizeUnitOfMeasure = c; }, "Unit of Measure");
			if (result.IsSuccess) result += ResolveEntered<ICharacteristicGroup>(ModelCharacteristicGroup, delegate(ICharacteristicGroup c) { ModelCharacteristicGroup = c; }, "Characteristic Group");
			return result;
		}

		/// <summary>
		/// Puts in place of a code component the row of the code it holds now (what the user
		/// entered), or an empty one when it holds no code.
		/// </summary>
		private Result ResolveEntered<T>(T current, Action<T> set, string what) where T : class, IComponent
		{
			PropertyInfo codeProperty = current == null ? null : current.GetType().GetProperty("Code");
			if (codeProperty == null) return Result.Success;
			string code = Converter.CastToString(codeProperty.GetValue(current, null)).Trim();
			T found = (T)ServerApplication.NewComponent(typeof(T), CurrentUser);
			if (code.Length > 0)
			{
				found.GetType().GetProperty("Code").SetValue(found, code, null);
				Result result = found.Load();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) return new Result(this, InvalidCode, ResultSeverity.Error, code + " is an invalid value for " + what + ".");
			}
			set(found);
			return Result.Success;
		}
		#endregion

		#region Business methods
		/// <summary>
		/// Gives each application of the keys the job description entered in this one (the fields
		/// left empty leave theirs as they are) and saves it. The keys of the applications saved
		/// are taken out of the list; those left are the applications whose occupancy type is not
		/// allowed for their type and work type, or whose save failed.
		/// </summary>
		public Result UpdateMultipleApplications(ref ArrayList keys)
		{
			Result result = Result.Success;
			if (keys == null) return Result.NoDataFound;
			foreach (object key in new ArrayList(keys))
			{
				ProjectApplication application = (ProjectApplication)ServerApplication.NewComponent(typeof(IProjectApplication), CurrentUser);
				application.ProjectApplicationKey = Converter.CastToInt(key);
				Result loaded = application.LoadByKey();
				if (loaded.HasFailed || loaded.IsNoDataFound) continue;
				application.TakeEnteredJobDescription(this);
				if (!application.IsOccupancyTypeAllowed()) continue;
				Result saved = application.Update();
				if (saved.IsSuccess) keys.Remove(key);
				else result = saved;
			}
			return result;
		}

		/// <summary>The fields of the job description entered in the other application.</summary>
		private void TakeEnteredJobDescription(ProjectApplication entered)
		{
			if (entered.WorkType.Code.Trim().Length > 0) WorkType.Code = entered.WorkType.Code;
			if (entered.OccupancyType.Code.Trim().Length > 0) OccupancyType.Code = entered.OccupancyType.Code;
			if (entered.Priority.Code.Trim().Length > 0) Priority.Code = entered.Priority.Code;
			if (entered.SubDivision.Code.Trim().Length > 0) SubDivision.Code = entered.SubDivision.Code;
			if (entered.AreaSizeUnitOfMeasure.Code.Trim().Length > 0) AreaSizeUnitOfMeasure.Code = entered.AreaSizeUnitOfMeasure.Code;
			if (entered.ProjectPhaseName.Trim().Length > 0) ProjectPhaseName = entered.ProjectPhaseName;
			if (entered.PhaseNumber.Trim().Length > 0) PhaseNumber = entered.PhaseNumber;
			if (entered.ProjectSizeDescription.Trim().Length > 0) ProjectSizeDescription = entered.ProjectSizeDescription;
			if (entered.WorkDescription.Trim().Length > 0) WorkDescription = entered.WorkDescription;
			if (entered.BuildingArea != 0) BuildingArea = entered.BuildingArea;
			if (entered.NumberOfPlans != 0) NumberOfPlans = entered.NumberOfPlans;
			if (entered.NumberOfPages != 0) NumberOfPages = entered.NumberOfPages;
			if (entered.DeclaredValuation != 0m) DeclaredValuation = entered.DeclaredValuation;
			if (entered.ProposedStartDate != DateTime.MinValue) ProposedStartDate = entered.ProposedStartDate;
			if (entered.ProposedStopDate != DateTime.MinValue) ProposedStopDate = entered.ProposedStopDate;
		}

		/// <summary>
		/// Whether the occupancy type is allowed for the application's type and work type (no
		/// occupancy type is).
		/// </summary>
		private bool IsOccupancyTypeAllowed()
		{
			string occupancy = OccupancyType.Code.Trim();
			if (occupancy.Length == 0) return true;
			string type = ApplicationType.ApplicationType;
			string work = WorkType.Code.Trim();
			if (work.Length > 0)
			{
				return CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Project, type, work, occupancy, CurrentUser);
			}
			return CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.ApplicationTypeOccupancyType, type, occupancy, CurrentUser);
		}

		/// <summary>
		/// Whether the application's characteristic group may change: not once model homes of the
		/// application state values for the group's characteristics.
		/// </summary>
		public bool CanChangeCharacteristicsGroup()
		{
			if (ProjectApplicationKey <= 1) return false;
			object found = Database.Scalar("SELECT 1 FROM projectmodel WHERE projectapplicationkey = @p0 LIMIT 1", ProjectApplicationKey);
			return found == null || found is DBNull;
		}

		/// <summary>
		/// Moves the fee transactions of the application to the account of its new responsible
		/// account holder, as the transfer type says: the billing module does this, and this
		/// program has no billing module (the licence stand-in answers no).
		/// </summary>
		public Result ProcessBillingAccountTransfer(ISupervisorApproval approval, BillingAccountChangeTransferType transferType)
		{
			return new Result(this, 2291010, ResultSeverity.Error, "The billing module is not installed.");
		}

		/// <summary>
		/// The applications at the address of the application's address key (see APInfoSelect),
		/// newest first.
		/// </summary>
		public Result LoadAPInfoByAddressKey(out DataSetPager data)
		{
			data = new DataSetPager();
			int addressKey = Address.AddressKey;
			if (addressKey <= 1) return Result.NoDataFound;
			try
			{
				DataTable table = Database.Query(APInfoSelect + " WHERE p.addresskey = @p0 ORDER BY p.applicationdatetime DESC, p.applicationnumber", addressKey);
				data.Tables.Add(table);
				return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion
	}

	public partial class ProjectApplicationCollection
	{
		/// <summary>
		/// Adds a copy of the applicant to each application of the collection. An application
		/// the applicant cannot be added to (the same party is an applicant of it already, or the
		/// save fails) goes into the failed applications.
		/// </summary>
		public Result AddApplicantToAll(IApplicant applicant, ISupervisorApproval approval, BillingAccountChangeTransferType transferType, ref IProjectApplicationCollection failedApplications)
		{
			Result result = Result.Success;
			foreach (IProjectApplication application in new ArrayList(m_items))
			{
				IApplicant copy = (IApplicant)ServerApplication.NewComponent(typeof(IApplicant), CurrentUser);
				copy.CopyFrom(applicant);
				copy.ApplicantKey = 0;
				copy.ProjectApplication = application;
				Result one = CDRUtils.ValidateApplicants(application, application.CommonApplicationType, copy, CDRApplicantChangeAction.Add);
				if (one.IsSuccess) one = copy.AddApplicant();
				if (one.HasFailed)
				{
					failedApplications.Add(application);
					result = one;
				}
			}
			return result;
		}
	}
}
