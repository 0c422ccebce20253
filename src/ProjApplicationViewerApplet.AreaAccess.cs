/*
 * Sets up the fees, bonds, valuations, applicants and job description areas of a project
 * application viewer page from the current user's rights and the application's milestone
 * constraints. Each area method looks up the application by m_APPL in CompList and reads its type
 * name and status code. It then asks CurrentUser about one right under that type and one under
 * that status, and uses the answer to enable a link, set a grid's add, edit or delete flags, or
 * show or hide a control. The job description area uses GetConstraint instead, turning each
 * field's constraint for the current process state into a hidden or required field. Each method
 * returns a Result that collects the outcome of the calls added into it with +=, and touches no
 * control when the application is not found.
 */
using System.Linq;

namespace Welririx.CDR.Project
{
 public partial class ProjApplicationViewerApplet : Welririx.CDR.ApplicationViewerBaseApplet
 {
   
   /// <summary>
   /// Every right check in this override names two paths: one under the application type and one
   /// under the status code. Links are switched with SetControlAttribute and grids get CanAdd,
   /// CanEdit or Visible. Only the template setup load and the hide command it may queue are added
   /// into the returned result.
   /// </summary>
   protected override Welririx.Core.Result SetAccessOnFeesArea() {
		// Nothing before the template setup step adds to result. That step therefore runs unless a
		// step added earlier in the block reports a failure.
		Welririx.Core.Result result = Welririx.Core.Result.Success;

		string applicationType = "";
		// Unlike the status code used below, the type string is only read when the application is
		// found. applicationType starts as "" rather than null, so the guard below also tests
		// the application itself.
		IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
		if (application != null)
		{
			// This name is spliced into every type-side path below. For a type named T, the
			// pay-fees check reads "CDR/Project/Application Types/T/Application/View
			// Application/View Fees/Pay Fees".
			applicationType = application.ApplicationType.ApplicationType;
		}

		// This tests both the application and the type string. Reaching the block with a null
		// application would fail at the first read of ProjectApplicationStatus.
		if (application != null && applicationType != null)
		{
			// With type T and status code S, the two paths are ".../Application Types/T/.../View
			// Fees/Pay Fees" and ".../View Fees/Pay Fees/Status/S". The variable pay is reused for
			// each link below, and each new check overwrites it before it is applied.
			bool pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Pay Fees",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Pay Fees/Status/" + application.ProjectApplicationStatus.Code);
			// The boolean from the check above goes straight into this link's InfoViewerEnabled
			// attribute, so each link follows its own right and no other.
			SetControlAttribute(GetDecoratedName("labelActFeesPayFeesLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Refund Fees",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Refund Fees/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelActFeesRefundFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			// If the fees grid is not on the page, its CanAdd and CanEdit are left as they were
			// and the rest of the method still runs.
			Welririx.UI.Web.Controls.Grid gFees = (Welririx.UI.Web.Controls.Grid)FindControl("gAllFees");

			if (gFees != null)
			{
				// HasAccess takes the path as separate segments. On the type side
				// m_COMPID_Application follows the type name, and on the status side it follows
				// "Status Codes". Adding needs both rights, and they are named differently: "Add"
				// on the type side and "Add Fees" on the status side.
				gFees.CanAdd = CurrentUser.HasAccess("CDR", "Project", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "Add")
					&& CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "Add Fees", "Status",
					application.ProjectApplicationStatus.Code);

				// Editing fee rows needs "Adjust Fees" under both the application type and the
				// current status code.
				gFees.CanEdit = CurrentUser.HasAccess("CDR", "Project", "Application Types", applicationType, m_COMPID_Application,
					"View Application", "View Fees", "Adjust Fees")
					&& CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "Adjust Fees", "Status",
					application.ProjectApplicationStatus.Code);
			}

			// The remaining links repeat the same pattern and differ only in the action segment
			// and the label they switch. Refund overpayment, transfer overpayment, recalculate,
			// waive, refund deposits, clear deposits, reverse payment and void payment are each
			// decided on their own.
			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Refund Overpayment",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Refund Overpayment/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelActFeesRefundOverpaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Transfer Overpayment",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Transfer Overpayment/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelActFeesTransferOverpaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Recalculate Fees",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Recalculate Fees/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelMaintRecalcFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Waive Fees",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Waive Fees/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelMaintWaiveFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Refund Deposits",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Refund Deposits/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelActFeesRefundDepositsLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Clear Deposits",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Clear Deposits/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelActFeesClearDepositsLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Reverse Payment",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Reverse Payment/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelReverseLastPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Void Payment",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Void Payment/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelVoidLastPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));

