using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Property;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The job description of a project application, as the checks of the start of a new
	/// application read it.
	/// </summary>
	public partial interface IProjectApplicationBase
	{
		IWorkType WorkType { get; set; }
		IOccupancyType OccupancyType { get; set; }
		IPriority Priority { get; set; }
		ISubDivision SubDivision { get; set; }
		string ProjectPhaseName { get; set; }
		string PhaseNumber { get; set; }
		string ProjectSizeDescription { get; set; }
		int BuildingArea { get; set; }
		IUnitOfMeasure AreaSizeUnitOfMeasure { get; set; }
		int NumberOfProjects { get; set; }
		int NumberOfPages { get; set; }
		decimal DeclaredValuation { get; set; }
		decimal CalculatedValuation { get; set; }
		string Comments { get; set; }
	}

	/// <summary>
	/// The application as the start of a new one builds it: the rest of its job description,
	/// its sites (the linked sites its primary site brings, the owners of the primary site as
	/// applicants), its planning applications and details, and its save with all it holds.
	/// </summary>
	public partial interface IProjectApplication : ICommonApplication
	{
		string PhaseNumber { get; set; }
		string ProjectSizeDescription { get; set; }
		IUnitOfMeasure AreaSizeUnitOfMeasure { get; set; }
		int NumberOfProjects { get; set; }
		string Comments { get; set; }
		DateTime ProposedStartDate { get; set; }
		DateTime ProposedStopDate { get; set; }
		int GroupKey { get; set; }
		int PropertyConveyance { get; set; }
		int PropertyEquipment { get; set; }
		int PropertyFacade { get; set; }
		int PropertyMaterial { get; set; }
		int PropertyOccupancyKey { get; set; }
		int PropertyVessel { get; set; }
		bool AutoLoad { get; set; }
		IPlanningProjectApplicationCollection AssociatedPlanningApplications { get; }
		IAssociatedPropertyCollection LinkedSites { get; }
		IApplicantCollection OtherApplicants { get; }
		Result CheckInDatabase();
		Result ClearAgencyChildren();
		Result FillLinkedProperties();
		Result FillPrimarySiteCurrentOwners();
		Result FillPrimarySiteCurrentOwners(ApplicationSiteOption lastSite, int lastSiteKey);
		Result AddStartApplicationDetails();
		Result ProcessesDataMiners(string eventName, string minerGroup);
		Result ClearEstimatedValuation();
		Result AddApplication();
	}

	public partial class ProjectApplication
	{
		#region Constants
		/// <summary>The code of the result of an application whose first milestone could not be set.</summary>
		public const long InitialMilestoneFailed = 3616996;
		#endregion

		#region Job description
		public string PhaseNumber { get { return Get<string>(); } set { Set(value); } }
		/// <summary>What the area of the work (BuildingArea) is, in words.</summary>
		public string ProjectSizeDescription { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The unit the area of the work is measured in.</summary>
		public IUnitOfMeasure AreaSizeUnitOfMeasure { get { return Ref<IUnitOfMeasure>(); } set { SetRef(value); } }

		/// <summary>The number of plan sets handed in: one plan copy each (NumberOfPlans).</summary>
		[NotStored]
		public int NumberOfProjects { get { return NumberOfPlans; } set { NumberOfPlans = value; } }

		/// <summary>The description of the work (WorkDescription).</summary>
		[NotStored]
		public string Comments { get { return WorkDescription; } set { WorkDescription = value; } }

		public DateTime ProposedStartDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ProposedStopDate { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		#region Site inventory
		/// <summary>The group of applications the application was started for.</summary>
		public int GroupKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>The keys of the items of the site's inventory the work is on.</summary>
		public int PropertyConveyance { get { return Get<int>(); } set { Set(value); } }
		public int PropertyEquipment { get { return Get<int>(); } set { Set(value); } }
		public int PropertyFacade { get { return Get<int>(); } set { Set(value); } }
		public int PropertyMaterial { get { return Get<int>(); } set { Set(value); } }
		public int PropertyOccupancyKey { get { return Get<int>(); } set { Set(value); } }
		public int PropertyVessel { get { return Get<int>(); } set { Set(value); } }
		#endregion

		#region Collections
		/// <summary>The links to the planning applications (PlanningProjectApplications).</summary>
		[NotStored]
		public IPlanningProjectApplicationCollection AssociatedPlanningApplications { get { return PlanningProjectApplications; } }

		/// <summary>The linked sites among the associated sites, as they are now.</summary>
		[NotStored]
		public IAssociatedPropertyCollection LinkedSites
		{
			get
			{
				IAssociatedPropertyCollection coll = (IAssociatedPropertyCollection)ServerApplication.NewComponent(typeof(IAssociatedPropertyCollection), CurrentUser);
				foreach (IAssociatedProperty site in AssociatedProperties)
				{
					if (site.isLinkedLocation) coll.Add(site);
				}
				return coll;
			}
		}

		/// <summary>The applicants other than the primary one, as they are now.</summary>
		[NotStored]
		public IApplicantCollection OtherApplicants
		{
			get
			{
				IApplicantCollection coll = (IApplicantCollection)ServerApplication.NewComponent(typeof(IApplicantCollection), CurrentUser);
				foreach (IApplicant applicant in Applicants)
				{
					if (!applicant.IsPrimaryApplicant) coll.Add(applicant);
				}
				return coll;
			}
		}

		#endregion

		#region Business methods
		/// <summary>
		/// The primary applicant (the first applicant marked primary); no data found, and null,
		/// when none is.
		/// </summary>
		public Result GetPrimaryApplicant(ref ICommonApplicant applicant)
		{
			applicant = GetPrimaryApplicant() as ICommonApplicant;
			return applicant == null ? Result.NoDataFound : Result.Success;
		}

		/// <summary>
		/// Forgets what agencies added to the application and to its application row.
		/// </summary>
		public Result ClearAgencyChildren()
		{
			Result result = RemoveAgencyChildren();
			Component application = Application as Component;
			if (application != null) result += application.RemoveAgencyChildren();
			return result;
		}

		/// <summary>
		/// Adds as linked associated sites the sites the primary site brings (table address:
		/// its parcel; table parcel: its property and its addresses; a property: its parcels and
		/// their addresses), each once; an asset brings none.
		/// </summary>
		public Result FillLinkedProperties()
		{
			try
			{
				List<KeyValuePair<ApplicationSiteOption, int>> sites = new List<KeyValuePair<ApplicationSiteOption, int>>();
				if (Address.AddressKey > 1)
				{
					AddSites(sites, ApplicationSiteOption.Parcel, "SELECT parcelkey FROM address WHERE addresskey = @p0 AND parcelkey IS NOT NULL", Address.AddressKey);
					AddSites(sites, ApplicationSiteOption.Property, "SELECT p.propertykey FROM address a JOIN parcel p ON p.parcelkey = a.parcelkey WHERE a.addresskey = @p0 AND p.propertykey IS NOT NULL", Address.AddressKey);
				}
				else if (Parcel.ParcelKey > 1)
				{
					AddSites(sites, ApplicationSiteOption.Property, "SELECT propertykey FROM parcel WHERE parcelkey = @p0 AND propertykey IS NOT NULL", Parcel.ParcelKey);
					AddSites(sites, ApplicationSiteOption.Address, "SELECT addresskey FROM address WHERE parcelkey = @p0 ORDER BY addresskey", Parcel.ParcelKey);
				}
				else if (Property.PropertyKey > 1)
				{
					AddSites(sites, ApplicationSiteOption.Parcel, "SELECT parcelkey FROM parcel WHERE propertykey = @p0 ORDER BY parcelkey", Property.PropertyKey);
					AddSites(sites, ApplicationSiteOption.Address, "SELECT a.addresskey FROM address a JOIN parcel p ON p.parcelkey = a.parcelkey WHERE p.propertykey = @p0 ORDER BY a.addresskey", Property.PropertyKey);
				}
				foreach (KeyValuePair<ApplicationSiteOption, int> site in sites)
				{
					if (HasSite(site.Key, site.Value)) continue;
					IAssociatedProperty linked = (IAssociatedProperty)ServerApplication.NewComponent(typeof(IAssociatedProperty), CurrentUser);
					linked.Type = site.Key;
					linked.isLinkedLocation = true;
					IComponent comp;
					if (site.Key == ApplicationSiteOption.Address) comp = linked.Address;
					else if (site.Key == ApplicationSiteOption.Parcel) comp = linked.Parcel;
					else comp = linked.Property;
					comp.Key = site.Value;
					comp.LoadByKey();
					linked.AssociatedPropertyKey = ((ComponentCollection)AssociatedProperties).NextAvailableKey;
					AssociatedProperties.Add(linked);
				}
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		private static void AddSites(List<KeyValuePair<ApplicationSiteOption, int>> sites, ApplicationSiteOption kind, string sql, int key)
		{
			foreach (DataRow row in Database.Query(sql, key).Rows)
			{
				sites.Add(new KeyValuePair<ApplicationSiteOption, int>(kind, Convert.ToInt32(row[0])));
			}
		}

		private bool HasSite(ApplicationSiteOption kind, int key)
		{
			foreach (IAssociatedProperty site in AssociatedProperties)
			{
				if (site.Type != kind) continue;
				if (kind == ApplicationSiteOption.Address && site.Address.AddressKey == key) return true;
				if (kind == ApplicationSiteOption.Parcel && site.Parcel.ParcelKey == key) return true;
				if (kind == ApplicationSiteOption.Property && site.Property.PropertyKey == key) return true;
			}
			return false;
		}

		/// <summary>
		/// The property of the primary site: its own, or the one its parcel or address lies on.
		/// </summary>
		private int PrimaryProperty()
		{
			if (Property.PropertyKey > 1) return Property.PropertyKey;
			if (Parcel.ParcelKey > 1) return Converter.CastToInt(Database.Scalar("SELECT propertykey FROM parcel WHERE parcelkey = @p0", Parcel.ParcelKey));
			if (Address.AddressKey > 1) return Converter.CastToInt(Database.Scalar("SELECT p.propertykey FROM address a JOIN parcel p ON p.parcelkey = a.parcelkey WHERE a.addresskey = @p0", Address.AddressKey));
			return 0;
		}

		/// <summary>
		/// Adds the current owners of the primary site's property (table propertyowner) as
		/// applicants filled in by the program (property owners); the first becomes the primary
		/// applicant when there is none.
		/// </summary>
		public Result FillPrimarySiteCurrentOwners()
		{
			return FillPrimarySiteCurrentOwners(ApplicationSiteOption.None, 1);
		}

		/// <summary>
		/// As FillPrimarySiteCurrentOwners(), after taking out the owners the program filled in
		/// for the site the application had before (its kind and key), when that site changed.
		/// </summary>
		public Result FillPrimarySiteCurrentOwners(ApplicationSiteOption lastSite, int lastSiteKey)
		{
			try
			{
				List<IApplicant> filled = new List<IApplicant>();
				foreach (IApplicant applicant in Applicants)
				{
					if (applicant.IsAutoPopulated) filled.Add(applicant);
				}
				if (lastSite != ApplicationSiteOption.None && lastSiteKey > 1)
				{
					foreach (IApplicant applicant in filled) Applicants.Remove(applicant);
					filled.Clear();
				}
				int property = PrimaryProperty();
				if (property <= 1) return Result.Success;
				bool hasPrimary = GetPrimaryApplicant() != null;
				DataTable owners = Database.Query("SELECT contactkey, capacitykey FROM propertyowner WHERE propertykey = @p0 ORDER BY propertyownerkey", property);
				foreach (DataRow row in owners.Rows)
				{
					int contact = Convert.ToInt32(row[0]);
					bool known = false;
					foreach (IApplicant applicant in Applicants)
					{
						if (applicant.Contact.ContactKey == contact && applicant.ApplicantType == ProjectApplicantType.PropOwner) known = true;
					}
					if (known) continue;
					Applicant owner = (Applicant)ServerApplication.NewComponent(typeof(IApplicant), CurrentUser);
					owner.ApplicantType = ProjectApplicantType.PropOwner;
					owner.IsAutoPopulated = true;
					owner.Contact.ContactKey = contact;
					owner.Contact.LoadByKey();
					if (!(row[1] is DBNull))
					{
						owner.Capacity.CapacityKey = Convert.ToInt32(row[1]);
						owner.Capacity.LoadByKey();
					}
					owner.IsPrimaryApplicant = !hasPrimary;
					hasPrimary = true;
					owner.ApplicantKey = ((ComponentCollection)Applicants).NextAvailableKey;
					Applicants.Add(owner);
				}
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Adds the details the application type asks for at the start (shown at start, from the
		/// first milestone or none, effective, and whose condition, if any, holds) that the
		/// application does not have yet.
		/// </summary>
		public Result AddStartApplicationDetails()
		{
			Result result = Result.Success;
			foreach (IApplicationDetailType type in ApplicationType.ApplicationDetailTypes)
			{
				if (!type.IsShownInStartApplication || !type.IsEffective) continue;
				if (!type.AddOnProcessState.IsInitialProcessState && type.AddOnProcessState.Code.Trim() != "") continue;
				if (type.AddOnConditionFormula.HandlerKey > 1)
				{
					object answer = null;
					Result r = ServerApplication.InvokeSpecificEvent(type.AddOnConditionFormula.HandlerKey, CurrentUser, ref answer, this);
					if (!r.IsSuccess || !(answer is bool) || !(bool)answer) continue;
				}
				bool present = false;
				foreach (IApplicationDetail detail in Details)
				{
					if (detail.ApplicationDetailType.ApplicationDetailTypeKey == type.ApplicationDetailTypeKey) present = true;
				}
				if (present) continue;
				IApplicationDetail added = (IApplicationDetail)ServerApplication.NewComponent(typeof(IApplicationDetail), CurrentUser);
				added.ProjectApplication = this;
				added.ApplicationDetailType.ApplicationDetailTypeKey = type.ApplicationDetailTypeKey;
				added.ApplicationDetailType.LoadByKey();
				added.ApplicationDetailKey = ((ComponentCollection)Details).NextAvailableKey;
				result += Details.Add(added);
			}
			return result;
		}

		/// <summary>
		/// Runs the data miners registered for the event and group (table dataminer): handlers
		/// that fill in the application from other sources (the GIS layers of its site). With none
		/// registered it succeeds.
		/// </summary>
		public Result ProcessesDataMiners(string eventName, string minerGroup)
		{
			try
			{
				Result result = Result.Success;
				DataTable miners = Database.Query("SELECT handlerkey FROM dataminer WHERE eventname = @p0 AND minergroup = @p1 ORDER BY dataminerkey", eventName, minerGroup);
				foreach (DataRow row in miners.Rows)
				{
					object answer = null;
					result += ServerApplication.InvokeSpecificEvent(Convert.ToInt32(row[0]), CurrentUser, ref answer, this);
				}
				return result;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Takes out what a job estimation put in: the calculated valuation and the area with its
		/// unit.
		/// </summary>
		public Result ClearEstimatedValuation()
		{
			CalculatedValuation = 0m;
			BuildingArea = 0;
			AreaSizeUnitOfMeasure.Clear();
			return Result.Success;
		}

		/// <summary>
		/// Saves the new application in one transaction: its application row, its number (the
		/// type's prefix, the year and the next number of the two, e.g. BLD-2026-0004), the status
		/// of a new application, the date it was taken in, its own row with the job description
		/// (codes given without a key are found by their code), its first milestone, and its
		/// applicants, sites, planning links, details, and the plan copies, attachments and
		/// properties of its application row. Nothing is saved when a part fails.
		/// </summary>
		public Result AddApplication()
		{
			if (ApplicationType.ApplicationTypeKey <= 1)
			{
				return new Result(this, 2050, ResultSeverity.Error, "The application has no application type.");
			}
			IProcessState state = ProcessState;
			Result result = Database.BeginTransaction();
			if (result.HasFailed) return result;
			try
			{
				Application.CDRProductFamily = CDRProductFamily.Project;
				result = ((BusinessComponent)Application).AddRow();
				if (result.IsSuccess) result = NumberAndStatus();
				if (result.IsSuccess) result = ResolveCodes();
				if (result.IsSuccess)
				{
					ApplicationDateTime = ServerApplication.GetDateNow();
					result = Add();
				}
				if (result.IsSuccess)
				{
					Result milestone = ProcessNextState();
					if (milestone.HasFailed) result = new Result(this, InitialMilestoneFailed, ResultSeverity.Error, milestone.Description);
				}
				if (result.IsSuccess) result = AddChildren();
				if (result.HasFailed)
				{
					// Its rows are gone: the rollback gives it back its key, and it takes back its milestone.
					Database.RollBackTransaction();
					SetRef(state, "ProcessState");
					return result;
				}
				return Database.CommitTransaction();
			}
			catch (Exception ex)
			{
				if (Database.InTransaction) Database.RollBackTransaction();
				return Result.FromException(ex);
			}
		}

		private Result NumberAndStatus()
		{
			string prefix = ApplicationType.NumberPrefix;
			if (String.IsNullOrEmpty(prefix)) prefix = ApplicationType.ApplicationType.Length > 3 ? ApplicationType.ApplicationType.Substring(0, 3) : ApplicationType.ApplicationType;
			string year = ServerApplication.GetDateToday().Year.ToString();
			object last = Database.Scalar(
				"SELECT max(CAST(substr(applicationnumber, length(@p0) + 1) AS integer)) FROM projectapplication" +
				" WHERE applicationnumber LIKE @p0 || '%' AND substr(applicationnumber, length(@p0) + 1) ~ '^[0-9]+$'",
				prefix + "-" + year + "-");
			ApplicationNumber = prefix + "-" + year + "-" + (Converter.CastToInt(last) + 1).ToString("0000");
			object status = Database.Scalar("SELECT projectstatuscodekey FROM projectstatuscode WHERE isinitialstatus ORDER BY projectstatuscodekey LIMIT 1");
			if (status == null || status is DBNull) return new Result(this, 2051, ResultSeverity.Error, "No status code is the status of a new application.");
			IProjectStatusCode code = (IProjectStatusCode)ServerApplication.NewComponent(typeof(IProjectStatusCode), CurrentUser);
			code.ProjectStatusCodeKey = Convert.ToInt32(status);
			Result result = code.LoadByKey();
			SetRef(code, "ProjectApplicationStatus");
			return result;
		}

		/// <summary>
		/// The key of each code table the job description names by its code alone.
		/// </summary>
		private Result ResolveCodes()
		{
			Result result = Result.Success;
			result += ResolveCode(WorkType, WorkType.Code, "Work Type");
			result += ResolveCode(OccupancyType, OccupancyType.Code, "Occupancy Type");
			result += ResolveCode(Priority, Priority.Code, "Priority");
			result += ResolveCode(SubDivision, SubDivision.Code, "Subdivision");
			result += ResolveCode(AreaSizeUnitOfMeasure, AreaSizeUnitOfMeasure.Code, "Unit of Measure");
			return result;
		}

		internal static Result ResolveCode(IComponent comp, string code, string what)
		{
			if (comp.Key > 1 || code == null || code.Trim().Length == 0) return Result.Success;
			Result result = comp.Load();
			if (result.IsNoDataFound) return new Result(comp, 2052, ResultSeverity.Error, code + " is an invalid value for " + what + ".");
			return result;
		}

		private Result AddChildren()
		{
			Result result = Result.Success;
			foreach (Applicant applicant in Applicants)
			{
				applicant.SetReference("ProjectApplication", this);
				// An applicant not marked primary is kept as not primary (the column takes no null).
				applicant.IsPrimaryApplicant = applicant.IsPrimaryApplicant;
				result += ResolveCode(applicant.Capacity, applicant.Capacity.Code, "Capacity");
				if (result.IsSuccess) result += applicant.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (AssociatedProperty site in AssociatedProperties)
			{
				site.SetReference("ProjectApplication", this);
				site.isLinkedLocation = site.isLinkedLocation;
				result += site.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (PlanningProjectApplication link in AssociatedPlanningApplications)
			{
				link.SetReference("ProjectApplication", this);
				result += link.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (ApplicationDetail detail in Details)
			{
				detail.ProjectApplication = this;
				result += detail.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (Welririx.CDR.PlanCopy copy in Application.PlanCopies)
			{
				copy.Application = Application;
				result += copy.AddPlanCopy();
				if (result.HasFailed) return result;
			}
			foreach (ApplicationAttachment attachment in Application.ApplicationAttachments)
			{
				attachment.SetReference("Application", Application);
				result += attachment.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (ApplicationProperty property in Application.ApplicationProperties)
			{
				property.SetReference("Application", Application);
				result += property.AddRow();
				if (result.HasFailed) return result;
			}
			return result;
		}
		#endregion
	}
}
