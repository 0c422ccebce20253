using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR.Building;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A new application a group add makes from a source application (job 10): it takes the
	/// source's sites, planning conditions, model homes, plan copies and family links; what it
	/// takes before it is saved is saved with it (AddApplication).
	/// </summary>
	public partial interface IProjectApplication
	{
		decimal ActualValuation { get; set; }
		Result CopySites(IComponent target, CDRProductFamily family, bool copyAssociatedSites);
		Result CopySites(IComponent target, CDRProductFamily family, bool copyAssociatedSites, bool associatedSitesOnly);
		Result GroupAppPlanningConditions(IProjectApplication source);
		Result GroupAddModelHomes(IProjectApplication source);
		Result GroupAddPlanCopies(IProjectApplication source);
		Result GroupAddParentChildLinks(ArrayList parentKeys, ArrayList childKeys);
	}

	/// <summary>
	/// The older names of the table (PROJAPPL) and key (APPROJKEY) of project applications: the
	/// applications popup orders its results by them.
	/// </summary>
	[OldTableName("PROJAPPL", Key = "APPROJKEY")]
	public partial class ProjectApplication
	{
		#region Properties
		/// <summary>The valuation the work turned out to have.</summary>
		public decimal ActualValuation { get { return Get<decimal>(); } set { Set(value); } }
		#endregion

		#region Sites
		public Result CopySites(IComponent target, CDRProductFamily family, bool copyAssociatedSites)
		{
			return CopySites(target, family, copyAssociatedSites, false);
		}

		/// <summary>
		/// Gives the target (a project or building application of that family) this application's
		/// primary site, unless associatedSitesOnly: the address, parcel, property and asset (with
		/// its floor, room and place on a linear asset) this one has (a key of 1 or less: none, so
		/// the target keeps its own). With copyAssociatedSites a project application also gets a
		/// copy of each associated site of this one.
		/// </summary>
		public Result CopySites(IComponent target, CDRProductFamily family, bool copyAssociatedSites, bool associatedSitesOnly)
		{
			IProjectApplication project = target as IProjectApplication;
			IBuildingApplication building = target as IBuildingApplication;
			if (project == null && building == null) return new Result(this, 2060, ResultSeverity.Error, "Sites can only be copied to a project or building application.");
			if (!associatedSitesOnly)
			{
				if (project != null) CopyPrimarySite(project);
				else CopyPrimarySite(building);
			}
			if (copyAssociatedSites && project != null && family == CDRProductFamily.Project)
			{
				foreach (IAssociatedProperty site in AssociatedProperties)
				{
					AssociatedProperty copy = (AssociatedProperty)ServerApplication.NewComponent(typeof(IAssociatedProperty), CurrentUser);
					copy.Type = site.Type;
					copy.isLinkedLocation = site.isLinkedLocation;
					if (site.Address.AddressKey > 1) copy.Address.AddressKey = site.Address.AddressKey;
					if (site.Parcel.ParcelKey > 1) copy.Parcel.ParcelKey = site.Parcel.ParcelKey;
					if (site.Property.PropertyKey > 1) copy.Property.PropertyKey = site.Property.PropertyKey;
					if (site.Asset.AssetKey > 1) copy.Asset.AssetKey = site.Asset.AssetKey;
					if (site.BuildingFloor.FloorDetailKey > 1) copy.BuildingFloor.FloorDetailKey = site.BuildingFloor.FloorDetailKey;
					if (site.BuildingRoom.RoomDetailKey > 1) copy.BuildingRoom.RoomDetailKey = site.BuildingRoom.RoomDetailKey;
					copy.SiteRelationship.Code = site.SiteRelationship.Code;
					copy.SiteStatus.Code = site.SiteStatus.Code;
					copy.StartDateTime = site.StartDateTime;
					copy.EndDateTime = site.EndDateTime;
					copy.Comments = site.Comments;
					copy.LinearFromFeet = site.LinearFromFeet;
					copy.LinearToFeet = site.LinearToFeet;
					copy.LinearFromMeters = site.LinearFromMeters;
					copy.LinearToMeters = site.LinearToMeters;
					project.AssociatedProperties.Add(copy);
				}
			}
			return Result.Success;
		}

		private void CopyPrimarySite(IProjectApplication target)
		{
			if (Address.AddressKey > 1) target.Address.AddressKey = Address.AddressKey;
			if (Parcel.ParcelKey > 1) target.Parcel.ParcelKey = Parcel.ParcelKey;
			if (Property.PropertyKey > 1) target.Property.PropertyKey = Property.PropertyKey;
			if (Asset.AssetKey > 1)
			{
				target.Asset.AssetKey = Asset.AssetKey;
				target.BuildingFloor.FloorDetailKey = BuildingFloor.FloorDetailKey;
				target.BuildingRoom.RoomDetailKey = BuildingRoom.RoomDetailKey;
				target.LinearFromFeet = LinearFromFeet;
				target.LinearToFeet = LinearToFeet;
				target.LinearFromMeters = LinearFromMeters;
				target.LinearToMeters = LinearToMeters;
			}
		}

		private void CopyPrimarySite(IBuildingApplication target)
		{
			if (Address.AddressKey > 1) target.Address.AddressKey = Address.AddressKey;
			if (Parcel.ParcelKey > 1) target.Parcel.ParcelKey = Parcel.ParcelKey;
			if (Property.PropertyKey > 1) target.Property.PropertyKey = Property.PropertyKey;
			if (Asset.AssetKey > 1)
			{
				target.Asset.AssetKey = Asset.AssetKey;
				target.BuildingFloor.FloorDetailKey = BuildingFloor.FloorDetailKey;
				target.BuildingRoom.RoomDetailKey = BuildingRoom.RoomDetailKey;
				target.LinearFromFeet = LinearFromFeet;
				target.LinearToFeet = LinearToFeet;
				target.LinearFromMeters = LinearFromMeters;
				target.LinearToMeters = LinearToMeters;
			}
		}
		#endregion

		#region What a group add copies
		/// <summary>A copy of each planning condition of the source (its text, status and planning application).</summary>
		public Result GroupAppPlanningConditions(IProjectApplication source)
		{
			foreach (IPlanningCondition condition in source.PlanningConditions)
			{
				PlanningCondition copy = (PlanningCondition)ServerApplication.NewComponent(typeof(IPlanningCondition), CurrentUser);
				Result result = copy.CopyFrom(condition);
				if (result.HasFailed) return result;
				copy.Key = 0;
				PlanningConditions.Add(copy);
			}
			return Result.Success;
		}

		/// <summary>
		/// A copy of each model home of the source, with the values of its characteristics and a
		/// copy of each of its options.
		/// </summary>
		public Result GroupAddModelHomes(IProjectApplication source)
		{
			Result result = Result.Success;
			foreach (ProjectModel model in source.Models)
			{
				if (model.ParentModel.ProjectModelKey > 1) continue;
				ProjectModel copy = CopyModel(model, ref result);
				if (result.HasFailed) return result;
				foreach (ProjectModel option in model.Options)
				{
					copy.Options.Add(CopyModel(option, ref result));
					if (result.HasFailed) return result;
				}
				Models.Add(copy);
			}
			return result;
		}

		private ProjectModel CopyModel(ProjectModel model, ref Result result)
		{
			ProjectModel copy = (ProjectModel)ServerApplication.NewComponent(typeof(IProjectModel), CurrentUser);
			result += copy.CopyFrom(model);
			copy.Key = 0;
			foreach (ProjectModelCharacteristic value in model.ProjectModelCharacteristics)
			{
				ProjectModelCharacteristic valueCopy = (ProjectModelCharacteristic)ServerApplication.NewComponent(typeof(IProjectModelCharacteristic), CurrentUser);
				result += valueCopy.CopyFrom(value);
				valueCopy.Key = 0;
				copy.ProjectModelCharacteristics.Add(valueCopy);
			}
			return copy;
		}

		/// <summary>A copy of each plan copy of the source (with its own common part).</summary>
		public Result GroupAddPlanCopies(IProjectApplication source)
		{
			foreach (IPlanCopy planCopy in source.Application.PlanCopies)
			{
				PlanCopy copy = (PlanCopy)ServerApplication.NewComponent(typeof(IPlanCopy), CurrentUser);
				Result result = ((BusinessComponent)copy.CommonPlanCopy).CopyFrom(planCopy.CommonPlanCopy);
				if (result.HasFailed) return result;
				copy.CommonPlanCopy.Key = 0;
				Application.PlanCopies.Add(copy);
			}
			return Result.Success;
		}

		/// <summary>
		/// Links the saved application to the parents and the children of the keys (those of the
		/// source): it comes under each parent, and each child comes under it.
		/// </summary>
		public Result GroupAddParentChildLinks(ArrayList parentKeys, ArrayList childKeys)
		{
			if (ProjectApplicationKey <= 1) return new Result(this, 2061, ResultSeverity.Error, "The application is not saved yet.");
			Result result = Result.Success;
			foreach (object parent in parentKeys ?? new ArrayList())
			{
				result += AddLink(Converter.CastToInt(parent), ProjectApplicationKey);
				if (result.HasFailed) return result;
			}
			foreach (object child in childKeys ?? new ArrayList())
			{
				result += AddLink(ProjectApplicationKey, Converter.CastToInt(child));
				if (result.HasFailed) return result;
			}
			return result;
		}

		private Result AddLink(int parentKey, int childKey)
		{
			if (parentKey <= 1 || childKey <= 1) return Result.Success;
			IParentChildRelationship link = (IParentChildRelationship)ServerApplication.NewComponent(typeof(IParentChildRelationship), CurrentUser);
			link.ParentApplication.ProjectApplicationKey = parentKey;
			link.ChildApplication.ProjectApplicationKey = childKey;
			return link.AddParentChildRelationship();
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the application's row; a new application then saves what a group add copied to
		/// it (valuations, planning conditions, model homes with their options, bonds), each
		/// item not saved yet as a new row of the application.
		/// </summary>
		protected override Result Add()
		{
			Result result = base.Add();
			if (result.HasFailed) return result;
			foreach (Valuation valuation in Valuations)
			{
				if (valuation.Key > 1) continue;
				valuation.SetReference("ProjectApplication", this);
				result += valuation.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (PlanningCondition condition in PlanningConditions)
			{
				if (condition.Key > 1) continue;
				condition.SetReference("ProjectApplication", this);
				result += condition.AddRow();
				if (result.HasFailed) return result;
			}
			foreach (ProjectModel model in Models)
			{
				if (model.Key > 1) continue;
				result += AddModel(model, null);
				if (result.HasFailed) return result;
			}
			return result + ((Welririx.CDR.Application)Application).AddNewBonds();
		}

		private Result AddModel(ProjectModel model, ProjectModel parent)
		{
			model.ProjectApplication = this;
			model.SetReference("ParentModel", parent);
			Result result = model.AddRow();
			foreach (ProjectModelCharacteristic value in model.ProjectModelCharacteristics)
			{
				if (result.HasFailed) return result;
				value.ProjectModel = model;
				result += value.AddRow();
			}
			foreach (ProjectModel option in model.Options)
			{
				if (result.HasFailed) return result;
				result += AddModel(option, model);
			}
			return result;
		}
		#endregion
	}

	/// <summary>
	/// A change made to each application of a collection in one transaction (the links of a
	/// group to its parent): begun, committed and rolled back by name, as a component's.
	/// </summary>
	public partial interface IProjectApplicationCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	/// <summary>
	/// The sites a group add enters, one new application each, taken by their place in the list.
	/// </summary>
	public partial interface IAssociatedPropertyCollection
	{
		IAssociatedProperty this[int index] { get; }
	}

	public partial class AssociatedPropertyCollection
	{
		IAssociatedProperty IAssociatedPropertyCollection.this[int index] { get { return (IAssociatedProperty)m_items[index]; } }
	}

	/// <summary>
	/// The applicants of a source application given to a new one: copies, with or without their
	/// keys.
	/// </summary>
	public partial interface IApplicantCollection
	{
		Result CopyFrom(IComponentCollection other, bool copyKeys);
	}

	public partial class ApplicantCollection
	{
		public Result CopyFrom(IComponentCollection other, bool copyKeys)
		{
			if (other == null) return Result.NoDataFound;
			Result result = Result.Success;
			foreach (IApplicant applicant in other)
			{
				IApplicant copy = (IApplicant)ServerApplication.NewComponent(typeof(IApplicant), CurrentUser);
				result += copy.CopyFrom(applicant, copyKeys);
				if (result.HasFailed) return result;
				Add(copy);
			}
			return result;
		}
	}

	/// <summary>A valuation of a source application given to a new one.</summary>
	public partial interface IValuation
	{
		Result CopyFrom(IValuation other, bool copyKey);
	}

	public partial class Valuation
	{
		/// <summary>Takes the values of another valuation, with or without its key.</summary>
		public Result CopyFrom(IValuation other, bool copyKey)
		{
			Result result = base.CopyFrom(other);
			if (!copyKey) Key = 0;
			return result;
		}
	}

	/// <summary>
	/// The rule an application type sets on an item of the start of its applications (the
	/// constraints of the type, table cdrconstraint).
	/// </summary>
	public partial interface IApplicationType
	{
		CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control);
	}

	public partial class ApplicationType
	{
		/// <summary>The setting of the type's constraint on the item; None without one.</summary>
		public CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control)
		{
			if (ApplicationTypeKey <= 1) return CDRConstraintsEnum.None;
			object setting = Database.Scalar("SELECT setting FROM cdrconstraint WHERE applicationtypekeykey = @p0 AND constraintcontroltype = @p1 ORDER BY constraintkey LIMIT 1",
				ApplicationTypeKey, (int)control);
			return setting == null || setting is DBNull ? CDRConstraintsEnum.None : (CDRConstraintsEnum)Convert.ToInt32(setting);
		}
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>The details of an application, or one of them (filter ApplicationDetailKey).</summary>
	public partial interface IApplicationDetailCollection
	{
		int ApplicationDetailKey { get; set; }
	}

	public partial class ApplicationDetailCollection
	{
		public int ApplicationDetailKey { get { return Filter<int>(); } set { SetFilter(value); } }
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A site a group add is given (by the site select or the map): it refers to its site by
	/// the key it was given, without loading it (AutoLoad off).
	/// </summary>
	public partial interface IAssociatedProperty
	{
		bool AutoLoad { get; set; }
		string SiteName { get; }
	}

	public partial class AssociatedProperty
	{
		/// <summary>
		/// The site in words, read from the row of its key (a site given by its key alone is not
		/// loaded): the full address, the parcel ID, the property ID or the asset ID.
		/// </summary>
		[NotStored]
		public string SiteName
		{
			get
			{
				if (Address.AddressKey > 1) return Name("SELECT fulladdress FROM address WHERE addresskey = @p0", Address.AddressKey);
				if (Parcel.ParcelKey > 1) return Name("SELECT parcelid FROM parcel WHERE parcelkey = @p0", Parcel.ParcelKey);
				if (Property.PropertyKey > 1) return Name("SELECT propertyid FROM propertyinformation WHERE propertykey = @p0", Property.PropertyKey);
				if (Asset.AssetKey > 1) return Name("SELECT assetid FROM asset WHERE assetkey = @p0", Asset.AssetKey);
				return "";
			}
		}

		private static string Name(string sql, int key)
		{
			return Converter.CastToString(Database.Scalar(sql, key));
		}
	}
}