			//handle template setup action
			if (result.IsSuccess)
			{
				// The template setup component is created by its registered name for the current
				// user. If it cannot be created, the step is skipped and the confirm-payment link
				// keeps its visibility.
				ITemplateSetup tmpltSetup = (ITemplateSetup)Welririx.Core.ServerApplication.NewComponent(
					"Welririx.CDR.TemplateSetup", null, CurrentUser);

				if (tmpltSetup != null)
				{
					// Keying by the Project product family makes LoadByKey read the template setup
					// record for project applications. The load outcome is added into result.
					tmpltSetup.PrimaryKey = CDRProductFamily.Project;
					result += tmpltSetup.LoadByKey();

					// The link is hidden only when the load succeeded and actually found a record.
					// A missing record leaves the confirm-payment link visible.
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						// With automatic confirmation on, a page command is queued to set the
						// confirm-payment link's Visible attribute to false. The outcome of
						// queuing it is added into result.
						if (tmpltSetup.IsAutomaticConfirmationOn)
							result += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetControlAttribute(GetDecoratedName("labelConfirmPaymentLink"), "Visible", false));
					}
				}
			}

			// This sets InfoViewerEnabled, an attribute other than the Visible one queued above. A
			// hidden confirm-payment link still gets its enabled state from this right.
			pay = CurrentUser.HaveAccRight(@"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Fees/Confirm Payment",
				@"CDR/Project/Status Codes/Application/View Application/View Fees/Confirm Payment/Status/" + application.ProjectApplicationStatus.Code);
			SetControlAttribute(GetDecoratedName("labelConfirmPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", (pay));


			//fee transactions grid

			bool showGrid = false;
			// showGrid starts false for each grid, so a grid is hidden unless both the type-side
			// and status-side rights pass. The type-side path here repeats the segment "View Fee
			// Transactions" twice.
			Welririx.UI.Web.Controls.Grid grTransactions = (Welririx.UI.Web.Controls.Grid)FindControl(GetDecoratedName("gFeeTransactions"));
			if (grTransactions != null)
			{
				if (CurrentUser.HasAccess("CDR", "Project", "Application Types", applicationType, m_COMPID_Application,
					"View Application", "View Fees", "View Fee Transactions", "View Fee Transactions"))
				{
					if (CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Transactions", "Status", application.ProjectApplicationStatus.Code))
					{
						showGrid = true;
					}
				}

				// Visible is assigned in both cases, so a grid found on the page is actively
				// hidden when either right is missing.
				grTransactions.Visible = showGrid;
			}


			//deposits grid
			grTransactions = (Welririx.UI.Web.Controls.Grid)FindControl(GetDecoratedName("gDepositAccts"));
			// Resetting showGrid keeps a true from the transactions grid from leaking into the
			// deposits grid. The type-side path again ends with a repeated "View Fee Deposits"
			// segment.
			showGrid = false;
			if (grTransactions != null)
			{
				if (CurrentUser.HasAccess("CDR", "Project", "Application Types", applicationType, m_COMPID_Application,
					"View Application", "View Fees", "View Fee Deposits", "View Fee Deposits"))
				{
					if (CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Deposits", "Status", application.ProjectApplicationStatus.Code))
					{
						showGrid = true;
					}
				}

				grTransactions.Visible = showGrid;
			}

			//payments grid
			showGrid = false;
			// The payments grid follows the same two-step check, with "View Fee Payments" repeated
			// at the end of the type-side path.
			grTransactions = (Welririx.UI.Web.Controls.Grid)FindControl(GetDecoratedName("gFeePayments"));
			if (grTransactions != null)
			{
				if (CurrentUser.HasAccess("CDR", "Project", "Application Types", applicationType, m_COMPID_Application, 
					"View Application", "View Fees", "View Fee Payments", "View Fee Payments"))
				{
					if (CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Payments", "Status", application.ProjectApplicationStatus.Code))
					{
						showGrid = true;
					}
				}

				grTransactions.Visible = showGrid;
			}



			// At this point result holds Success unless the template setup load or the hide
			// command reported something else.
			return result;
		}

		// This line is reached when the application is missing or its type name is null. No
		// control has been touched, and the initial Success is returned.
		return result;
	}


    /// <summary>
    /// This method sets the access on Bonds Area
    /// </summary>
    /// <returns>Result</returns>
    private Welririx.Core.Result SetAccessOnBondsArea()
    {
        // Only the ShowControl call below adds into result. The grid flags are plain assignments.
        Welririx.Core.Result result = Welririx.Core.Result.Success;

        string applicationType = "";
        IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
        if (application != null)
        {
            applicationType = application.ApplicationType.ApplicationType;
        }

        // The status code is read only inside this block, after the application has been checked
        // for null.
        if (application != null && applicationType != null)
        {
            // Add, delete and visibility are set only when the bonds grid is found. Otherwise
            // nothing changes and Success is returned.
            Welririx.UI.Web.Controls.Grid grProjBond = (Welririx.UI.Web.Controls.Grid)FindControl(GetDecoratedName("grBonds"));
            if (grProjBond != null)
            {
                // The type-side and status-side paths both end in "Add", and the delete check
                // below mirrors this with "Delete".
                grProjBond.CanAdd = CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Bonds/Add",
                    @"CDR/Project/Status Codes/Application/View Application/View Bonds/Add/Status/" + application.ProjectApplicationStatus.Code);

                grProjBond.CanDelete = CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Bonds/Delete",
                    @"CDR/Project/Status Codes/Application/View Application/View Bonds/Delete/Status/" + application.ProjectApplicationStatus.Code);

                // Visibility is applied to the grid's "_Outer" wrapper rather than the grid
                // itself. The type-side action segment is "View Bonds", while the status-side one
                // is "View".
                result += ShowControl(GetDecoratedName("grBonds") + "_Outer", CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Bonds/View Bonds",
                    @"CDR/Project/Status Codes/Application/View Application/View Bonds/View/Status/" + application.ProjectApplicationStatus.Code));
            }
        }
        // The return value is Success unless ShowControl reported otherwise.
        return result;
    }


    /// <summary>
    /// This method sets the access on Valuation Area
    /// </summary>
    /// <returns>Result</returns>
    private Welririx.Core.Result SetAccessOnValuationsArea()
    {
        // The result is built the same way as for bonds: only the ShowControl outcome is added
        // into it.
        Welririx.Core.Result result = Welririx.Core.Result.Success;

        string applicationType = "";
        IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
        if (application != null)
        {
            applicationType = application.ApplicationType.ApplicationType;
        }

        if (application != null && applicationType != null)
        {
            // The grid that receives add, delete and edit rights is GDProjValuation0, and
            // visibility is applied to its wrapper. Visibility is only set
            // when GDProjValuation0 is found.
            Welririx.UI.Web.Controls.Grid grProjValuation = (Welririx.UI.Web.Controls.Grid)FindControl(GetDecoratedName("GDProjValuation0"));
            if (grProjValuation != null)
            {
                // Adding, deleting and editing valuations each need their own type-side and
                // status-side right, so a user may, for example, edit without being able to add.
                grProjValuation.CanAdd = CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Valuations/Add",
                    @"CDR/Project/Status Codes/Application/View Application/View Valuations/Add/Status/" + application.ProjectApplicationStatus.Code);

                grProjValuation.CanDelete = CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Valuations/Delete",
                    @"CDR/Project/Status Codes/Application/View Application/View Valuations/Delete/Status/" + application.ProjectApplicationStatus.Code);

                // The edit flag comes from the "Update" action segment, not from an "Edit"
                // segment.
                grProjValuation.CanEdit = CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Valuations/Update",
                    @"CDR/Project/Status Codes/Application/View Application/View Valuations/Update/Status/" + application.ProjectApplicationStatus.Code);

                // As with bonds, the type side asks for "View Valuations" and the status side for
                // "View". The outcome of showing or hiding the wrapper goes into result.
                result += ShowControl(GetDecoratedName("GDProjValuation0") + "_Outer", CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Valuations/View Valuations",
                    @"CDR/Project/Status Codes/Application/View Application/View Valuations/View/Status/" + application.ProjectApplicationStatus.Code));
            }
        }
        return result;
    }


    /// <summary>
    /// Get the constraint by milestone and control type
    /// </summary>
    /// <param name="milestoneKey"></param>
    /// <param name="control"></param>
    /// <returns></returns>
    private CDRConstraintsEnum GetConstraint(int milestoneKey, CDRConstraintControlEnum control)
    {
        // Editable is the fallback, so a control with no constraint for this milestone leaves its
        // field untouched by the caller.
        CDRConstraintsEnum constraintAccess = CDRConstraintsEnum.Editable;

        //load constraint
        IConstraint constraint = GetConstraints<IConstraintCollection>(milestoneKey).Cast<IConstraint>().FirstOrDefault(x => x.ConstraintControlType == control);

        // Only the first constraint in collection order whose control type matches is used. For
        // example, with no WorkTypeKey entry for milestone 3 the result is Editable, and the work
        // type fields keep their defaults.
        if (constraint != null)
            constraintAccess = constraint.Setting;


        return constraintAccess;
    }


    /// <summary>
    /// Set access on Job Description area on the Main and Summary View 
    /// </summary>
    /// <returns></returns>
    private Welririx.Core.Result SetAccessOnJobDescriptionArea()
    {
        // Nothing in this method adds to result, so it always returns Success.
        Welririx.Core.Result result = Welririx.Core.Result.Success;

        IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);

        // Constraints are applied only past process state 1. At state 1 or below, or with no
        // application, every field keeps its page default.
        if (application != null && application.ProcessState.ProcessStateKey > 1)
        {
            // The value None is overwritten by the first GetConstraint call and never tested.
            CDRConstraintsEnum constraintAccess = CDRConstraintsEnum.None;

            //WorkType
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.WorkTypeKey);
            // NotVisible hides both the work type code and its description box. Mandatory marks
            // only the code box as required. Any other setting leaves both boxes as they are.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebWorkType = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebWorkType"));
                if (ebWorkType != null)
                    ebWorkType.Visible = false;

                Welririx.UI.Web.Controls.EditBox ebWorkTypeDesc = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebWorkTypeDesc"));
                if (ebWorkTypeDesc != null)
                    ebWorkTypeDesc.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebWorkType = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebWorkType"));
                if (ebWorkType != null)
                    ebWorkType.Required = true;
            }

            //OccupancyType
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.OccupancyTypeKey);
            // Occupancy type follows the same rule as work type. Hiding removes the code and
            // description boxes, while Mandatory requires only the code box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebOccupancyType = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebOccupancyType"));
                if (ebOccupancyType != null)
                    ebOccupancyType.Visible = false;

                Welririx.UI.Web.Controls.EditBox ebOccupancyTypeDesc = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebOccupancyTypeDesc"));
                if (ebOccupancyTypeDesc != null)
                    ebOccupancyTypeDesc.Visible = false;
            }

            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebOccupancyType = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebOccupancyType"));
                if (ebOccupancyType != null)
                    ebOccupancyType.Required = true;
            }

            //UOM
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.SizeUOM);
            // The SizeUOM constraint governs two boxes. NotVisible hides both the size area and
            // the unit-of-measure box, while Mandatory requires only the size area.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebSizeArea = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSizeArea"));
                if (ebSizeArea != null)
                    ebSizeArea.Visible = false;
                Welririx.UI.Web.Controls.EditBox ebUOM = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebUOM"));
                if (ebUOM != null)
                    ebUOM.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebSizeArea = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSizeArea"));
                if (ebSizeArea != null)
                    ebSizeArea.Required = true;
            }

            //PhaseName
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.PhaseName);
            // Phase name has a single box, which is hidden or required by its constraint.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebPhaseName = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPhaseName"));
                if (ebPhaseName != null)
                    ebPhaseName.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebPhaseName = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPhaseName"));
                if (ebPhaseName != null)
                    ebPhaseName.Required = true;
            }

            //Priority
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.PriorityKey);
            // Priority, like work type, hides both its code and description boxes but requires
            // only the code box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebPriority = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPriority"));
                if (ebPriority != null)
                    ebPriority.Visible = false;

                Welririx.UI.Web.Controls.EditBox ebPriorityDesc = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPriorityDesc"));
                if (ebPriorityDesc != null)
                    ebPriorityDesc.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebPriority = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPriority"));
                if (ebPriority != null)
                    ebPriority.Required = true;
            }

            //NoOfProjs
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.UnitsCount);
            // The UnitsCount constraint drives the ebNoOfProjs box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebNoOfProjs = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebNoOfProjs"));
                if (ebNoOfProjs != null)
                    ebNoOfProjs.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebNoOfProjs = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebNoOfProjs"));
                if (ebNoOfProjs != null)
                    ebNoOfProjs.Required = true;
            }

            //NoOfPages
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.PageCount);
            // The PageCount constraint drives the ebNoOfPages box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebNoOfPages = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebNoOfPages"));
                if (ebNoOfPages != null)
                    ebNoOfPages.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebNoOfPages = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebNoOfPages"));
                if (ebNoOfPages != null)
                    ebNoOfPages.Required = true;
            }

            //Valuations
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.DeclaredValue);
            // The DeclaredValue constraint drives the declared valuation box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebDeclaredValuation = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebDeclaredValuation"));
                if (ebDeclaredValuation != null)
                    ebDeclaredValuation.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebDeclaredValuation = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebDeclaredValuation"));
                if (ebDeclaredValuation != null)
                    ebDeclaredValuation.Required = true;
            }

            //CalculatedValuation
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.CalculatedValue);
            // The CalculatedValue constraint drives the calculated valuation box, separately from
            // the declared one above.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebCalculatedValuation = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebCalculatedValuation"));
                if (ebCalculatedValuation != null)
                    ebCalculatedValuation.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebCalculatedValuation = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebCalculatedValuation"));
                if (ebCalculatedValuation != null)
                    ebCalculatedValuation.Required = true;
            }

            //Comments
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.Comments);
            // The comments editor is an HTMLComments control with its own label. Both are hidden
            // only when both are found, so if either is missing neither is hidden.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.HTMLComments ebComments = (Welririx.UI.Web.Controls.HTMLComments)FindControl(GetDecoratedName("ebComments"));
                Welririx.UI.Web.Controls.Label lblComments = (Welririx.UI.Web.Controls.Label)FindControl(GetDecoratedName("lblComments"));
                if (ebComments != null && lblComments != null)
                {
                    ebComments.Visible = false;
                    lblComments.Visible = false;
                }
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                // Mandatory marks only the comments editor as required. The label is left
                // unchanged.
                Welririx.UI.Web.Controls.HTMLComments ebComments = (Welririx.UI.Web.Controls.HTMLComments)FindControl(GetDecoratedName("ebComments"));
                if (ebComments != null)
                    ebComments.Required = true;
            }

            //PhaseNumber
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.PhaseNumber);
            // The PhaseNumber constraint is handled separately from the phase name above and
            // drives the ebPhaseNumber box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebPhaseNumber = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPhaseNumber"));
                if (ebPhaseNumber != null)
                    ebPhaseNumber.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebPhaseNumber = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebPhaseNumber"));
                if (ebPhaseNumber != null)
                    ebPhaseNumber.Required = true;
            }

            //ParcelSubdivision
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ParcelSubdivision);
            // The ParcelSubdivision constraint drives the ebSubdivision box.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebSubdivision = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSubdivision"));
                if (ebSubdivision != null)
                    ebSubdivision.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebSubdivision = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSubdivision"));
                if (ebSubdivision != null)
                    ebSubdivision.Required = true;
            }

            //SizeDescription
            constraintAccess = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.SizeDescription);
            // The SizeDescription constraint drives its own box and is independent of the size
            // area and unit boxes handled by SizeUOM.
            if (constraintAccess == CDRConstraintsEnum.NotVisible)
            {
                Welririx.UI.Web.Controls.EditBox ebSizeDescription = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSizeDescription"));
                if (ebSizeDescription != null)
                    ebSizeDescription.Visible = false;
            }
            else if (constraintAccess == CDRConstraintsEnum.Mandatory)
            {
                Welririx.UI.Web.Controls.EditBox ebSizeDescription = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName("ebSizeDescription"));
                if (ebSizeDescription != null)
                    ebSizeDescription.Required = true;
            }
        }
        return result;

    }


    /// <summary>
    /// This method sets the access on Applicants Area
    /// </summary>
    /// <returns>Result</returns>
    private Welririx.Core.Result SetAccessOnApplicantsArea()
    {
        // result collects the outcomes of showing the applicants wrapper and of the column step
        // that follows it.
        Welririx.Core.Result result = Welririx.Core.Result.Success;

        string applicationType = "";
        IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
        if (application != null)
        {
            applicationType = application.ApplicationType.ApplicationType;
        }

        if (application != null && applicationType != null)
        {
            // The applicants grid is looked up through base.FindControl. Nothing below runs if the
            // grid is not found.
            Welririx.UI.Web.Controls.Grid gApplicants = (Welririx.UI.Web.Controls.Grid)base.FindControl(GetDecoratedName("gApplicants"));
            if (gApplicants != null)
            {
                 // The type-side path ends in "View Applicants" and the status-side path ends in
                 // "View", both keyed by the current status code.
                 bool canView= CurrentUser.HaveAccRight(
                    @"CDR/Project/Application Types/" + applicationType + @"/Application/View Application/View Applicants/View Applicants",
                    @"CDR/Project/Status Codes/Application/View Application/View Applicants/View/Status/" + application.ProjectApplicationStatus.Code);

                 // As in the other areas, the "_Outer" wrapper is shown or hidden rather than the
                 // grid itself.
                 result += this.ShowControl(GetDecoratedName("gApplicants") + "_Outer", canView);
                 // This column step runs whether or not the wrapper was shown. It receives the
                 // grid's state, the application's common type read through ICommonApplication,
                 // and the primary-applicant and responsible-account-holder column ids.
                 result += ShowHideRespAccountHolderGridColumn(gApplicants.State, ((ICommonApplication)application).CommonApplicationType, PrimaryApplicantGridColumnId, RespAccountHolderGridColumnId);
            }           
        }
        // The return value is Success when the application or grid is missing, and otherwise the
        // combined outcome of the two calls above.
        return result;
    }
 }
}
