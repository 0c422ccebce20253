using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Property;
using Welririx.AssetManagement;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A project application (a permit application: building, electrical...): its number, type,
	/// status and process state, its site (address, parcel, property, asset with floor and room),
	/// its applicants and further sites, its job description and the dates of its life.
	/// </summary>
	public partial interface IProjectApplication : IComponent
	{
		int ProjectApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
		IApplicationType ApplicationType { get; set; }
		IProjectStatusCode ProjectApplicationStatus { get; }
		IProcessState ProcessState { get; }
		IApplication Application { get; }
		IAddress Address { get; set; }
		IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IAsset Asset { get; set; }
		IBuildingFloor BuildingFloor { get; }
		IBuildingRoom BuildingRoom { get; }
		string Location { get; set; }
		string ProjectPhaseName { get; set; }
		IWorkType WorkType { get; set; }
		IOccupancyType OccupancyType { get; set; }
		IPriority Priority { get; set; }
		ISubDivision SubDivision { get; set; }
		DateTime ApplicationDateTime { get; set; }
		DateTime ApprovedDateTime { get; set; }
		DateTime TempCOOIssuedDateTime { get; set; }
		DateTime COOIssuedDateTime { get; set; }
		DateTime FinalizedDateTime { get; set; }
		DateTime ExpireDateTime { get; set; }
		IApplicantCollection Applicants { get; }
		IAssociatedPropertyCollection AssociatedProperties { get; }
		IPlanningProjectApplicationCollection PlanningProjectApplications { get; }
		Result ProcessNextState();
		Result DeleteApplication();
	}

	public partial class ProjectApplication : BusinessComponent, IProjectApplication
	{
		#region Constants
		/// <summary>
		/// The code of the result of a delete the database refuses (rows of other tables, such
		/// as payments, still point at the application).
		/// </summary>
		public const long DeleteRefused = 6012;

		/// <summary>
		/// The rows that belong to an application and point at it (besides its collections and
		/// group links), deleted with it: @p0 is its key, @p1 the key of its application row. Its
		/// fees, payments, deposits and bonds are not among them.
		/// </summary>
		private static readonly string[] m_belongingRows = {
			"DELETE FROM applicationdetail WHERE projectapplicationkey = @p0",
			"DELETE FROM parentchildrelationship WHERE parentapplicationkey = @p0 OR childapplicationkey = @p0",
			"DELETE FROM projectbuildingapplication WHERE projectapplicationkey = @p0",
			"DELETE FROM projectmodel WHERE projectapplicationkey = @p0",
			"DELETE FROM log WHERE projectapplicationkey = @p0",
			"DELETE FROM valuation WHERE projectapplicationkey = @p0",
			"DELETE FROM projectemployee WHERE projectapplicationkey = @p0",
			"DELETE FROM projectcondition WHERE projectapplicationkey = @p0",
			"DELETE FROM planningconditionlogentry WHERE planningconditionkey IN (SELECT planningconditionkey FROM planningcondition WHERE projectapplicationkey = @p0)",
			"DELETE FROM planningcondition WHERE projectapplicationkey = @p0",
			"DELETE FROM review WHERE projectapplicationkey = @p0",
			"DELETE FROM inspection WHERE projectapplicationkey = @p0",
			"DELETE FROM applicantlicensecheck WHERE projectapplicationkey = @p0",
			"WITH c AS (DELETE FROM plancopy WHERE applicationkey = @p1 RETURNING commonplancopykey) DELETE FROM commonplancopy WHERE commonplancopykey IN (SELECT commonplancopykey FROM c)",
			"DELETE FROM applicationattachment WHERE applicationkey = @p1",
			"DELETE FROM applicationproperty WHERE applicationkey = @p1",
			"DELETE FROM applicationrelatedlink WHERE application1key = @p1 OR application2key = @p1"
		};
		#endregion

		#region Properties
		public int ProjectApplicationKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The number the application is known by, e.g. BLD-2026-0001.
		/// </summary>
		public string ApplicationNumber { get { return Get<string>(); } set { Set(value); } }
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } set { SetRef(value); } }
		public IProjectStatusCode ProjectApplicationStatus { get { return Ref<IProjectStatusCode>(); } }
		/// <summary>
		/// The milestone the application has reached in its type's process.
		/// </summary>
		public IProcessState ProcessState { get { return Ref<IProcessState>(); } }
		/// <summary>
		/// The application row that fees and group links point at.
		/// </summary>
		public IApplication Application { get { return Ref<IApplication>(); } }
		#endregion

		#region Site
		public IAddress Address { get { return Ref<IAddress>(); } set { SetRef(value); } }
		public IParcel Parcel { get { return Ref<IParcel>(); } set { SetRef(value); } }
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } set { SetRef(value); } }
		public IAsset Asset { get { return Ref<IAsset>(); } set { SetRef(value); } }
		public IBuildingFloor BuildingFloor { get { return Ref<IBuildingFloor>(); } }
		public IBuildingRoom BuildingRoom { get { return Ref<IBuildingRoom>(); } }
		/// <summary>
		/// Where on the site the work is, in words.
		/// </summary>
		public string Location { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Job description
		/// <summary>
		/// The project (or phase) name.
		/// </summary>
		public string ProjectPhaseName { get { return Get<string>(); } set { Set(value); } }
		public IWorkType WorkType { get { return Ref<IWorkType>(); } set { SetRef(value); } }
		public IOccupancyType OccupancyType { get { return Ref<IOccupancyType>(); } set { SetRef(value); } }
		public IPriority Priority { get { return Ref<IPriority>(); } set { SetRef(value); } }
		/// <summary>
		/// The plan/subdivision the site lies in.
		/// </summary>
		public ISubDivision SubDivision { get { return Ref<ISubDivision>(); } set { SetRef(value); } }
		#endregion

		#region Dates
		/// <summary>
		/// When the application was processed (taken in).
		/// </summary>
		public DateTime ApplicationDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ApprovedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>
		/// When the temporary certificate of occupancy was issued.
		/// </summary>
		public DateTime TempCOOIssuedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>
		/// When the certificate of occupancy was issued.
		/// </summary>
		public DateTime COOIssuedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime FinalizedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ExpireDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		#region Collections
		public IApplicantCollection Applicants { get { return Children<IApplicantCollection>(); } }
		public IAssociatedPropertyCollection AssociatedProperties { get { return Children<IAssociatedPropertyCollection>(); } }
		/// <summary>
		/// The links to the planning applications the application comes under.
		/// </summary>
		public IPlanningProjectApplicationCollection PlanningProjectApplications { get { return Children<IPlanningProjectApplicationCollection>(); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Moves the application on in its type's process: with no state yet, to the first one; at
		/// a state, to the next (the state of the same type with the next higher sequence number)
		/// once it passes every effective status check of its state (a state with none is left
		/// only by a change of status and milestone or a supervisor's override). The application
		/// gets the status the new state names, and the change is logged. No data found when it
		/// does not move (checks not passed, or already in the last state).
		/// </summary>
		public Result ProcessNextState()
		{
			if (ProjectApplicationKey <= 1) return Result.NoDataFound;
			int typeKey = ForeignKey("ApplicationType");
			if (typeKey <= 1) return new Result(this, 6010, ResultSeverity.Error, "Application " + ApplicationNumber + " has no application type.");
			try
			{
				// The state the application is at as saved: the component may show an older one.
				int current = Converter.CastToInt(Database.Scalar("SELECT processstatekey FROM projectapplication WHERE projectapplicationkey = @p0", ProjectApplicationKey));
				if (current > 1 && !PassesStatusChecks(current, typeKey)) return Result.NoDataFound;
				DataTable next;
				if (current > 1)
				{
					next = Database.Query(
						"SELECT n.processstatekey FROM processstate n JOIN processstate c ON c.processstatekey = @p1" +
						" WHERE n.applicationtypekey = @p0 AND n.sequencenumber > c.sequencenumber" +
						" ORDER BY n.sequencenumber LIMIT 1", typeKey, current);
				}
				else
				{
					next = Database.Query(
						"SELECT processstatekey FROM processstate WHERE applicationtypekey = @p0 ORDER BY sequencenumber LIMIT 1", typeKey);
				}
				if (next.Rows.Count == 0) return Result.NoDataFound;
				int key = ProjectApplicationKey;
				int stateKey = Convert.ToInt32(next.Rows[0][0]);
				int statusKey = Converter.CastToInt(Database.Scalar("SELECT projectapplicationstatuskey FROM processstate WHERE processstatekey = @p0", stateKey));
				return Database.InOneTransaction(delegate { return WriteStatusChange(key, statusKey, stateKey, "", CurrentUserName, null); });
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Deletes the application in one transaction: the rows of its collections (applicants,
		/// associated sites, planning links) and the other rows that belong to it (plan copies,
		/// parent and child links, details, models...; its status log goes with it), its own row,
		/// then its application row with its group links. An application row that has fees is
		/// kept with them, marked as deleted. When the database refuses (payments or deposits
		/// still point at the application), nothing is deleted and the result has code 6012 with
		/// the database's message.
		/// </summary>
		public Result DeleteApplication()
		{
			int key = ProjectApplicationKey;
			if (key <= 1) return Result.NoDataFound;
			int applicationKey = ForeignKey("Application");
			Result result = Database.BeginTransaction();
			if (result.HasFailed) return result;
			try
			{
				ComponentMeta meta = Meta;
				foreach (string collection in meta.Collections.Keys)
				{
					string parentColumn;
					Type item = meta.CollectionItemClass(collection, out parentColumn);
					Database.Execute("DELETE FROM " + ComponentMeta.For(item).Table + " WHERE " + parentColumn + " = @p0", new object[] { key });
				}
				foreach (string sql in m_belongingRows) Database.Execute(sql, new object[] { key, applicationKey });
				int n = Database.Execute("DELETE FROM " + meta.Table + " WHERE " + meta.KeyColumn + " = @p0", new object[] { key });
				if (n == 0)
				{
					Database.RollBackTransaction();
					return Result.NoDataFound;
				}
				if (applicationKey > 1)
				{
					Database.Execute("DELETE FROM " + ComponentMeta.For(typeof(ApplicationGroupLink)).Table + " WHERE applicationkey = @p0", new object[] { applicationKey });
					if (Converter.CastToInt(Database.Scalar("SELECT count(*) FROM fee WHERE applicationkey = @p0", applicationKey)) > 0)
						Database.Execute("UPDATE application SET isdeleted = true WHERE applicationkey = @p0", new object[] { applicationKey });
					else
						Database.Execute("DELETE FROM " + ComponentMeta.For(typeof(Welririx.CDR.Application)).Table + " WHERE applicationkey = @p0", new object[] { applicationKey });
				}
				return Database.CommitTransaction();
			}
			catch (Exception ex)
			{
				if (Database.InTransaction) Database.RollBackTransaction();
				return new Result(this, DeleteRefused, ResultSeverity.Error, ex.Message, ex);
			}
		}
		#endregion
	}
}
