using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// What every project application shows, as the viewers of applications see it: its key,
	/// status, and the applications it is a child and a parent of.
	/// </summary>
	public partial interface IProjectApplicationBase : IComponent
	{
		int ProjectApplicationKey { get; set; }
		IProjectStatusCode ProjectApplicationStatus { get; }
		IParentChildRelationshipCollection ParentRelationships { get; }
		IParentChildRelationshipCollection ChildrenRelationships { get; }
	}

	/// <summary>
	/// The application as its viewer shows it: the job description's figures, the linear extent
	/// of an asset site, and its details, reviews, inspections, conditions, valuations, model
	/// homes, employees, event log and related applications.
	/// </summary>
	public partial interface IProjectApplication : IProjectApplicationBase, ICommonApplication
	{
		decimal DeclaredValuation { get; set; }
		decimal CalculatedValuation { get; set; }
		int BuildingArea { get; set; }
		int NumberOfPlans { get; set; }
		int NumberOfPages { get; set; }
		string WorkDescription { get; set; }
		ICharacteristicGroup ModelCharacteristicGroup { get; set; }
		double LinearFromFeet { get; set; }
		double LinearToFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToMeters { get; set; }
		IApplicationDetailCollection Details { get; }
		IReviewCollection Reviews { get; }
		IInspectionCollection Inspections { get; }
		IConditionCollection Conditions { get; }
		IPlanningConditionCollection PlanningConditions { get; }
		IValuationCollection Valuations { get; }
		IProjectModelCollection Models { get; }
		IProjectEmployeeCollection Employees { get; }
		ILogCollection Logs { get; }
		IProjectBuildingApplicationCollection BuildingApplications { get; }
		IAssociatedPropertyCollection AssociatedSites { get; }
		Result UpdateApplicationValuation();
		Result AddCondition(ICondition condition);
		Result UpdateCondition(ICondition condition);
		Result DeleteCondition(ICondition condition);
		Result VoidPayment(IFeePayment payment);
		Result isAssocPropADuplicate(IAssociatedProperty property);
		Result FillAssociatedProperties();
		Result GetNextProcessState(out IApplicationProcessState state);
		Welririx.CDR.IApplicant GetPrimaryApplicant();
	}

	public partial class ProjectApplication
	{
		#region Members
		private IParentChildRelationshipCollection m_parents;
		private IParentChildRelationshipCollection m_children;
		#endregion

		#region Job description
		/// <summary>The valuation the applicant declared.</summary>
		public decimal DeclaredValuation { get { return Get<decimal>(); } set { Set(value); } }
		/// <summary>The sum of the application's valuations (see UpdateApplicationValuation).</summary>
		public decimal CalculatedValuation { get { return Get<decimal>(); } set { Set(value); } }
		/// <summary>The area of the valuations that are figured by square footage.</summary>
		public int BuildingArea { get { return Get<int>(); } set { Set(value); } }
		public int NumberOfPlans { get { return Get<int>(); } set { Set(value); } }
		public int NumberOfPages { get { return Get<int>(); } set { Set(value); } }
		public string WorkDescription { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The characteristic group the application's model homes are described by.</summary>
		public ICharacteristicGroup ModelCharacteristicGroup { get { return Ref<ICharacteristicGroup>(); } set { SetRef(value); } }
		#endregion

		#region Asset site
		/// <summary>Where on a linear asset (a road) the work starts and ends.</summary>
		public double LinearFromFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearToFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearFromMeters { get { return Get<double>(); } set { Set(value); } }
		public double LinearToMeters { get { return Get<double>(); } set { Set(value); } }
		#endregion

		#region Collections
		public IApplicationDetailCollection Details { get { return Children<IApplicationDetailCollection>(); } }
		public IReviewCollection Reviews { get { return Children<IReviewCollection>(); } }
		public IInspectionCollection Inspections { get { return Children<IInspectionCollection>(); } }
		public IConditionCollection Conditions { get { return Children<IConditionCollection>(); } }
		public IPlanningConditionCollection PlanningConditions { get { return Children<IPlanningConditionCollection>(); } }
		public IValuationCollection Valuations { get { return Children<IValuationCollection>(); } }
		/// <summary>The model homes of the application; their options are under each model.</summary>
		public IProjectModelCollection Models { get { return Children<IProjectModelCollection>(); } }
		public IProjectEmployeeCollection Employees { get { return Children<IProjectEmployeeCollection>(); } }
		/// <summary>The event log of the application.</summary>
		public ILogCollection Logs { get { return Children<ILogCollection>(); } }
		public IProjectBuildingApplicationCollection BuildingApplications { get { return Children<IProjectBuildingApplicationCollection>(); } }

		/// <summary>The applications this one is a child of.</summary>
		[NotStored]
		public IParentChildRelationshipCollection ParentRelationships
		{
			get
			{
				if (m_parents == null) m_parents = Relationships(true);
				return m_parents;
			}
		}

		/// <summary>The applications this one is the parent of.</summary>
		[NotStored]
		public IParentChildRelationshipCollection ChildrenRelationships
		{
			get
			{
				if (m_children == null) m_children = Relationships(false);
				return m_children;
			}
		}

		private IParentChildRelationshipCollection Relationships(bool parents)
		{
			IParentChildRelationshipCollection coll = (IParentChildRelationshipCollection)ServerApplication.NewComponent(typeof(IParentChildRelationshipCollection), CurrentUser);
			if (parents) coll.ChildApplication = ProjectApplicationKey;
			else coll.ParentApplication = ProjectApplicationKey;
			if (ProjectApplicationKey > 1) coll.LoadByID();
			return coll;
		}

		/// <summary>The associated sites as the database has them now.</summary>
		[NotStored]
		public IAssociatedPropertyCollection AssociatedSites
		{
			get
			{
				IAssociatedPropertyCollection coll = (IAssociatedPropertyCollection)ServerApplication.NewComponent(typeof(IAssociatedPropertyCollection), CurrentUser);
				coll.ProjectApplication = ProjectApplicationKey;
				if (ProjectApplicationKey > 1) coll.Load();
				return coll;
			}
		}

		/// <summary>The links to planning applications as the database has them now (the viewer saves each at once).</summary>
		[NotStored]
		public IPlanningProjectApplicationCollection SavedPlanningLinks
		{
			get
			{
				IPlanningProjectApplicationCollection coll = (IPlanningProjectApplicationCollection)ServerApplication.NewComponent(typeof(IPlanningProjectApplicationCollection), CurrentUser);
				if (ProjectApplicationKey > 1) coll.LoadWhere("projectapplicationkey = @p0", ProjectApplicationKey);
				return coll;
			}
		}

		/// <summary>The application's type, as every family's applications have one.</summary>
		[NotStored]
		public ICommonApplicationType CommonApplicationType { get { return ApplicationType; } }
		#endregion

		public override Result Clear()
		{
			m_parents = null;
			m_children = null;
			return base.Clear();
		}

		#region Business methods
		/// <summary>Saves the valuation figures of the application.</summary>
		public Result UpdateApplicationValuation()
		{
			if (ProjectApplicationKey <= 1) return Result.NoDataFound;
			try
			{
				Database.Execute("UPDATE projectapplication SET calculatedvaluation = @p0, buildingarea = @p1 WHERE projectapplicationkey = @p2",
					new object[] { CalculatedValuation, BuildingArea, ProjectApplicationKey });
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>Adds a condition to the application.</summary>
		public Result AddCondition(ICondition condition)
		{
			if (ProjectApplicationKey <= 1) return Result.NoDataFound;
			condition.ProjectApplication = this;
			Result result = condition.AddCondition();
			if (result.IsSuccess) Conditions.Add(condition);
			return result;
		}

		public Result UpdateCondition(ICondition condition)
		{
			return condition.UpdateCondition();
		}

		/// <summary>Deletes a condition of the application.</summary>
		public Result DeleteCondition(ICondition condition)
		{
			Result result = condition.DeleteCondition();
			if (result.IsSuccess) ((ComponentCollection)Conditions).RemoveByKey(condition.ConditionKey);
			return result;
		}

		/// <summary>Voids a payment of the application: its status becomes Void.</summary>
		public Result VoidPayment(IFeePayment payment)
		{
			Result result = payment.LoadByKey();
			if (result.HasFailed || result.IsNoDataFound) return result;
			payment.PaymentStatus = PaymentStatus.Void;
			return payment.UpdateFeePayment();
		}

		/// <summary>
		/// Success when the application has an associated site of the same kind on the same
		/// address, parcel, property or asset (another one than the site itself); no data found
		/// when it has none.
		/// </summary>
		public Result isAssocPropADuplicate(IAssociatedProperty property)
		{
			foreach (IAssociatedProperty p in AssociatedSites)
			{
				if (p.AssociatedPropertyKey == property.AssociatedPropertyKey || p.Type != property.Type) continue;
				bool same = false;
				switch (p.Type)
				{
					case ApplicationSiteOption.Address: same = p.Address.AddressKey == property.Address.AddressKey; break;
					case ApplicationSiteOption.Parcel: same = p.Parcel.ParcelKey == property.Parcel.ParcelKey; break;
					case ApplicationSiteOption.Property: same = p.Property.PropertyKey == property.Property.PropertyKey; break;
					case ApplicationSiteOption.Asset: same = p.Asset.AssetKey == property.Asset.AssetKey && p.BuildingFloor.Key == property.BuildingFloor.Key && p.BuildingRoom.Key == property.BuildingRoom.Key; break;
				}
				if (same) return Result.Success;
			}
			return Result.NoDataFound;
		}

		/// <summary>
		/// Adds as linked associated sites the sites of the other applications on the same primary
		/// site (the one address, parcel or property the application has).
		/// </summary>
		public Result FillAssociatedProperties()
		{
			int primaries = (Address.AddressKey > 1 ? 1 : 0) + (Parcel.ParcelKey > 1 ? 1 : 0) + (Property.PropertyKey > 1 ? 1 : 0);
			if (primaries == 0) return new Result(this, 1, ResultSeverity.Error, "No primary sites found. Unable to load associated properties.");
			if (primaries > 1) return new Result(this, 1, ResultSeverity.Error, "More than one primary site found. Unable to load associated properties.");
			try
			{
				DataTable sites = Database.Query(
					"SELECT DISTINCT o.addresskey, o.parcelkey, o.propertykey FROM projectapplication o JOIN projectapplication p ON p.projectapplicationkey = @p0" +
					" WHERE o.projectapplicationkey <> p.projectapplicationkey AND (o.addresskey = p.addresskey OR o.parcelkey = p.parcelkey OR o.propertykey = p.propertykey)",
					ProjectApplicationKey);
				Result result = Result.Success;
				foreach (DataRow row in sites.Rows)
				{
					foreach (KeyValuePair<ApplicationSiteOption, string> kind in new Dictionary<ApplicationSiteOption, string> { { ApplicationSiteOption.Address, "addresskey" }, { ApplicationSiteOption.Parcel, "parcelkey" }, { ApplicationSiteOption.Property, "propertykey" } })
					{
						int key = Converter.CastToInt(row[kind.Value]);
						if (key <= 1) continue;
						IAssociatedProperty site = (IAssociatedProperty)ServerApplication.NewComponent(typeof(IAssociatedProperty), CurrentUser);
						site.ProjectApplication.ProjectApplicationKey = ProjectApplicationKey;
						site.Type = kind.Key;
						site.isLinkedLocation = true;
						if (kind.Key == ApplicationSiteOption.Address) site.Address.AddressKey = key;
						if (kind.Key == ApplicationSiteOption.Parcel) site.Parcel.ParcelKey = key;
						if (kind.Key == ApplicationSiteOption.Property) site.Property.PropertyKey = key;
						if (key == (kind.Key == ApplicationSiteOption.Address ? Address.AddressKey : kind.Key == ApplicationSiteOption.Parcel ? Parcel.ParcelKey : Property.PropertyKey)) continue;
						if (isAssocPropADuplicate(site).IsNoDataFound) result += site.Add();
					}
				}
				AssociatedProperties.Clear();
				AssociatedProperties.ProjectApplication = ProjectApplicationKey;
				AssociatedProperties.Load();
				return result;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// The next state of the application's process (see ProcessNextState); null when it is in
		/// the last one.
		/// </summary>
		public Result GetNextProcessState(out IApplicationProcessState state)
		{
			state = null;
			int typeKey = ForeignKey("ApplicationType");
			if (typeKey <= 1) return Result.NoDataFound;
			try
			{
				int current = ForeignKey("ProcessState");
				DataTable next = Database.Query(
					"SELECT n.processstatekey FROM processstate n LEFT JOIN processstate c ON c.processstatekey = @p1" +
					" WHERE n.applicationtypekey = @p0 AND n.sequencenumber > COALESCE(c.sequencenumber, -1) ORDER BY n.sequencenumber LIMIT 1", typeKey, current);
				if (next.Rows.Count == 0) return Result.NoDataFound;
				IProcessState ps = (IProcessState)ServerApplication.NewComponent(typeof(IProcessState), CurrentUser);
				ps.ProcessStateKey = Convert.ToInt32(next.Rows[0][0]);
				Result result = ps.LoadByKey();
				if (result.IsSuccess && !result.IsNoDataFound) state = ps;
				return result;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>The first applicant marked primary; null when none is.</summary>
		public Welririx.CDR.IApplicant GetPrimaryApplicant()
		{
			foreach (IApplicant applicant in Applicants)
			{
				if (applicant.IsPrimaryApplicant) return applicant;
			}
			return null;
		}
		#endregion
	}

	#region Project application collection
	/// <summary>
	/// Project applications found by a search.
	/// </summary>
	public partial interface IProjectApplicationCollection : IComponentCollection
	{
		IComponent this[int index] { get; }
		Result LoadByLinkedAssociatedAddress(DBOperativeCollection baseOps, DBOperativeCollection searchOps, DBOperativeCollection addressOps, DBOperativeCollection associatedOps, int maxRows);
	}

	public partial class ProjectApplicationCollection : ComponentCollection<ProjectApplication>, IProjectApplicationCollection
	{
		/// <summary>
		/// Loads the applications the criteria select (the base terms and the search terms
		/// together with the terms on the application's own address, or with the terms on its
		/// linked associated sites), in the order of their numbers, at most maxRows of them.
		/// </summary>
		public Result LoadByLinkedAssociatedAddress(DBOperativeCollection baseOps, DBOperativeCollection searchOps, DBOperativeCollection addressOps, DBOperativeCollection associatedOps, int maxRows)
		{
			try
			{
				DBOperativeCollection own = new DBOperativeCollection();
				own.Add(baseOps);
				own.Add(searchOps);
				if (addressOps != null && addressOps.Count > 0) own.Add(addressOps);
				System.Collections.ArrayList wheres = new System.Collections.ArrayList { own };
				if (associatedOps != null && associatedOps.Count > 0)
				{
					DBOperativeCollection linked = new DBOperativeCollection();
					linked.Add(baseOps);
					linked.Add(searchOps);
					linked.Add(associatedOps);
					wheres.Add(linked);
				}
				SqlBuilder builder = new SqlBuilder();
				builder.AddTableToQuery("CDR.Project", "ProjectApplication");
				List<object> parms = new List<object>();
				List<IDOperative> terms = new List<IDOperative>();
				foreach (DBOperativeCollection w in wheres) terms.Add(w);
				string keys = builder.BuildSelect(new List<string> { "ProjectApplication.ProjectApplicationKey", "ProjectApplication.ApplicationNumber" }, terms, true, UnionType.Union, parms);
				DataTable found = Database.Query("SELECT k.\"ProjectApplication.ProjectApplicationKey\" FROM (" + keys + ") k ORDER BY k.\"ProjectApplication.ApplicationNumber\" LIMIT " + maxRows, parms);
				List<string> list = new List<string>();
				List<object> keyParms = new List<object>();
				foreach (DataRow row in found.Rows)
				{
					list.Add("@p" + keyParms.Count);
					keyParms.Add(row[0]);
				}
				if (list.Count == 0)
				{
					Clear();
					return Result.Success;
				}
				Result result = LoadWhere("projectapplicationkey IN (" + String.Join(", ", list.ToArray()) + ")", keyParms.ToArray());
				m_items.Sort((a, b) => String.CompareOrdinal(((ProjectApplication)a).ApplicationNumber, ((ProjectApplication)b).ApplicationNumber));
				return result.IsNoDataFound ? Result.Success : result;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}
	}
	#endregion
}
