using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The screen items a constraint governs. The value is kept in
	/// cdrconstraint.constraintcontroltype as an integer, so the numbers must not change.
	/// </summary>
	public enum CDRConstraintControlEnum
	{
		ActualPlanControl = 1,
		AppApplicantAdd = 2,
		AppSiteAssocAdd = 3,
		AppSiteLinkAdd = 4,
		ApplicationSite = 5,
		ApplicationType = 6,
		Asset = 7,
		AssociatedSites = 8,
		CONTROL_PLAN_PROJAPP_CHANGE_APPLICANT = 9,
		CalculatedAmount = 10,
		CalculatedValue = 11,
		ChangeApplicants = 12,
		CommentInfo = 13,
		Comments = 14,
		DeclaredValue = 15,
		EstimatedAmount = 16,
		EstimationTypeControl = 17,
		FirstRow = 18,
		MeasureUnitControl = 19,
		NamedPlaceControl = 20,
		NumberOfBuildings = 21,
		NumberOfProcessingSteps = 22,
		NumberPages = 23,
		NumberToIssuePermitTo = 24,
		NumberUnitsControl = 25,
		OccupancyType = 26,
		OccupancyTypeKey = 27,
		OccupationTypeControl = 28,
		PageCount = 29,
		ParcelSubdivision = 30,
		PhaseName = 31,
		PhaseNumber = 32,
		PrimarySite = 33,
		Priority = 34,
		PriorityControl = 35,
		PriorityKey = 36,
		ProjectChangeRelatedParties = 37,
		SiteInfo = 38,
		SizeDescription = 39,
		SizeUOM = 40,
		Subdivision = 41,
		SubdivisionInfo = 42,
		ThirdRow = 43,
		Units = 44,
		UnitsCount = 45,
		WorkClass = 46,
		WorkDescription = 47,
		WorkTypeControl = 48,
		WorkTypeKey = 49,
		cdrConstraintControlApplicantSection = 50,
		cdrConstraintControlJobDescriptionBuildingAreaSection = 51,
		cdrConstraintControlJobDescriptionCalculatedValuationSection = 52,
		cdrConstraintControlJobDescriptionCommentSection = 53,
		cdrConstraintControlJobDescriptionDeclaredValuationSection = 54,
		cdrConstraintControlJobDescriptionEstimateNameSection = 55,
		cdrConstraintControlJobDescriptionNoOfPagesSection = 56,
		cdrConstraintControlJobDescriptionNoOfProjectsSection = 57,
		cdrConstraintControlJobDescriptionOccTypeSection = 58,
		cdrConstraintControlJobDescriptionPhaseNumberSection = 59,
		cdrConstraintControlJobDescriptionPrioritySection = 60,
		cdrConstraintControlJobDescriptionProjectPhaseNameSection = 61,
		cdrConstraintControlJobDescriptionProjectSizeDescSection = 62,
		cdrConstraintControlJobDescriptionSubdivisionSection = 63,
		cdrConstraintControlJobDescriptionWorkTypeSection = 64,
		cdrConstraintControlSiteAssociatedSiteSection = 65,
		cdrConstraintControlSitePrimarySection = 66
	}

	/// <summary>
	/// What a constraint does to the item it governs. The value is kept in cdrconstraint.setting
	/// as an integer, so the numbers must not change.
	/// </summary>
	public enum CDRConstraintsEnum
	{
		None = 0,
		Raise = 1,
		Warning = 2,
		Block = 3,
		ALLOW_MODIFY_ONLY = 4,
		Active = 5,
		DISABLED = 6,
		DISPLAY_READONLY_ALLOW_VIEW = 7,
		DisplayOnly = 8,
		Editable = 9,
		HIDDEN = 10,
		Hidden = 11,
		Hide = 12,
		Inactive = 13,
		Invisible = 14,
		Mandatory = 15,
		MandatoryLinkedLocation = 16,
		No = 17,
		NoLinkedLocation = 18,
		NotVisible = 19,
		Off = 20,
		Optional = 21,
		REQUIRED = 22,
		ReadOnly = 23,
		Required = 24,
		SetDefaultOnly = 25,
		SetEnabled = 26,
		SetHidden = 27,
		SetReadOnly = 28,
		SetRequired = 29
	}

	/// <summary>
	/// A rule on a screen item of project applications at a milestone (a process state): e.g.
	/// whether applicants may be changed while the application is in that state.
	/// </summary>
	public partial interface IConstraint : IComponent
	{
		int ConstraintKey { get; set; }
		CDRConstraintControlEnum ConstraintControlType { get; set; }
		IProcessState Milestone { get; }
		CDRConstraintsEnum Setting { get; set; }
	}

	/// <summary>
	/// Kept in the table cdrconstraint: "constraint" is a reserved word of the database.
	/// </summary>
	[Table("cdrconstraint")]
	public partial class Constraint : BusinessComponent, IConstraint
	{
		#region Properties
		public int ConstraintKey { get { return Get<int>(); } set { Set(value); } }
		public CDRConstraintControlEnum ConstraintControlType { get { return Get<CDRConstraintControlEnum>(); } set { Set(value); } }
		/// <summary>
		/// The process state at which the constraint applies.
		/// </summary>
		public IProcessState Milestone { get { return Ref<IProcessState>(); } }
		public CDRConstraintsEnum Setting { get { return Get<CDRConstraintsEnum>(); } set { Set(value); } }
		#endregion
	}

	/// <summary>
	/// The constraints of a milestone: set Milestone to the process state key, then Load.
	/// </summary>
	public interface IConstraintCollection : IComponentCollection
	{
		int Milestone { get; set; }
	}

	public class ConstraintCollection : ComponentCollection<Constraint>, IConstraintCollection
	{
		#region Filters
		/// <summary>
		/// The key of the process state whose constraints are loaded.
		/// </summary>
		public int Milestone { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
