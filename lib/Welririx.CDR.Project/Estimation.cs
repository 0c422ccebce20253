using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A unit an area is measured in (SQFT, SQM...).
	/// </summary>
	public partial interface IUnitOfMeasure : IComponent
	{
		int UnitOfMeasureKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public partial class UnitOfMeasure : BusinessComponent, IUnitOfMeasure
	{
		#region Properties
		public int UnitOfMeasureKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	/// <summary>
	/// A job estimation: a named valuation (of a model home, a standard job) whose figures a new
	/// application takes: its project name, area and unit, and valuation.
	/// </summary>
	public partial interface IEstimatedValuation : IComponent
	{
		int EstimatedValuationKey { get; set; }
		string Name { get; set; }
		IApplicationType ApplicationType { get; }
		string ProjectPhaseName { get; set; }
		int BuildingArea { get; set; }
		IUnitOfMeasure AreaSizeUnitOfMeasure { get; }
		decimal Valuation { get; set; }
		Result CopyEstimatedValuationDetails(IProjectApplication application);
	}

	/// <summary>
	/// The job estimations; Load with no filter loads them all.
	/// </summary>
	public partial interface IEstimatedValuationCollection : IComponentCollection
	{
	}

	public partial class EstimatedValuation : BusinessComponent, IEstimatedValuation
	{
		#region Properties
		public int EstimatedValuationKey { get { return Get<int>(); } set { Set(value); } }
		public string Name { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The application type the estimation is for; none: any.</summary>
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } }
		public string ProjectPhaseName { get { return Get<string>(); } set { Set(value); } }
		public int BuildingArea { get { return Get<int>(); } set { Set(value); } }
		public IUnitOfMeasure AreaSizeUnitOfMeasure { get { return Ref<IUnitOfMeasure>(); } }
		public decimal Valuation { get { return Get<decimal>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Puts the estimation's figures into the application: its project name (when it has
		/// one), its area with the unit, and its valuation as the calculated valuation.
		/// </summary>
		public Result CopyEstimatedValuationDetails(IProjectApplication application)
		{
			if (application == null) return Result.NoDataFound;
			if (!String.IsNullOrEmpty(ProjectPhaseName)) application.ProjectPhaseName = ProjectPhaseName;
			application.BuildingArea = BuildingArea;
			application.AreaSizeUnitOfMeasure.UnitOfMeasureKey = AreaSizeUnitOfMeasure.UnitOfMeasureKey;
			application.AreaSizeUnitOfMeasure.Code = AreaSizeUnitOfMeasure.Code;
			application.CalculatedValuation = Valuation;
			return Result.Success;
		}
		#endregion
	}

	public partial class EstimatedValuationCollection : ComponentCollection<EstimatedValuation>, IEstimatedValuationCollection
	{
	}
}
