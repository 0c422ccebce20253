using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.Resources;
using Welririx.AssetManagement;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// The part an applicant plays on a building application (applicanttype as an integer).
	/// </summary>
	public enum BuildingApplicantType
	{
		None = 0,
		Owner = 1,
		Contact = 2,
		Contractor = 3,
		Builder = 5,
		ResponsibleParty = 6
	}

	/// <summary>The items of a building application's screens a type can set a rule on.</summary>
	public enum CDRConstraintControlEnum
	{
		Asset = 7
	}

	/// <summary>The rules a building application type sets on an item.</summary>
	public enum CDRConstraintsEnum
	{
		None = 0,
		Required = 24
	}

	/// <summary>
	/// A building application as a group add of project applications makes one from a project
	/// application (the building family is a module of its own: a licence opens it). Its own row
	/// holds its type, sites and job description; its application row its fees and group links.
	/// </summary>
	public partial interface IBuildingApplication : ICommonApplication
	{
		IApplicationType ApplicationType { get; }
		IApplicantCollection Applicants { get; }
		IAddress Address { get; }
		IParcel Parcel { get; }
		IPropertyInformation Property { get; }
		IAsset Asset { get; }
		IBuildingFloor BuildingFloor { get; }
		IBuildingRoom BuildingRoom { get; }
		double LinearFromFeet { get; set; }
		double LinearToFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToMeters { get; set; }
		string Location { get; set; }
		int NumberOfPages { get; set; }
		int BuildingArea { get; set; }
		Welririx.CDR.Project.IPriority Priority { get; }
		Welririx.CDR.Project.IWorkType WorkType { get; }
		Welririx.CDR.Project.IOccupancyType OccupancyType { get; }
		DateTime ApplicationDateTime { get; set; }
		DateTime COOIssuedDateTime { get; set; }
		DateTime FinalizedDateTime { get; set; }
		decimal CalculatedValuation { get; set; }
		decimal DeclaredValuation { get; set; }
		decimal ActualValuation { get; set; }
		IApplicationDetailCollection ApplicationDetails { get; }
		IValuationCollection Valuations { get; }
		Result FillPrimarySiteCurrentOwners();
		Result AddApplication();
		Result ProcessNextState();
	}

	public partial class BuildingApplication
	{
		#region Properties
		public IApplication Application { get { return Ref<IApplication>(); } }
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } }
		public IApplicantCollection Applicants { get { return Children<IApplicantCollection>(); } }
		public IAddress Address { get { return Ref<IAddress>(); } }
		public IParcel Parcel { get { return Ref<IParcel>(); } }
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } }
		public IAsset Asset { get { return Ref<IAsset>(); } }
		public IBuildingFloor BuildingFloor { get { return Ref<IBuildingFloor>(); } }
		public IBuildingRoom BuildingRoom { get { return Ref<IBuildingRoom>(); } }
		public double LinearFromFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearToFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearFromMeters { get { return Get<double>(); } set { Set(value); } }
		public double LinearToMeters { get { return Get<double>(); } set { Set(value); } }
		public string Location { get { return Get<string>(); } set { Set(value); } }
		public int NumberOfPages { get { return Get<int>(); } set { Set(value); } }
		public int BuildingArea { get { return Get<int>(); } set { Set(value); } }
		public Welririx.CDR.Project.IPriority Priority { get { return Ref<Welririx.CDR.Project.IPriority>(); } }
		public Welririx.CDR.Project.IWorkType WorkType { get { return Ref<Welririx.CDR.Project.IWorkType>(); } }
		public Welririx.CDR.Project.IOccupancyType OccupancyType { get { return Ref<Welririx.CDR.Project.IOccupancyType>(); } }
		public DateTime ApplicationDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime COOIssuedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime FinalizedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public decimal CalculatedValuation { get { return Get<decimal>(); } set { Set(value); } }
		public decimal DeclaredValuation { get { return Get<decimal>(); } set { Set(value); } }
		public decimal ActualValuation { get { return Get<decimal>(); } set { Set(value); } }
		public IApplicationDetailCollection ApplicationDetails { get { return Children<IApplicationDetailCollection>(); } }
		public IValuationCollection Valuations { get { return Children<IValuationCollection>(); } }
		#endregion

		#region As any application
		ICommonApplicationType ICommonApplication.CommonApplicationType { get { return ApplicationType; } }
		IComponentCollection ICommonApplication.ContactLinks { get { return Applicants; } }

		/// <summary>The first applicant marked primary; no data found, and null, when none is.</summary>
		public Result GetPrimaryApplicant(ref ICommonApplicant applicant)
		{
			applicant = null;
			foreach (IApplicant a in Applicants)
			{
				if (!a.IsPrimaryApplicant) continue;
				applicant = a;
				return Result.Success;
			}
			return Result.NoDataFound;
		}
		#endregion

		#region Business methods
		/// <summary>
		/// Adds the current owners of the primary site's property (table propertyowner) as owner
		/// applicants; the first becomes the primary applicant when there is none.
		/// </summary>
		public Result FillPrimarySiteCurrentOwners()
		{
			int propertyKey = Property.PropertyKey;
			if (propertyKey <= 1 && Parcel.ParcelKey > 1) propertyKey = Converter.CastToInt(Database.Scalar("SELECT propertykey FROM parcel WHERE parcelkey = @p0", Parcel.ParcelKey));
			if (propertyKey <= 1 && Address.AddressKey > 1)
				propertyKey = Converter.CastToInt(Database.Scalar("SELECT p.propertykey FROM address a JOIN parcel p ON p.parcelkey = a.parcelkey WHERE a.addresskey = @p0", Address.AddressKey));
			if (propertyKey <= 1) return Result.Success;
			bool hasPrimary = false;
			foreach (IApplicant a in Applicants) hasPrimary |= a.IsPrimaryApplicant;
			System.Data.DataTable owners = Database.Query("SELECT contactkey FROM propertyowner WHERE propertykey = @p0 ORDER BY propertyownerkey", propertyKey);
			foreach (System.Data.DataRow row in owners.Rows)
			{
				IApplicant owner = (IApplicant)ServerApplication.NewComponent(typeof(IApplicant), CurrentUser);
				owner.Contact.ContactKey = Convert.ToInt32(row[0]);
				owner.ApplicantType = BuildingApplicantType.Owner;
				owner.IsPrimaryApplicant = !hasPrimary;
				hasPrimary = true;
				Applicants.Add(owner);
			}
			return Result.Success;
		}

		/// <summary>
		/// Saves the new application in one transaction: its application row (building family),
		/// its own row, its applicants, details and valuations, and the bonds and attachments of
		/// its application row.
		/// </summary>
		public Result AddApplication()
		{
			if (ApplicationType.ApplicationTypeKey <= 1) return new Result(this, 2050, ResultSeverity.Error, "The application has no application type.");
			Result result = Database.BeginTransaction();
			if (result.HasFailed) return result;
			try
			{
				Application.CDRProductFamily = CDRProductFamily.Building;
				result = ((BusinessComponent)Application).AddRow();
				if (result.IsSuccess) result = Add();
				if (result.IsSuccess) result = SaveCollections();
				if (result.IsSuccess) result = ((Welririx.CDR.Application)Application).AddNewBonds();
				if (result.IsSuccess) result = ((Welririx.CDR.Application)Application).AddNewAttachments();
				if (result.HasFailed)
				{
					Database.RollBackTransaction();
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

		/// <summary>
		/// The process of building applications is the building module's: this program moves
		/// none on (no data found).
		/// </summary>
		public Result ProcessNextState()
		{
			return Result.NoDataFound;
		}
		#endregion
	}

	/// <summary>
	/// A type of building application: whether its primary applicant is the responsible account
	/// holder, the kind of account, what its billing account goes with.
	/// </summary>
	public interface IApplicationType : ICommonApplicationType
	{
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
		CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control);
	}

	/// <summary>
	/// Holds the ApplicationType column: a class cannot have a member of its own name.
	/// </summary>
	public abstract class ApplicationTypeColumns : BusinessComponent
	{
		/// <summary>The code of the type.</summary>
		public string ApplicationType { get { return Get<string>(); } set { Set(value); } }
	}

	[Table("buildingapplicationtype")]
	public class ApplicationType : ApplicationTypeColumns, IApplicationType
	{
		#region Properties
		public int ApplicationTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		public CDRRespAccountHolder RespAccountHolder { get { return Get<CDRRespAccountHolder>(); } set { Set(value); } }
		public short AccountType { get { return Get<short>(); } set { Set(value); } }
		public CDRAccountTypeConfiguration AccountTypeConfiguration { get { return Get<CDRAccountTypeConfiguration>(); } set { Set(value); } }
		#endregion

		/// <summary>The building module keeps the rules of its types: none is set here.</summary>
		public CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control)
		{
			return CDRConstraintsEnum.None;
		}
	}

	/// <summary>A party to a building application.</summary>
	public interface IApplicant : ICommonApplicant
	{
		int ApplicantKey { get; set; }
		IBuildingApplication BuildingApplication { get; }
		BuildingApplicantType ApplicantType { get; set; }
		Welririx.CDR.Project.ICapacity Capacity { get; }
		DateTime EffectiveDate { get; set; }
	}

	public interface IApplicantCollection : IComponentCollection
	{
		Result Add(IApplicant item);
	}

	[Table("buildingapplicant")]
	public class Applicant : BusinessComponent, IApplicant
	{
		#region Properties
		public int ApplicantKey { get { return Get<int>(); } set { Set(value); } }
		public IBuildingApplication BuildingApplication { get { return Ref<IBuildingApplication>(); } }
		public BuildingApplicantType ApplicantType { get { return Get<BuildingApplicantType>(); } set { Set(value); } }
		public bool IsPrimaryApplicant { get { return Get<bool>(); } set { Set(value); } }
		public bool IsRespAccountHolder { get { return Get<bool>(); } set { Set(value); } }
		public IContact Contact { get { return Ref<IContact>(); } set { SetRef(value); } }
		public Welririx.CDR.Project.ICapacity Capacity { get { return Ref<Welririx.CDR.Project.ICapacity>(); } }
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		#region As any applicant
		[NotStored]
		public bool IsPrimary { get { return IsPrimaryApplicant; } set { IsPrimaryApplicant = value; } }

		ICommonApplication ICommonApplicant.CommonApplication
		{
			get { return BuildingApplication; }
			set { SetRef(value, "BuildingApplication"); }
		}

		/// <summary>The same contact in the same part.</summary>
		public bool CompareApplicant(ICommonApplicant other)
		{
			IApplicant applicant = other as IApplicant;
			return applicant != null && applicant.Contact.ContactKey == Contact.ContactKey && applicant.ApplicantType == ApplicantType;
		}
		#endregion
	}

	public class ApplicantCollection : ComponentCollection<Applicant>, IApplicantCollection
	{
		public Result Add(IApplicant item)
		{
			base.Add(item);
			return Result.Success;
		}
	}

	/// <summary>A detail of a building application.</summary>
	public interface IApplicationDetail : IComponent
	{
		int ApplicationDetailKey { get; set; }
		IBuildingApplication BuildingApplication { get; }
	}

	/// <summary>The details of a building application (filter ApplicationDetailKey: one of them).</summary>
	public interface IApplicationDetailCollection : IComponentCollection
	{
		int ApplicationDetailKey { get; set; }
	}

	/// <summary>The detail types of building applications (their details are copied by them).</summary>
	public interface IApplicationDetailTypeCollection : IComponentCollection
	{
	}

	[Table("buildingapplicationdetail")]
	public class ApplicationDetail : BusinessComponent, IApplicationDetail
	{
		public int ApplicationDetailKey { get { return Get<int>(); } set { Set(value); } }
		public IBuildingApplication BuildingApplication { get { return Ref<IBuildingApplication>(); } }
	}

	public class ApplicationDetailCollection : ComponentCollection<ApplicationDetail>, IApplicationDetailCollection
	{
		public int ApplicationDetailKey { get { return Filter<int>(); } set { SetFilter(value); } }
	}

	/// <summary>A valuation of the work of a building application.</summary>
	public interface IValuation : IComponent
	{
		int ValuationKey { get; set; }
		IBuildingApplication BuildingApplication { get; }
		Welririx.CDR.IValuationSetup ValuationSetup { get; set; }
		int BuildingArea { get; set; }
		decimal CalculatedValuation { get; set; }
	}

	public interface IValuationCollection : IComponentCollection
	{
	}

	[Table("buildingvaluation")]
	public class Valuation : BusinessComponent, IValuation
	{
		public int ValuationKey { get { return Get<int>(); } set { Set(value); } }
		public IBuildingApplication BuildingApplication { get { return Ref<IBuildingApplication>(); } }
		public Welririx.CDR.IValuationSetup ValuationSetup { get { return Ref<Welririx.CDR.IValuationSetup>(); } set { SetRef(value); } }
		public int BuildingArea { get { return Get<int>(); } set { Set(value); } }
		public decimal CalculatedValuation { get { return Get<decimal>(); } set { Set(value); } }
	}

	public class ValuationCollection : ComponentCollection<Valuation>, IValuationCollection
	{
	}
}
