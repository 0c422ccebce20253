/*
 * Fills in a missing site for the project component stored under m_CDRProject, and reports whether
 * its application type has any detail types to collect when the application is started. It also
 * defines detail error codes, a validation error enumeration and an applicant test. Site filling
 * copies the address key, parcel ID and property ID from the associated planning application
 * first. The associated project is tried next, and only if the project still has no site after
 * that.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Common = Welririx.CDR.Common;
using Welririx.CDR;

using Welririx.CDR.Search;

using Welririx.Property;
using Welririx.CDR.Planning;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjectApplet
    /// </summary>
	public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess

	{
        // use the site of the associated planning or project application
        // where the project has no location of its own
        private Result LoadSiteRule()
        {
            Result result = Result.Success;
            // The project comes from the component list, so the applet must already have added it
            // under m_CDRProject; if it has not, no site is copied and no state flag is set.
            IProjectApplication theProj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            if (theProj != null)
            {
                // A site counts as missing only when all three parts are empty. That means an
                // address key of 1 or less, and a parcel ID and property ID that are each empty or
                // a single space.
                if (theProj.Address.AddressKey <= 1)
                {
                    if (theProj.Parcel.ParcelID.Length == 0 || theProj.Parcel.ParcelID == " ")
                    {
                        if (theProj.Property.PropertyID.Length == 0 || theProj.Property.PropertyID == " ")
                        {
                            // The state value must be present and greater than 1. For example,
                            // AssocPlanNo 42 with AddressKey 0, ParcelID " " and PropertyID ""
                            // loads planning application 42 and takes its site.
                            if (this.GetStateValue("AssocPlanNo") != null && (int)this.GetStateValue("AssocPlanNo") > 1)
                            {
                                IPlanningApplication thePlanning = (IPlanningApplication)base.NewComponent("Welririx.CDR.Planning.PlanningApplication");
                                if (thePlanning != null)
                                {
                                    thePlanning.PlanningApplicationKey = (int)this.GetStateValue("AssocPlanNo");
                                    thePlanning.LoadByKey();
                                    // All three site parts are overwritten together, even when the
                                    // planning application's own site is empty.
                                    theProj.Address.AddressKey = thePlanning.Address.AddressKey;
                                    theProj.Parcel.ParcelID = thePlanning.Parcel.ParcelID;
                                    theProj.Property.PropertyID = thePlanning.Property.PropertyID;
                                }
                            }
                        }
                    }
                }

                // This is checked again after the planning step. The associated project is used
                // only if the planning step did not run or copied an empty site.
                if (theProj.Address.AddressKey <= 1)
                {
                    if (theProj.Parcel.ParcelID.Length == 0 || theProj.Parcel.ParcelID == " ")
                    {
                        if (theProj.Property.PropertyID.Length == 0 || theProj.Property.PropertyID == " ")
                        {
                            if (this.GetStateValue("AssocProjNo") != null && (int)this.GetStateValue("AssocProjNo") > 1)
                            {
                                IProjectApplication theProject = (IProjectApplication)base.NewComponent("Welririx.CDR.Project.ProjectApplication");
                                if (theProject != null)
                                {
                                    theProject.ProjectApplicationKey = (int)this.GetStateValue("AssocProjNo");
                                    theProject.LoadByKey();
                                    theProj.Address.AddressKey = theProject.Address.AddressKey;
                                    theProj.Parcel.ParcelID = theProject.Parcel.ParcelID;
                                    theProj.Property.PropertyID = theProject.Property.PropertyID;
                                }
                            }
                        }
                    }
                }

                // This flag is set whenever the project component exists, whether or not any site
                // was copied.
                this.SaveStateValue("ProjPlanSwapSite", true);
            }
            // The result is never changed from Success.
            return result;
        }

        /// <summary>
        /// Checks to see if the created project has any StartDetails or not.
        /// </summary>
        private bool HasStartDetails()
        {
            IProjectApplication theProject = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            bool bHasStartDetails = false;
            if (theProject != null)
            {
                // The search stops at the first detail type that passes all three tests: shown in
                // start application, an initial or blank add-on process state, and effective.
                foreach (IApplicationDetailType theAppDetType in theProject.ApplicationType.ApplicationDetailTypes)
                {
                    if (theAppDetType.IsShownInStartApplication)
                    {
                        // A blank code (after Trim) is treated the same as an initial process
                        // state.
                        if (theAppDetType.AddOnProcessState.IsInitialProcessState || theAppDetType.AddOnProcessState.Code.Trim() == "")
                        {
                            if (theAppDetType.IsEffective)
                            {
                                bHasStartDetails = true;
                                break;
                            }
                        }
                    }
                }
            }
            // This is false when the project component is missing or its type has no qualifying
            // detail.
            return bHasStartDetails;
        }
		/// <summary>
		/// Numeric detail error codes 1 to 7, held as constants.
		/// </summary>
		private struct DetailErrors{
			public const int ParentCastError=1;
			public const int DetailCastError=2;
			public const int AgencyCreateError=3;
			public const int DetailCreateError=4;
			public const int DetailCollectionCreateError=5;
            public const int ProjectApplicationMissing = 6;
            public const int PlanCopyOperationFailed = 7;

		}
		/// <summary>
		/// Validation error numbers start at 1; ConstraintError is 9.
		/// </summary>
		public enum eValidationErrors
		{
            ApplicationTypeError = 1,
            ProjectNumberError = 2,
            PlanningNumberError = 3,
            PrimarySiteError = 4,
            AssociatedSiteError = 5,
            ApplicantError = 6,
            InvalidJobEstimationError=7,
            ConstraintError=9,
            ValueError=10,
            AgencyError=11,
            ApplicationError=12
        }

        /// <summary>
        /// Returns the applicant's IsRespAccountHolder flag; its shape fits a
        /// Predicate&lt;IApplicant&gt;.
        /// </summary>
        private static bool TestRespAccountHolder(IApplicant item)
        {
            return item.IsRespAccountHolder;
        }

    }
}
