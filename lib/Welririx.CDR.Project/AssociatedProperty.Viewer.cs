using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// How an associated site relates to the application's work (adjacent, access...).
	/// </summary>
	public partial interface ISiteRelationship : IComponent
	{
		int SiteRelationshipKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// The status of an associated site (active, inactive...).
	/// </summary>
	public partial interface ISiteStatus : IComponent
	{
		int SiteStatusKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// The kind of an associated site, how it relates to the work, from when to when, and where
	/// on a linear asset.
	/// </summary>
	public partial interface IAssociatedProperty
	{
		ApplicationSiteOption Type { get; set; }
		ISiteRelationship SiteRelationship { get; set; }
		ISiteStatus SiteStatus { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime EndDateTime { get; set; }
		string Comments { get; set; }
		double LinearFromFeet { get; set; }
		double LinearToFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToMeters { get; set; }
		Result Add();
		Result Update();
		Result DeleteAssociatedProperty();
	}

	/// <summary>
	/// The associated sites of an application: set ProjectApplication, then Load.
	/// </summary>
	public partial interface IAssociatedPropertyCollection
	{
		int ProjectApplication { get; set; }
	}

	public partial class SiteRelationship : BusinessComponent, ISiteRelationship
	{
		#region Properties
		public int SiteRelationshipKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public partial class SiteStatus : BusinessComponent, ISiteStatus
	{
		#region Properties
		public int SiteStatusKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public partial class AssociatedProperty
	{
		#region Properties
		public ApplicationSiteOption Type { get { return Get<ApplicationSiteOption>(); } set { Set(value); } }
		public ISiteRelationship SiteRelationship { get { return Ref<ISiteRelationship>(); } set { SetRef(value); } }
		public ISiteStatus SiteStatus { get { return Ref<ISiteStatus>(); } set { SetRef(value); } }
		public DateTime StartDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime EndDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		public double LinearFromFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearToFeet { get { return Get<double>(); } set { Set(value); } }
		public double LinearFromMeters { get { return Get<double>(); } set { Set(value); } }
		public double LinearToMeters { get { return Get<double>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>Saves the site as a new row of its application.</summary>
		public new Result Add()
		{
			if (ForeignKey("ProjectApplication") <= 1) return new Result(this, 2019, ResultSeverity.Error, "The site has no application.");
			Result result = BeforeSave();
			return result.HasFailed ? result : base.Add();
		}

		public new Result Update()
		{
			Result result = BeforeSave();
			return result.HasFailed ? result : base.Update();
		}

		public Result DeleteAssociatedProperty()
		{
			return Delete();
		}
		#endregion
	}

	public partial class AssociatedPropertyCollection
	{
		#region Filters
		/// <summary>The key of the application whose sites are loaded.</summary>
		public int ProjectApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
