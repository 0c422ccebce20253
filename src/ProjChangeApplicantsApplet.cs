using System;
using System.Web.UI;
using System.Collections;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Resources;


namespace Welririx.CDR.Project
{
	/// <summary>
	/// Applet to create/update Applicant Information
	/// </summary>
	public class ProjChangeApplicantsApplet : CDRChangeApplicantsAppletBase
	{
        	#region Member variables
		private const string m_APPROJ = "ProjectApplication";
        private const string PageNav = "PageNav";
		#endregion

		#region Constants - Control Ids
		private const string RespAccountHolderCBCtrlId = "cbRespAccountHolder";
		private const string PrimaryApplicantGridColumnId = "gcPrimaryApplicant";
		private const string RespAcctHolderGridColumnId = "gcRespAccountHolder";
		#endregion

		#region Constants - Message Codes
		private const long ConfirmApplicantPromptCode = 2290971;
		private const long ConfirmApplicantChangeCode = 2290981;
		private const long ConfirmApplicantSetRespHolderCode = 2290982;
		private const long ConfirmApplicantClearPrimaryCode = 2290983;
		private const long ConfirmApplicantDefPrmAndRespAchCode = 2290988;
		private const long MilestoneTaskCanNotMoveToStateCode = 3590998;
		#endregion

		#region Methods
		#region protected override void CleanUpStateSettings()
		/// <summary>
		/// Removes / Sets String values to AppletState that are no longer needed
		/// (usually because processing is complete) in order to promote optimum usage of 
		/// Client State memory (assuming client state is being used) and to give extra
		/// certainty that the session is in the state it should be for the upcoming page load.
		/// EXAMPLE1: After the Finish button is clicked its value is no longer needed and can be removed
		/// EXAMPLE2: after ProcessMode equals "Add" its value is no longer needed and can be removed
		/// EXAMPLE3: When adding records to a grid and after each record has been added we also need 
		///           to ensure the grid buttons remain enabled. It is thus preferable to save the grid button 
		///           state value to Welririx.Core.StringType.Grid.Enabled rather than other values that are
		///           disabled dynamically e.g. "Save".
		/// EXAMPLE4: When adding a grid record in the Edit Grid Record page, you want to keep enabling the 
		///           add button so that more records can be added, however the update button is not required 
		///           until the user actually edits an existing record.
		/// </summary>
		protected override void CleanUpStateSettings()
        {
			// The base cleanup runs first, then the state keys this applet owns are cleared.
			base.CleanUpStateSettings();
			ClearStateValue("Finish");
			ClearStateValue("CurrentSwap");
			ClearStateValue("UpdatingContractor");
			ClearStateValue("parentPage");
			ClearStateValue(PageNav);
		    ClearStateValue("MultiKeys");
			ClearStateValue("ChangeMode");
		    ClearStateValue("ChangeType");
		}
		#endregion
		
		#region protected override Welririx.Core.Result SetDefaultValues()
		/// <summary>
		/// Sets the default values -- everything that needs to be initialized
		/// for a new component should be initialized here.
		/// Ex: UserData or SessionData should be initialized here
		/// </summary>
		/// <returns></returns>
		protected override Welririx.Core.Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				result = base.SetDefaultValues();
				this.ApplicationComponentId = m_APPROJ;
				this.ApplicantComponentId = "Applicant";				

				System.Collections.Stack pageNav = new System.Collections.Stack();
                if (pageNav != null)
                {
                    this.SaveStateValue(PageNav, pageNav);
                }
				this.SaveStateValue("UpdatingContractor", "");

				// The application component is added on every default setup. The other components
				// are only created when CompList does not already hold them.
				this.CompList.Add(this.NewComponent("Welririx.CDR.Project.ProjectApplication", base.Context.CurrentUser), m_APPROJ);
				
				if (this.CompList.GetByID("Applicant") == null)
				{
					IApplicant objApp = ServerApplication.NewComponent(
						"Welririx.CDR.Project.Applicant",
						null, this.CurrentUser) as IApplicant;
					if (objApp != null)
					{
						this.CompList.Add(objApp, "Applicant");
					}
				}

				if (this.CompList.GetByID("SupervisorApproval") == null)
				{
					ISupervisorApproval objSupervisorApproval = ServerApplication.NewComponent(
						"Welririx.CDR.Project.SupervisorApproval",
						null, this.CurrentUser) as ISupervisorApproval;
					if (objSupervisorApproval != null)
					{
						this.CompList.Add(objSupervisorApproval, "SupervisorApproval");
					}
				}

				if (this.CompList.GetByID("FailedApplications") == null)
				{
					IProjectApplicationCollection objFailedApplications = ServerApplication.NewComponent(
						"Welririx.CDR.Project.ProjectApplicationCollection",
						null, this.CurrentUser) as IProjectApplicationCollection;
					if (objFailedApplications != null)
					{
						this.CompList.Add(objFailedApplications, "FailedApplications");
					}
				}

			}
			catch (Exception exc)
			{
				OpenErrorBox(exc);
			}
			return (result);
		}
		#endregion
		
		#region public override Welririx.Core.Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		/// <summary>
		/// This method is used in the SessionView when the user is trying to switch to another
		/// Open ViewMap page so the applet can check to see what applet and bus objects need 
		/// to be loaded for the new ViewMap page.
		/// </summary>
		/// <param name="BusObjColl"></param>
		/// <returns></returns>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new Welririx.UI.Web.BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem("ProjChangeApplicants.aspx", "Welririx.CDR.Project.ProjectApplication", "Applicant"));
			BusObjColl.Add(new BusObjPageItem("ProjApplicantEdit.aspx", "Welririx.CDR.Project.ProjectApplication", "Applicant"));
			return (Result.Success);
		}		
		#endregion

		#region protected override Result InitialLoad()
		/// <summary>
		/// Perform any logic that should run after a session is loaded. 
		/// All DB operations can also be done here if required. 
		/// This method is for WEB and WIN based applications. All these methods at this stage are executated on the Server Object.
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

			// No option to select "---" in Applicant Type drop-down for Change Applicant feature
			result += Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---"));

			if (result.IsSuccess)
			{
				string currentPage = GetCurrentPage(PageNav);

				IProjectApplication objProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
				if (currentPage.CompareTo("ProjChangeApplicants.aspx") == 0)
				{
					string nextPage = (string) GetStateValue("parentPage");

					Grid grid = (Grid) FindControl("gApplicants");
					// A key of 1 or less means no application is loaded, so the grid keeps its
					// default rights and visibility.
					if ((objProjApplication != null) && (objProjApplication.ProjectApplicationKey > 1))
					{
						// Load all the existing applicants
						result = objProjApplication.LoadByKey();
						
						if (grid != null)
						{
							string AppType = objProjApplication.ApplicationType.ApplicationType;
							// Each grid action needs two rights, one for the application type and
							// one for the current status code.
							grid.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + AppType + "/Application/View Application/Action Menu/Change Applicants/Add",
								"CDR/Project/Status Codes/Application/View Application/Action Menu/Change Applicants/Add/Status/" + objProjApplication.ProjectApplicationStatus.Code);
							grid.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + AppType + "/Application/View Application/Action Menu/Change Applicants/Delete",
								"CDR/Project/Status Codes/Application/View Application/Action Menu/Change Applicants/Delete/Status/" + objProjApplication.ProjectApplicationStatus.Code);
							grid.CanEdit = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + AppType + "/Application/View Application/Action Menu/Change Applicants/Update",
								"CDR/Project/Status Codes/Application/View Application/Action Menu/Change Applicants/Update/Status/" + objProjApplication.ProjectApplicationStatus.Code);

							// A process state key above 1 means milestones are running, and a
							// ProjectChangeRelatedParties constraint for that milestone can
							// restrict the grid. Hide hides it. ReadOnly shows it when the user
							// has the view right but disables it. When no constraint row is found,
							// visibility is not changed.
							if (objProjApplication.ProcessState.ProcessStateKey > 1)
							{
								// For Applications which are in the process of running Milestones
								// Applicants should not be allowed to add/view/change

								// check the constraint
								IConstraint objConstraint = ServerApplication.NewComponent(
									"Welririx.CDR.Project.Constraint",
									null, this.CurrentUser) as IConstraint;
								if (objConstraint != null)
								{
									DBOperativeCollection operativeColl = new DBOperativeCollection();
									operativeColl.Add(
										new IDOperativeByCommonID(
										"CDR.Project",
										"Constraint.ConstraintControlType",
										ComparisonOperator.Equal,
										CDRConstraintControlEnum.ProjectChangeRelatedParties));
									operativeColl.Add(
										new IDOperativeByCommonID(
										"CDR.Project",
										"Constraint.Milestone.ProcessStateKey",
										ComparisonOperator.Equal,
										objProjApplication.ProcessState.ProcessStateKey));
									result = objConstraint.Load(operativeColl);

									if (result.IsSuccess && !result.IsNoDataFound)
									{
										if (objConstraint.Setting == CDRConstraintsEnum.Hide)
										{
											grid.Visible = false;
										}
										else
										{
											grid.Visible = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + AppType + "/Application/View Application/View Applicants/View Applicants",
												"CDR/Project/Status Codes/Application/View Application/View Applicants/View/Status/" + objProjApplication.ProjectApplicationStatus.Code);
										}

										if (objConstraint.Setting == CDRConstraintsEnum.ReadOnly)
										{
											grid.Enabled = false;
										}
									}
								}
							}
							else
							{
								grid.Visible = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + AppType + "/Application/View Application/View Applicants/View Applicants",
									"CDR/Project/Status Codes/Application/View Application/View Applicants/View/Status/" + objProjApplication.ProjectApplicationStatus.Code);
							}
						}

						if (HasCDRBillingLicense)
						{
							// The responsible holder column is only relevant when billing is
							// licensed.
							result += ShowHideRespAccountHolderGridColumn(grid.State, 
													((ICommonApplication) objProjApplication).CommonApplicationType, PrimaryApplicantGridColumnId,
													RespAcctHolderGridColumnId);
						}
					}
                }
                else if ((currentPage.CompareTo("ProjApplicantEdit.aspx") == 0) || (currentPage.CompareTo("ProjChangeMultiApplicant.aspx") == 0))
                {
                    ICommonApplicant objProjApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
                    if (objProjApplicant != null)
                    {
                        String ccAppletId = "Welririx.Resources.ContactControlApplet";
                        String ccAppletKey = "Applicant.Contact.ContactKey";

                        string currentSwap = (string) GetStateValue("CurrentSwap");
                        // The contact child is only rebuilt when the state says
                        // "ProjContractor.ascx". Switching the state to "ProjOwner.ascx"
                        // afterwards stops later loads from rebuilding it and losing what the user
                        // entered.
                        if (currentSwap.CompareTo("ProjContractor.ascx") == 0)
                        {
                            VisualDelegate childelegate = FindChild(ccAppletId);
                            if (childelegate != null)
                            {
                                RemoveChild(childelegate.AppletID);
                            }
                            result = AddChildAppletEx(null, ccAppletId, "uccApplicantSwap", ccAppletKey, new Object[] { true, false });
                            this.SaveStateValue("CurrentSwap", "ProjOwner.ascx");
                        }

                        // The page is marked changed so closing it is treated as having unsaved
                        // edits.
                        IsClean = false;

                        if (currentPage.CompareTo("ProjChangeMultiApplicant.aspx") == 0)
                        {
                            //set default value for change type
                            DropDownBox typeDdb = (DropDownBox) FindControl("ddbChangeType");
                            if (typeDdb != null)
                            {
                                // The control default and the state value are set together, so the
                                // change type stays "Add" even if the drop-down is never touched.
                                typeDdb.DefaultValue = "Add";
                                this.SaveStateValue("ChangeType", "Add");
                            }

							// In multiple mode the application type comes from the applicant's
							// application. It is set to Optional in InitView(ArrayList) because it
							// has to fit every selected application.
							result += SetRespAccountHolderCheckBoxProperties(objProjApplicant.CommonApplication.CommonApplicationType, 
								RespAccountHolderCBCtrlId);
						}
						else
						{
							result += SetRespAccountHolderCheckBoxProperties(((ICommonApplication) objProjApplication).CommonApplicationType, 
								RespAccountHolderCBCtrlId);
						}
                    }
                }
                else if (currentPage.CompareTo("ProjPrimaryChkBillAcctChng.aspx") == 0 && !TransferRequiresApproval())
                {
                    GroupBox gbSupApproval = (GroupBox) FindControl("gbSupApproval");
					if (gbSupApproval != null)
					{
						gbSupApproval.Visible = false;

						EditBox ebUserName = (EditBox) FindControl("ebsupusername");
						if (ebUserName != null)
						{
							ebUserName.Visible = false;
							// The box is also made not required so that hidden, empty fields do
							// not fail ValidatePageControls.
							ebUserName.Required = false;
							ebUserName.Enabled = false;
						}

						EditBox ebPassword = (EditBox) FindControl("ebSupPassword");
						if (ebPassword != null)
						{
							ebPassword.Visible = false;
							ebPassword.Enabled = false;
						}
					}

					GroupBox gbComments = (GroupBox) FindControl("gbComments");
					if (gbComments != null)
					{
						// The comments box moves into the place of the hidden approval box so no
						// gap is left in the layout.
						gbComments.Style["Top"] = gbSupApproval.Style["Top"];
						gbComments.Style["Left"] = gbSupApproval.Style["Left"];
					}
                }
            }

			return (result);
		}
		#endregion

		#region public Result InitView(object objKey, string page)
		/// <summary>
		/// This function is called to open the view for changing applicant
		/// </summary>
		/// <param name="objKey">
		/// Key for current project application
		/// </param>
		/// <param name="page">
		/// Parent Page name from which the function is called
		/// </param>
		/// <returns>
		/// Result
		/// </returns>
		public Result InitView(object objKey, string page)
		{
			Result result = Result.Success;
			try
			{
				// objKey has to be a boxed int. Any other type throws InvalidCastException, which
				// ends in the error box.
				int appKey = (int) objKey;
				IProjectApplication objProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
				objProjApplication.ProjectApplicationKey = appKey;
				result = objProjApplication.LoadByKey();

				if (result.IsSuccess)
				{
					result = this.OpenWindow(this.PagePath + "/ProjChangeApplicants.aspx", 800, 636);
					this.AddCurrentPage(PageNav, "ProjChangeApplicants.aspx");
					this.SaveStateValue("ChangeMode", "Single");
				}
				else
				{
					// This throw routes a load failure to the error box. parentPage is then not
					// saved.
					throw new Exception(result.Description);
				}
				this.SaveStateValue("parentPage", page);
			}
			catch (Exception exc)
			{
				OpenErrorBox(exc);
			}
			return (result);
		}
		#endregion

        #region public Result InitView(ArrayList oKeys)
        /// <summary>
        /// This function is called to open the view for changing applicant
        /// </summary>
        /// <param name="oKeys">Array of application Keys</param>
        /// <returns>Result</returns>
        public Result InitView(ArrayList oKeys)
        {
			Result result = Result.Success;
            
			result = this.OpenWindow(this.PagePath + "/ProjChangeMultiApplicant.aspx", 800, 636);

			IApplicant objProjApplicant = (IApplicant)this.CompList.GetByID("Applicant");
			if (objProjApplicant != null)
			{
				// In multiple mode the applicant starts as Other and responsible holder is
				// Optional, because no single application's rules apply to all of them.
				objProjApplicant.ApplicantType = ProjectApplicantType.Other;

				this.SaveStateValue("CurrentSwap", "ProjContractor.ascx");
				objProjApplicant.ProjectApplication.ApplicationType.RespAccountHolder = CDRRespAccountHolder.Optional;
			}

            this.AddCurrentPage(PageNav, "ProjChangeMultiApplicant.aspx");
            // The selected keys are kept in state and read again when saving, when checking
            // approval and during the update loop.
            this.SaveStateValue("MultiKeys", oKeys);
            this.SaveStateValue("ChangeMode", "Multiple");
            return result;
        }
        #endregion
        
		#region public Result OnRespAccountCheckYesClick()
        /// <summary>
        /// This is the event handler for the "OnRespAccountCheckYesClick" event.  This method 
        /// is called when the "Yes" button is clicked to set Responsible Account Holder and continue.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnRespAccountCheckYesClick()
        {
            return RespAccountCheckYesClickHandler();
        }
        #endregion

        #region public Result OnRespAccountCheckNoClick()
        /// <summary>
        /// This is the event handler for the "OnRespAccountCheckNoClick" event.  This method 
        /// is called when the "No" button is clicked to close the applicant and continue.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnRespAccountCheckNoClick()
        {
			Result result = Result.Success;
			try
			{
				result = base.OnRespAccountCheckNoClick(CompList.GetById<ICommonApplicant>("Applicant"));

				if(result.IsSuccess)
				{
                    result = CloseAndCancel();
				}
			}
			catch (Exception  exc)
			{
				result = new Result(-1, ResultSeverity.Invariant, exc);
			}

			return (result);
        }
        #endregion

		#region public Result OnSelectApplicantType()
		/// <summary>
		/// Redisplay the Applicant type page and initiate child applet
		/// according to the applicant type selected
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSelectApplicantType()
		{

			Result result = Result.Success;

			bool IsLicensed = false;

			IApplicant objProjApplicant = (IApplicant)this.CompList.GetByID("Applicant");

			VisualDelegate childDelegate = FindChild("Welririx.Resources.ContactControlApplet");
			if ((childDelegate != null) && (objProjApplicant != null))
			{
				if (objProjApplicant.ApplicantType == ProjectApplicantType.Contractor)
					IsLicensed = true;

				SetDelegateProperty(childDelegate, "IsLicensed", IsLicensed);
			}

			return result;
		}
		#endregion

		#region public Result OnApplicantGridReload()
		/// <summary>
		/// Refresh the grid of all applicants
		/// </summary>
		/// <returns>
		/// Result
		/// </returns>
		public Result OnApplicantGridReload()
		{
			Result result = Result.Success;
			ICommonApplication objProjApplication =  this.CompList.GetById<ICommonApplication>(m_APPROJ);			

			if (objProjApplication != null)
			{
				result = objProjApplication.LoadByKey();
				GridState gridRelations = (GridState) GetControlValueContaining("gApplicants");
				if (gridRelations != null)
				{
					gridRelations.Refresh(true);
				}
			}
			return (result);
		}
		#endregion
		
		#region public Result OnPrimaryCheckYesClick()
        /// <summary>
        /// This is the event handler for the "OnPrimaryCheckYesClick" event.  This method 
        /// is called when the "Yes" button is clicked to change Primary Applicant and continue.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnPrimaryCheckYesClick()
        {
            return PrimaryCheckYesClickHandler();
        }
        #endregion

        #region public Result OnPrimaryCheckNoClick()
        /// <summary>
        /// This is the event handler for the "OnPrimaryCheckNoClick" event.  This method 
        /// is called when the "No" button is clicked to close the applicant and continue.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnPrimaryCheckNoClick()
        {
			Result result = Result.Success;
			try
			{
				result = base.OnPrimaryCheckNoClick(CompList.GetById<ICommonApplicant>("Applicant"));

				if(result.IsSuccess)
				{
                    result = CloseAndCancel();
				}
			}
			catch (Exception  exc)
			{
				result = new Result(-1, ResultSeverity.Invariant, exc);
			}

			return (result);
        }
        #endregion

		#region protected override Result CheckContinue()
		/// <summary>
		/// This method should be overridden by the developer to check all validations 
		/// before saving any state values in the page or making DB updates.
		/// </summary>
		/// <returns>
		/// Result
		/// </returns>
		protected override Result CheckContinue()
		{
			Result result = Result.Success;
			try
			{
				IApplicant objProjApplicant = CompList.GetById<IApplicant>("Applicant");
				if (objProjApplicant != null)
				{
					result += CheckContinue(objProjApplicant.Contact);
				}
			}
			catch(Exception exc)
			{
				OpenErrorBox(exc);
			}
			return (result);
		}
		#endregion		

		#region public Result OnChangeMultipleApplicants()
		/// <summary>
		/// Update Applicant for selected applications
		/// </summary>
		/// <returns></returns>
		public Result OnChangeMultipleApplicants()
		{
			Result retResult = Result.Success;
			ICommonApplicant objApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
			ArrayList keys = GetStateValue<ArrayList>("MultiKeys");

			// Update is the default when the drop-down has no value or a value not handled below.
			this.ApplicantChangeAction = CDRApplicantChangeAction.Update;
			string sChngType = GetControlValue<string>("ddbChangeType");
			if (sChngType != null)
			{
				switch (sChngType)
				{
					case "Add":
						this.ApplicantChangeAction = CDRApplicantChangeAction.Add;
						break;
					case "Remove":
						this.ApplicantChangeAction = CDRApplicantChangeAction.Delete;
						break;
					case "Replace":
						this.ApplicantChangeAction = CDRApplicantChangeAction.UpdatePrimary;
						// "Replace" makes the new applicant primary, and UpdatePrimary then takes
						// the primary flag away from the current one.
						objApplicant.IsPrimary = true;
						break;
					default:
						break;
				}
			}

			//Remove failed collections
			IProjectApplicationCollection objFailedApplications =
			   this.CompList.GetById<IProjectApplicationCollection>("FailedApplications");
			if (objFailedApplications == null)
			{
				objFailedApplications = this.NewComponent<IProjectApplicationCollection>();
				this.CompList.Add(objFailedApplications, "FailedApplications");
			}
			// The list is cleared before each run so failures from an earlier attempt are not
			// shown again with the new ones.
			objFailedApplications.Clear();

			retResult = OnProjApplicantEditSave();
			return retResult;
		}
		#endregion

		#region public Result OnProjApplicantEditSave()
		/// <summary>
		/// Call the contact applet to save and close the change applicant page
		/// </summary>
		/// <returns>Result</returns>
		public Result OnProjApplicantEditSave()
		{
            Result result = Result.Success;
			IApplicant objProjApplicant = (IApplicant)this.CompList.GetByID("Applicant");

			if (ValidatePageControls())
			{
				string changeType = (string)GetControlValue("ddbChangeType");
				if (changeType != null)
				{
					this.SaveStateValue("ChangeType", changeType);
				}

				result = CallContactOnClose();
				// Severity has to be exactly Success. A Warning or Info from contact validation
				// also stops the save, not only a failure.
				if (result.IsSuccess && result.Severity == ResultSeverity.Success)
				{
					try
					{
						string mode = (string) GetStateValue("ChangeMode");
						if (mode != null)
						{
							if (mode.CompareTo("Single") == 0)
							{
								result = CheckBeforeAddOrUpdate();

								if (result.IsSuccess)
								{
									this.SaveStateValue("Finish", false);// Set this to false, because we don't want the applicant page to appear - this is for the applicant applet

									// When the prompt code is returned, a confirmation modal is
									// open and it performs the save. Saving here as well would
									// apply the change before the user answers.
									if (result.Code != ConfirmApplicantPromptCode) 
									{
										result = AddOrUpdateApplicantInfo();
										if (result.IsSuccess)
											result = CloseModalView("OnApplicantGridReload");
									}
								}
							}
							else // Multiple
							{
								result = ChangeApplicantInfoForApplications();
							}
						}
					}
					catch (Exception e)
					{
						OpenErrorBox(e);
					}
				}
			}

			return (result);
		}
		#endregion

		#region public Result OnApplicantModalClose()
		/// <summary>
		/// This is the event handler for the "OnApplicantModalClose" event.  This method 
		/// is called when the change applicant modal page is closed.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnApplicantModalClose()
		{
			return this.CloseView(false);
		}
		#endregion

		#region public Result OnApplicantTypeSelect()
        /// <summary>
        /// Handler to do the Applicant type selection in the Project Applicant modal page.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnApplicantTypeSelect()
        {
            Result result = Result.Success;

            IApplicant objProjApplicant = (IApplicant)this.CompList.GetByID("Applicant");
			if (objProjApplicant != null)
			{
				string ccAppletId = "";
				string ccAppletKey = "";

				ccAppletId = "Welririx.Resources.ContactControlApplet";
				ccAppletKey = "Applicant.Contact.ContactKey";

				string currentSwap = (string) GetStateValue("CurrentSwap");
				if (currentSwap.CompareTo("ProjContractor.ascx") == 0)
				{
					VisualDelegate childelegate = FindChild(ccAppletId);
					if (childelegate != null)
					{
						RemoveChild(childelegate.AppletID);
					}
					result = AddChildAppletEx(null, ccAppletId, "uccApplicantSwap", ccAppletKey, new Object[] { true, false });
					this.SaveStateValue("CurrentSwap", "ProjOwner.ascx");
				}
			}
            return result;
        }
		#endregion

        #region public void OnApplicantOptionCancel()
        /// <summary>
        /// Cancel from process step : Applicant Selection 
        /// Go back to the ChangeApplicants.aspx page
        /// </summary>
        public void OnApplicantOptionCancel()
        {
            SetViewPage(this.PagePath + "/ProjChangeApplicants.aspx");
            this.AddCurrentPage(PageNav, "ProjChangeApplicants.aspx");
        }
        #endregion

        #region public void OnApplicantCancel()
        /// <summary>
        /// Cancel from the process step - Applicant Information
        /// </summary>
        public void OnApplicantCancel()
        {
            OnApplicantOptionCancel();
        }
        #endregion

        #region public void OnPropertyOwnerEditPrevious()
        /// <summary>
        /// Go back to the previous page
        /// </summary>
        public void OnPropertyOwnerEditPrevious()
        {
            // Add the page to the stack
            String PrevPage = "";
            String DestPage = "";

            PrevPage = GetPreviousPage(PageNav);
            if (PrevPage.Length > 0)
            {
                DestPage = this.PagePath + "/" + PrevPage;
                this.SetViewPage(DestPage);
                this.AddCurrentPage(PageNav, PrevPage);
            }
        }
        #endregion

        #region public Result AddOrUpdateApplicantInfo()
        /// <summary>
        /// Add/Update Applicant info and Contact info
        /// </summary>
        /// <returns></returns>
        public Result AddOrUpdateApplicantInfo()
        {
            Result result = Result.Success;

			result = AddOrUpdateContactLinkInformation();
			if (result.IsSuccess)
			{
				ICommonApplication commonApplication = 
					     this.CompList.GetById<ICommonApplication>(m_APPROJ);
				result = UpdateAccountKey(commonApplication);
			}

            return result;
        }
        #endregion

        #region public Result OnApplicantInfoSave
        /// <summary>
        /// Check the return status from the contact applet and 
        /// Save Applicant Info
        /// </summary>
		/// <param name="bFromPrimaryCheck">If called from primary applicant check</param>
		/// <param name="bUnSetPrimaryFlag">If we need to unset the primary flag</param>
        /// <returns>Result</returns>
        public Result OnApplicantInfoSave(bool bFromPrimaryCheck, bool bUnSetPrimaryFlag)
        {
            // The "Finish" state has to be set first (the OK and Finish handlers do this). After
            // CleanUpStateSettings clears it, unboxing the missing value throws.
            Boolean Finish = (Boolean) GetStateValue("Finish");

			Result result = Result.Success;

			if (bUnSetPrimaryFlag)
			{
				IApplicant objApplicant = (IApplicant) this.CompList.GetByID("Applicant");
				if (objApplicant != null)
				{
					objApplicant.IsPrimaryApplicant = false;
				}
			}

			result += AddOrUpdateApplicantInfo();

			// Warnings still count as saved and continue the flow. Only Invariant and Error
			// severities stop it.
			if (result.IsSuccess && 
				result.Severity != ResultSeverity.Invariant && result.Severity != ResultSeverity.Error)
			{
				if (!bFromPrimaryCheck)
				{
					if (Finish)
					{
						OnProjChangeApplicantsFinish();
					}
					else
					{
						OnApplicantCancel();
					}
				}
				else // From primary applicant check
				{
					CloseModalView("OnApplicantGridReload");
				}
			}
			return result;
        }
        #endregion

        #region public void OnOtherProjApplicantEditPrevious()
        /// <summary>
        /// Go back to the previous page
        /// </summary>
        public void OnOtherProjApplicantEditPrevious()
        {
            // Add the page to the stack
            String PrevPage = "";
            String DestPage = "";

            PrevPage = GetPreviousPage(PageNav);
            if (PrevPage.Length > 0)
            {
                DestPage = this.PagePath + "/" + PrevPage;
                this.SetViewPage(DestPage);
                this.AddCurrentPage(PageNav, PrevPage);
            }
        }
        #endregion

        #region public void OnAddApplicant()
        /// <summary>
        /// Initiate New Applicant Creation
        /// </summary>
        public void OnAddApplicant()
        {
            IApplicant objApp = (IApplicant)this.CompList.GetByID("Applicant");
            if (objApp != null)
			{
				objApp.Clear();
			}
            Result result = Result.Success;
            try
            {
                IProjectApplication ProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
                objApp = (IApplicant)this.CompList.GetByID("Applicant");
                if ((ProjApplication != null) && (objApp != null))
                {
					// The applicant component is replaced, not reused, so no key or contact from
					// an earlier edit remains in the new applicant.
					this.CompList.Remove(objApp, "Applicant");
					objApp = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, this.CurrentUser);
					if (objApp != null)
					{
						objApp.ProjectApplication = ProjApplication;
						this.CompList.Add(objApp, "Applicant");
					}
                   

                    // When the application has an address, the applicant type is Applicant and the
                    // edit page is opened with bDisable=0. Otherwise the type is Other and the
                    // page gets bDisable=1.
                    if (ProjApplication.Address.AddressKey > 1)
                    {
                        String bDisable = "0";

                        string sPropertyOwner = "";
                        if ((objApp.Contact.ContactKey) > 1)
                        {
                            sPropertyOwner = objApp.Contact.Identity.FirstName +
                                                           objApp.Contact.Identity.LastName;
                        }
                        String sData = "/ProjApplicantEdit.aspx?bDisable=" + bDisable +
                            "&OwnerName=" + sPropertyOwner;

                        OpenModalWindow(this.PagePath + sData, 800, 636, "Project Applicant");
                        this.AddCurrentPage(PageNav, "ProjApplicantEdit.aspx");
                        objApp.ApplicantType = ProjectApplicantType.Applicant;
						this.SaveStateValue("CurrentSwap", "ProjContractor.ascx");
                    }
                    else
                    {
                        String bDisable = "1";

                        String sData = "/ProjApplicantEdit.aspx?bDisable=" + bDisable;

                        OpenModalWindow(this.PagePath + sData, 800, 636, "Project Applicant");
                        this.AddCurrentPage(PageNav, "ProjApplicantEdit.aspx");
                        objApp.ApplicantType = ProjectApplicantType.Other;
						this.SaveStateValue("CurrentSwap", "ProjContractor.ascx");
                    }
                }
            }
            catch (Exception exc)
            {
                OpenErrorBox(exc);
            }
		}
		#endregion

		#region public void OnUpdateApplicant(object key)
		/// <summary>
		/// Update current applicant info for the application
		/// </summary>
		/// <param name="key">Applicant key</param>
		public void OnUpdateApplicant(object key)
		{
			IApplicant objApp = (IApplicant)this.CompList.GetByID("Applicant");
			if (objApp != null)
			{
				// With a key of 1 or less the edit page opens with whatever the applicant
				// component already holds.
				if ((int) key > 1)
				{
					objApp.ApplicantKey = (int) key;
					objApp.LoadByKey();
					this.SaveStateValue("CurrentSwap", "ProjContractor.ascx");
				}
				
				String sData = "/ProjApplicantEdit.aspx";
				OpenModalWindow(this.PagePath + sData, 800, 636, "Project Applicant");
				this.AddCurrentPage(PageNav, "ProjApplicantEdit.aspx");
			}
		}
		#endregion

		#region public Result OnDeleteApplicant()
		/// <summary>
		/// Deletes applicant from database
		/// </summary>
		/// <returns>Result</returns>
		public Result OnDeleteApplicant()
		{
			Result result = Result.Success;

			IProjectApplication objProjectAppl = this.CompList.GetById<IProjectApplication>(m_APPROJ);

			result = DeleteApplicants<IApplicantCollection>(objProjectAppl.Applicants, "gApplicants");

			// Only an Error severity gets a message box. Other failures are returned to the caller
			// without one.
			if(!result.IsSuccess && result.Severity == ResultSeverity.Error)
			{
			    result =  OpenMessageBox(GetValidationMessage(objProjectAppl as ICommonApplication, result));
			}

			return (result);
		}
		#endregion

		#region public Result OnApplicantModalOK()
		/// <summary>
		/// Set flag to add/update changes
		/// </summary>
		public Result OnApplicantModalOK()
		{
			Result result = Result.Success;
			try
			{
				// Set Finish to false so that we know when control comes into
				// OnApplicantInfoSave that it is not from the finish button.
				this.SaveStateValue("Finish", false);
                result = CloseModalView("OnApplicantInfoSave", false);
            }
			catch (Exception exc)
			{
				OpenErrorBox(exc);
			}
			return result;
		}
		#endregion

		#region public Result OnApplicantModalFinish()
		/// <summary>
		/// Set flag to add/update changes
		/// </summary>
		public Result OnApplicantModalFinish()
		{
			Result result = Result.Success;
			try
			{
                this.SaveStateValue("Finish", true);
                result = CloseModalView("OnApplicantInfoSave", false);				
			}
			catch (Exception exc)
			{
				OpenErrorBox(exc);
			}
			return result;
		}
		#endregion

		#region public void OnProjChangeApplicantsCancel()
		/// <summary>
		/// Close window on Project Applicant cancel
		/// </summary>
		public void OnProjChangeApplicantsCancel()
		{
			// Clearing the components and the page stack means a reopened view starts without the
			// applicant and application from this session.
			this.CompList.Clear();
			this.SaveStateValue(PageNav, null);
			CloseView();
		}
		#endregion

		#region public void OnProjChangeApplicantsFinish()
		/// <summary>
		/// Close window on Project Applicant finish
		/// </summary>
		public void OnProjChangeApplicantsFinish()
		{
			// The application is read before CompList is cleared so its key can still be passed
			// back to the parent view.
			IProjectApplication objProjApplication = (IProjectApplication)(this.CompList.GetByID(m_APPROJ));
			this.CompList.Clear();
			this.SaveStateValue(PageNav, null);
			if (this.ParentDelegate != null)
			{
				// A parent only receives the key of a stored application. A key of 1 or less
				// closes the view without returning a value.
				if (objProjApplication.ProjectApplicationKey > 1)
				{
					CloseView(objProjApplication.ProjectApplicationKey);
				}
				else
				{
					CloseView();
				}
			}
			else
			{
				CloseView();
            }
		}
        #endregion

		#region private Result CallContactOnClose()
		/// <summary>
		/// Validate contact applet
		/// </summary>
		/// <returns>Result</returns>
		private Result CallContactOnClose()
		{
			Result result = Result.Success;

			IApplicant objApplicant = (IApplicant)this.CompList.GetByID("Applicant");
			if (objApplicant != null)
			{
				result += ValidateContact();
			}
			return result;
		}
		#endregion

		#region private Result GetApplicantDataFromGrid()
        /// <summary>
		/// Get the existing applicant info from the grid
        /// </summary>
        /// <returns></returns>
		private Result GetApplicantDataFromGrid()
		{
			Result result = Result.Success;

			GridState appGridState = GetControlValue("gApplicants") as GridState;

			if (appGridState != null && appGridState.SelectedKey != null)
            {
				int appKey = 0;
				//Extract applicant info from grid
				appKey = (int) appGridState.SelectedKey;

				IApplicant objApplicant = (IApplicant) this.CompList.GetByID("Applicant");
				if ((objApplicant != null) && (appKey > 1))
				{
					objApplicant.ApplicantKey = appKey;
					result = objApplicant.LoadByKey();
				}
			}
			else
			{
				// Result.NoDataFound tells the caller that nothing was selected, separate from a
				// failed load.
				OpenMessageBox("Select a row from the grid.");
				result = Result.NoDataFound;
			}

			return result;
        }
		#endregion

        #region private Result DeleteApplicantDataFromGrid()
        private Result DeleteApplicantDataFromGrid()
        {
            Result result = Result.Success;
            
            GridState appGridState = GetControlValue("gApplicants") as GridState;

            if (appGridState != null && appGridState.DeletedKeys != null)
            {
                int appKey = 0;
                //Extract applicant info from grid
                appKey = (int)appGridState.DeletedKeys[0];
                if ((appKey > 1) )
                {
                    IProjectApplication objProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
                    if (objProjApplication != null)
                    {
                        foreach (IApplicant objApp in objProjApplication.Applicants)
                        {
                            if ((objApp.ApplicantKey) == appKey)
                            {
                                result = objApp.DeleteApplicant();
                                if(!result.IsSuccess)
                                    break;
                                objProjApplication.Applicants.Remove(objApp);
                                // Leaving the loop right after Remove avoids continuing to
                                // enumerate a collection that has just been changed.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                OpenMessageBox("Select a row from the grid.");
                result = Result.NoDataFound;
            }

            return result;
        }
        #endregion

		#region public Result OnCloseAndReload(bool isModal)
		#region Documentation
		/// <summary>
		/// Reload the parent view and close the appropriate view
		/// </summary>
		/// <param name="isModal">
		/// Determines whether to close the modal view or the Application view
		/// </param>
		/// <returns>Result</returns>
		#endregion
		public Result OnCloseAndReload(bool isModal)
		{
			Result result = Result.Success;
			// The applicant is saved before the view closes. A failure keeps the view open.
			result = AddOrUpdateApplicantInfo();
			if (result.IsSuccess)
			{
				if (isModal)
				{
					result = CloseModalView("OnApplicantGridReload");
				}
				else
				{
					result = CloseView("OnApplicantGridReload");
				}
			}
			return result;
		}
		#endregion
		
		#region protected override Result CheckBeforeAddOrUpdate()
		/// <summary>
		/// This method is called before saving the Applicant information - it checks to 
		/// see if the primary applicant checks need to be done and shows the respactively
		/// </summary>
		/// <returns>Result</returns>
		protected override Result CheckBeforeAddOrUpdate()
		{
			Result result = Result.Success;
			ICommonApplicant objApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
			ICommonApplication objProjectApplication = CompList.GetById<ICommonApplication>(m_APPROJ);

			// The URL is reset on every call so a prompt page from an earlier check is not opened
			// again.
			this._ChangeApplicantURL = String.Empty;

			if (ValidatePageControls())
			{
				result = ValidateChildApplets();
				// An Info severity from the child applets means they raised a prompt of their own.
				// Both that case and a failure return the prompt code, which makes the caller stop
				// before saving.
				if (!result.IsSuccess || result.Severity == ResultSeverity.Info)
				{
					return (new Result(ConfirmApplicantPromptCode, ResultSeverity.Info, "ValidateChildApplet failed"));
				}

				if (result.IsSuccess)
				{
					// Bring in the Application Information again from scratch as more than one user's action can change the application information in parallel
					result = objProjectApplication.LoadByKey();
				}

				if (result.IsSuccess)
				{
					result = CDRUtils.ValidateApplicants(objProjectApplication,
						objProjectApplication.CommonApplicationType,
						objApplicant,
						CDRApplicantChangeAction.UpdatePrimary);
					if (result.IsSuccess)
					{
						String strModalWindowTitle = String.Empty;

						switch (result.Code)
						{
							case ConfirmApplicantClearPrimaryCode:
								_ChangeApplicantURL = PagePath + "/ProjPrimaryCheck.aspx";
								strModalWindowTitle = GetConfirmApplicantChangeWindowTitle(ConfirmApplicantClearPrimaryCode);
								break;

							case ConfirmApplicantSetRespHolderCode:
								// This replaces the last segment of PagePath with the common
								// applet path. For example "App/Project" becomes
								// "App/CDRCommonApplet/RespAccountHolderCheck.aspx", because the
								// common pages sit beside the Project folder.
								this._ChangeApplicantURL = Regex.Replace(PagePath, "([^/]+)$", "CDRCommonApplet/RespAccountHolderCheck.aspx");
								strModalWindowTitle = GetConfirmApplicantChangeWindowTitle(ConfirmApplicantSetRespHolderCode);
								break;

							case ConfirmApplicantChangeCode:
								this._ChangeApplicantURL = Regex.Replace(PagePath, "([^/]+)$", "CDRCommonApplet/ChangeApplicantCheck.aspx");
								strModalWindowTitle = GetConfirmApplicantChangeWindowTitle(ConfirmApplicantChangeCode);
								break;

							case ConfirmApplicantDefPrmAndRespAchCode:
								if (HasCDRBillingLicense)
								{
									result = ChangeAccount();
									if (result.IsSuccess)
									{
										// We will do a AddOrUpdateApplicantInfo in the ProjBillAcctChngOption page, therefore we don't need to do it
										// after this call returns back i.e. in the ChangeApplicantCheck.aspx, therefore return Result.Success
										result = new Result(ConfirmApplicantPromptCode, ResultSeverity.Info, "Prompt User");
									}
								}
								break;

							default:
								result = Result.Success;		// No prompts needed
								break;
						}

						// Only the cases that set a URL open a confirmation modal here. The
						// billing case opens its own window through ChangeAccount, and the default
						// case needs no prompt.
						if (_ChangeApplicantURL.Length > 0)
						{
							// The full URL goes on the page stack here, while other places push
							// bare page names.
							AddCurrentPage(PageNav, _ChangeApplicantURL);
							result = OpenModalWindow(_ChangeApplicantURL, 600, 236, strModalWindowTitle);
							if (result.IsSuccess)
							{
								// Returning ConfirmApplicantPromptCode tells
								// OnProjApplicantEditSave not to save yet. The save then happens
								// in the handler of the prompt page.
								result = new Result(ConfirmApplicantPromptCode, ResultSeverity.Info, "Displaying Change Applicant confirmation message box.");
							}
						}
					}
				}
			}

			return (result);
		}
		#endregion

		#region private Result ClearPrimaryApplicant()
		/// <summary>
		/// Move the current primary applicant flag to the current applicant
		/// Note: UpdatePrimary makes sure that the correct xref is there
		/// </summary>
		/// <returns></returns>
		private Result ClearPrimaryApplicant()
		{
			Result result = Result.Success;
			IProjectApplication objProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
			IApplicant objApplicant = (IApplicant)this.CompList.GetByID("Applicant");

			if (objProjApplication != null && objApplicant != null)
			{
				IApplicant objPrimaryApplicant;
				result = objProjApplication.Applicants.GetPrimaryApplicant(out objPrimaryApplicant);
				// The flag is only moved when another stored applicant holds it. When the
				// applicant being saved is already primary, nothing is updated.
				if (result.IsSuccess && objPrimaryApplicant.ApplicantKey > 1 &&
					objPrimaryApplicant.ApplicantKey != objApplicant.ApplicantKey)
				{
					// Change the current primary applicant flag
					objPrimaryApplicant.IsPrimaryApplicant = false;
					result = objPrimaryApplicant.UpdateApplicant();

					//this is a special case when milestones cannot be progressed to next for various reasons
					if (result.Code == MilestoneTaskCanNotMoveToStateCode &&
						result.Severity == ResultSeverity.Warning)
					{
						OpenMessageBox("Next milestone progression failed.");
					}
				}
			}
			return result;
		}
		#endregion

		#region private Result ChangeApplicantInfoForApplications()
		#region Documentation
		/// <summary>
		/// Change Applicant for the selected applications
		/// </summary>
		/// <returns>Result</returns>
		#endregion
		private Result ChangeApplicantInfoForApplications()
		{
			Result result = Result.Success;
			ICommonApplicant objApplicant =
				(ICommonApplicant) this.CompList.GetByID("Applicant");

			IProjectApplicationCollection objFailedApplications =
			   this.CompList.GetById<IProjectApplicationCollection>("FailedApplications");
			if (objApplicant != null && objFailedApplications != null)
			{
				ArrayList objKeys = GetStateValue<ArrayList>("MultiKeys");

				// For an Update action, or any action not listed, nothing is changed and Success
				// is returned.
				switch(ApplicantChangeAction)
				{
					case CDRApplicantChangeAction.Add:
					case CDRApplicantChangeAction.UpdatePrimary:
						// IsApprovalNeeded returns the prompt code when a billing account change
						// is involved. The account options page then opens, and the updates run
						// later through OnFinalBillingAccountChangePromptMultiple instead of here.
						result = IsApprovalNeeded<IProjectApplication>(objApplicant, objKeys, ApplicantChangeAction);
						if (!result.IsSuccess)
							break;
                        
						if (result.Code == ConfirmApplicantPromptCode)
						{
							result = ChangeAccount();
							break;
						}

						result = UpdateMultipleApplications(objFailedApplications);

						if (objFailedApplications.Count > 0)
						{
							result = ShowFailedApplications();
						}
						else
						{
							CloseView(true, "Save");
						}
						
						break;

					case CDRApplicantChangeAction.Delete:
						result = RemoveApplicants<IProjectApplication>(objApplicant, objKeys, objFailedApplications);
						
						if (objFailedApplications.Count > 0)
						{
							result = ShowFailedApplications();
						}
						else
						{
							CloseView(true, "Save");
						}
						break;

					default:
						break;
				}
			}
			return result;
		}
		#endregion
        
		#region private Result UpdateMultipleApplications(IComponentCollection failedApplications)
        /// <summary>
        /// Updates the applicant on each of the selected applications
        /// </summary>
        /// <param name="failedApplications"></param>
        /// <returns></returns>
        private Result UpdateMultipleApplications(IComponentCollection failedApplications)
        {
            Result result = Result.Success;
			ArrayList keys = GetStateValue<ArrayList>("MultiKeys");

            ISupervisorApproval objSupervisorApproval =
                (ISupervisorApproval) this.CompList.GetByID("SupervisorApproval");
            // The application component is re-registered when missing so the RemoveByID in the
            // loop has an entry to replace.
            ICommonApplication objProjectApplication = this.CompList.GetById<IProjectApplication>(m_APPROJ) as ICommonApplication;
            if(objProjectApplication == null)  
                this.CompList.Add(m_APPROJ);

            ICommonApplicant objApplicant = CompList.GetById<ICommonApplicant>("Applicant");

            // This captures the user's choice once, before the loop changes IsRespAccountHolder
            // for each application.
            bool isRespAccountHolder = objApplicant.IsRespAccountHolder;

            foreach (object key in keys)
            {
                // The m_APPROJ component is replaced for every key because
                // AddOrUpdateApplicantInfo and the billing prompt read the application from
                // CompList by that id. They must see the application being processed, freshly
                // loaded, and not the previous one.
                CompList.RemoveByID(m_APPROJ);// Remove the existing component
			    objProjectApplication = this.NewComponent<IProjectApplication>() as ICommonApplication;
			    this.CompList.Add(objProjectApplication, m_APPROJ);
                objProjectApplication.PrimaryKey = key;
                result = objProjectApplication.LoadByKey();
                
                // Validate the application
                if(result.IsSuccess && !result.IsNoDataFound)
				{
					result = ValidateApplicant(objProjectApplication, objApplicant);
				}

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    objApplicant.CommonApplication = objProjectApplication;
					// Throughout this class a key above 1 marks a stored record, and every load
					// check tests for > 1. Setting the applicant's key to 1 therefore makes each
					// selected application get its own new applicant link. Without it, the link
					// saved for the previous application in the loop would be updated.
					objApplicant.PrimaryKey = 1;

					// A type that requires a responsible account holder (Yes) forces the flag on
					// for a primary applicant. In every other case the flag goes back to the value
					// captured before the loop, so a forced true on one application does not carry
					// over to the next.
					objApplicant.IsRespAccountHolder = (objProjectApplication.CommonApplicationType.RespAccountHolder == CDRRespAccountHolder.Yes && 
						objApplicant.IsPrimary) ? true : isRespAccountHolder;

					if (result.IsSuccess)
					{
						// This is the case when billing account is changed
						if (HasCDRBillingLicense && objApplicant.IsRespAccountHolder)
						{
							if (objApplicant.IsRespAccountHolder)
							{
								result = CDRUtils.SetRespAccountHolder(objProjectApplication, objApplicant, 
									objProjectApplication.CommonApplicationType.AccountType);
							}
							if (result.IsSuccess)
							{
								// An application without fees has no transactions to move, so the
								// account is changed directly. One with fees goes through the
								// transfer path, which applies ChangeAccountTransferType inside a
								// transaction.
								if (objProjectApplication.Application.Fees.Count == 0)
								{
									result = ChangeAccountAndUpdate(objProjectApplication, objApplicant);
								}
								else
								{
									// Two arguments are passed, so obj.Length is 2. The handler
									// then skips its CloseModalView, which only runs for a single
									// argument from the message box, and the loop keeps going over
									// the remaining keys.
									result = OnFinalBillingAccountChangePrompt("Ok", true);
									if (result.IsSuccess)
									{
										// After a fee transfer the approval key is set back to 1,
										// so the next application in the loop starts its transfer
										// with the approval at that key.
										objSupervisorApproval.SupervisorApprovalKey = 1;
									}
								}
							}
						}
						else
						{
							result = AddOrUpdateApplicantInfo();
						}
					}

                    // A failed application is recorded and the loop goes on to the next key. The
                    // returned result reflects only the last application processed, so callers
                    // check failedApplications.Count and not the result.
                    if(!result.IsSuccess)
                    {
                        failedApplications.Add(objProjectApplication);
                    }
                }
                else
                {
                    // Applications that do not load, or that fail ValidateApplicant, are also
                    // listed as failed.
                    failedApplications.Add(objProjectApplication);
                }
            }
            return result;
        }
		#endregion

		#region private Result ShowFailedApplications()
        /// <summary>
        /// Shows FailedApplications.aspx page on a modal window
        /// </summary>
        /// <returns></returns>
        private Result ShowFailedApplications()
        {
            Result result = Result.Success;
            String strModalWindowTitle = "Failed Applications";
            LoadLocalString(ref strModalWindowTitle, 
                "ProjChangeApplicantsFailedApplicationsTitle");
            AddCurrentPage(PageNav, "ProjChangeApplicantsFailedApplications.aspx");
            OpenModalWindow(this.PagePath + "/ProjChangeApplicantsFailedApplications.aspx",650, 616, strModalWindowTitle); 

            return result;
        }
		#endregion

		#region private Result RemoveDisplayOnlyApplications(ref ArrayList oApplications)
		/// <summary>
		/// Removes the ProjectApplications which are in display only state
		/// </summary>
		/// <param name="oApplications"></param>
		/// <returns></returns>
		private Result RemoveDisplayOnlyApplications(ref ArrayList oApplications)
		{
			Result result = Result.Success;
			ArrayList oIdsToRemove = new ArrayList();
			String oSortedIds = "";
			// Keys are only collected inside the loop and removed after it, because removing them
			// from the ArrayList while indexing over it would skip entries.
			for (int i = 0; i < oApplications.Count; i++)
			{
				IProjectApplication objProjApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
				if (objProjApplication != null)
				{
					objProjApplication.ProjectApplicationKey =
						Converter.CastToInt(
						oApplications[i]);
					result = objProjApplication.LoadByKey();

					if (result.IsSuccess && !result.IsNoDataFound &&
						objProjApplication.ProcessState.ProcessStateKey > 1)
					{
						// check the constraint
						IConstraint objConstraint = ServerApplication.NewComponent(
							"Welririx.CDR.Project.Constraint",
							null, this.CurrentUser) as IConstraint;
						if (objConstraint != null)
						{
							DBOperativeCollection operativeColl = new DBOperativeCollection();
							operativeColl.Add(
								new IDOperativeByCommonID(
								"CDR.Project",
								"Constraint.ConstraintControlType",
								ComparisonOperator.Equal,
								CDRConstraintControlEnum.ProjectChangeRelatedParties));
							operativeColl.Add(
								new IDOperativeByCommonID(
								"CDR.Project",
								"Constraint.Milestone.ProcessStateKey",
								ComparisonOperator.Equal,
								objProjApplication.ProcessState.ProcessStateKey));
							result = objConstraint.Load(operativeColl);

							if (result.IsSuccess && !result.IsNoDataFound)
							{
								// Both ReadOnly and Hide constraints on the current milestone
								// block the change. An application with no process state (key 1 or
								// less), or with no matching constraint, stays in the list.
								if (objConstraint.Setting == CDRConstraintsEnum.ReadOnly ||
									objConstraint.Setting == CDRConstraintsEnum.Hide)
								{
									oIdsToRemove.Add(
										objProjApplication.ProjectApplicationKey);
									// Application numbers are separated by newlines so each one
									// appears on its own line in the message box.
									oSortedIds += objProjApplication.ApplicationNumber;
									oSortedIds += "\n";
								}
							}
						}
					}
				}
			}

			//Remove the ids of the app which are in dispaly only state
			foreach (int id in oIdsToRemove)
			{
				// ArrayList.Remove compares with Equals on the boxed int, so it only removes
				// entries stored as int, and only the first match.
				oApplications.Remove(id);
			}

			if (oIdsToRemove.Count > 0)
			{
				OpenMessageBox("Constraints doesn't allow the following application(s) to be updated: \n" + oSortedIds);
			}

			return (result);
		}
		#endregion

		#region public void OpenChangeBillAccountApproval()
		/// <summary>
		/// Opens change associated billing account approval supervisor login page
		/// </summary>
		public void OpenChangeBillAccountApproval()
		{
			string sModalWindowTitle = "Change Associated Account";
			LoadLocalString(ref sModalWindowTitle, "ProjPrimaryChkBillAcctChngTitle");
			this.OpenModalWindow(this.PagePath + "/ProjPrimaryChkBillAcctChng.aspx", 650, 616, sModalWindowTitle);
			this.AddCurrentPage(PageNav, "ProjPrimaryChkBillAcctChng.aspx");
		}
		#endregion

		#region private bool HasBillingAccountChangeBeenApproved()
		/// <summary>
		/// Makes sure this person is a supervisor, has the necessary password and
		/// he has the 'CDR/Project/Supervisor Approval/CDR Billing/Change Billing Account' privilege
		/// </summary>
		private bool HasBillingAccountChangeBeenApproved()
		{
			bool bHasAccess = true;
			Result objResult = Result.Success;
			ISupervisorApproval objSupervisorAppr = (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");

			if (ValidatePageControls())
			{
				if (objSupervisorAppr != null)
				{
					// A single space counts as an empty user name.
					if (objSupervisorAppr.Supervisor.UserName.Length > 0 &&
						objSupervisorAppr.Supervisor.UserName.CompareTo(" ") != 0)
					{
						objResult = objSupervisorAppr.Supervisor.Load();
						if (objResult.IsSuccess && !objResult.IsNoDataFound)
						{
							if (!objSupervisorAppr.Supervisor.Employee.IsSupervisor)
							{
								String sValidationMessage = "This user name does not belong to a supervisor";
								LoadLocalString(ref sValidationMessage, "BillAcctChangeApprovalInvalidSupervisor");
								SetValidationMessage("ebSupUserName", sValidationMessage);
								bHasAccess = false;
							}
							else
							{
								// make sure the password is correct
								IAccessUser objAccessUser = ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser",
									null, this.CurrentUser) as IAccessUser;
								if (objAccessUser != null)
								{
									string sPassword = "";
									sPassword = (string) GetControlValue("ebSupPassword");

									objAccessUser.UserName = objSupervisorAppr.Supervisor.UserName;
									objResult = objAccessUser.Load();

									// match is overwritten by ComparePassword. Its result is
									// checked before match is used.
									bool match = true;
									objResult += objAccessUser.ComparePassword(sPassword, ref match);

									if (objResult.IsSuccess)
									{
										if (match)
										{
											// check that they have the needed privilege to edit this application
											if (!objAccessUser.HaveAccRight(
												"CDR/Project/Supervisor Approval/CDR Billing/Change Billing Account"))
											{
												String sMessage = "This user does not have sufficient privileges to change the associated Billing Account";
												LoadLocalString(ref sMessage, "BillAcctChangeApprovalNoPermission");
												OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Warning);
												bHasAccess = false;
											}
										}
										else
										{
											String sValidationMessage = "Invalid Password";
											LoadLocalString(ref sValidationMessage, "BillAcctChangeApprovalInvalidPassword");
											SetValidationMessage("ebSupPassword", sValidationMessage);
											bHasAccess = false;
										}
									}
									else
									{
										bHasAccess = false;
									}
								}
							}
						}
						else
						{
							String sValidationMessage = "User name is required";
							LoadLocalString(ref sValidationMessage, "BillAcctChangeApprovalUserNameRequired");
							SetValidationMessage("ebSupUserName", sValidationMessage);
							bHasAccess = false;
						}
					}
					else
					{
						String sValidationMessage = "User name is required";
						LoadLocalString(ref sValidationMessage, "BillAcctChangeApprovalUserNameRequired");
						SetValidationMessage("ebSupUserName", sValidationMessage);
						bHasAccess = false;
					}
				}
				else
				{
					// Without a supervisor approval component, approval is refused.
					bHasAccess = false;
				}
			}
			else
			{
				bHasAccess = false;
			}

			return bHasAccess;
		}
		#endregion

		#region public void OnPrimaryCheckAndBillingAccountChangeOk()
		/// <summary>
		/// Handles the OnPrimaryCheckAndBillingAccountChangeOk event.
		/// </summary>
		public void OnPrimaryCheckAndBillingAccountChangeOk()
		{
			bool bFurtherOk = false;

			// A supervisor login is only needed when TransferRequiresApproval is true. Otherwise
			// the final confirmation opens straight away.
			if (TransferRequiresApproval())
			{
				// validate super's login info first
				bFurtherOk = HasBillingAccountChangeBeenApproved();
			}
			else
			{
				bFurtherOk = true;
			}

			if (bFurtherOk)
			{
				// We will now open another window asking for final confirmation - Are you sure you want to change the billing
				// account, fee transactions will be moved etc - the Ok button will be disabled for a few seconds, to make the 
				// user read these msgs
				CloseModalView("OpenFinalBillingAccountChangePrompt");
			}
		}
		#endregion

		#region public void OnPrimaryCheckAndBillingAccountChangeCancel()
		/// <summary>
		/// OnPrimaryCheckAndBillingAccountChangeCancel event.
		/// </summary>
		public void OnPrimaryCheckAndBillingAccountChangeCancel()
		{
			CloseAndCancel();
		}
		#endregion

		#region public void OpenFinalBillingAccountChangePrompt()
		/// <summary>
		/// Open final supervisor account change prompt
		/// </summary>
		public void OpenFinalBillingAccountChangePrompt()
		{
			string sMsg = "";

			string changeMode = (string) GetStateValue("ChangeMode");
			if (changeMode != null)
			{
				if (changeMode.CompareTo("Single") == 0)
				{
					switch (ChangeAccountTransferType)
					{
						case BillingAccountChangeTransferType.MoveAllFeeTransactions:
							sMsg = "You are about to change the account associated with this application. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
							sMsg = LoadLocalString("SingleBillAcctChangeWithTransferConfirmPromptMsg");
							break;

						case BillingAccountChangeTransferType.NoFeeTransactions:
							sMsg = "You are about to change the account associated with this application. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
							sMsg = LoadLocalString("SingleBillAcctChangeConfirmPromptMsg");
							break;

						case BillingAccountChangeTransferType.MoveUnpaidFeeTransactions:
							sMsg = "You are about to change the account associated with this application. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
							sMsg = LoadLocalString("SingleBillAcctChangeMoveUnpdBalConfirmPromptMsg");
							break;
					}

					// Ok and Cancel both call the handler. It reads which button was pressed from
					// its first argument.
					OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.Warning,
						new EventDelegate(this.OnFinalBillingAccountChangePrompt),
						CmdShowMessageBox.MessageBoxButton.Ok | CmdShowMessageBox.MessageBoxButton.Cancel);
				}
				else
				{
					switch (ChangeAccountTransferType)
					{
						case BillingAccountChangeTransferType.MoveAllFeeTransactions:
							sMsg = "You are about to change the account associated with the selected applications. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
							sMsg = LoadLocalString("MultipleBillAcctChangeWithTransferConfirmPromptMsg");
							break;

						case BillingAccountChangeTransferType.NoFeeTransactions:
							sMsg = "You are about to change the account associated with the selected applications. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
							sMsg = LoadLocalString("MultipleBillAcctChangeConfirmPromptMsg");
							break;

						case BillingAccountChangeTransferType.MoveUnpaidFeeTransactions:
							sMsg = "You are about to change the account associated with the selected applications. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
							sMsg = LoadLocalString("MultipleBillAcctChangeMoveUnpdBalConfirmPromptMsg");
							break;
					}

					// In multiple mode the answer goes to the handler that loops over every
					// selected key.
					OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.Warning,
						new EventDelegate(this.OnFinalBillingAccountChangePromptMultiple),
						CmdShowMessageBox.MessageBoxButton.Ok | CmdShowMessageBox.MessageBoxButton.Cancel);
                }
            }
		}
		#endregion

        #region public Result OnFinalBillingAccountChangePrompt(params object[] obj)
		/// <summary>
		/// Handles the answer to the final billing account change prompt
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>Result</returns>
        public Result OnFinalBillingAccountChangePrompt(params object[] obj)
        {
            Result result = Result.Success;

			IProjectApplication objApplication = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
			IApplicant objApplicant = (IApplicant)this.CompList.GetByID("Applicant");
			ISupervisorApproval objSupervisorAppr = (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");

			// obj[0] is the button the user pressed in the message box. Anything other than "Ok"
			// is a cancel, and nothing is saved.
			if (obj.Length > 0 && obj[0].ToString().Equals("Ok"))
            {
                try
                {

					if (result.IsSuccess && objApplication != null && objApplicant != null)
					{
						string transName = "ProjChangePrimaryApplicantAccount";
						// The contact link change and the billing transfer share one named
						// transaction. If either fails, both are rolled back, so the applicant is
						// never linked without the account change or the other way round.
						result = objApplication.BeginTransaction(transName);
						if (result.IsSuccess)
						{
							// Finish is cleared so the applicant page flow does not treat this
							// save as a Finish click.
							this.SaveStateValue("Finish", false);
							result += AddOrUpdateContactLinkInformation();
							if (result.IsSuccess)
							{
								result += objApplication.ProcessBillingAccountTransfer(objSupervisorAppr, ChangeAccountTransferType);
							}

							if (result.IsSuccess)
							{
								result += objApplication.CommitTransaction(transName);
							}
							else
							{
								result += objApplication.RollBackTransaction(transName);
							}
						}
					}
                }
                catch(Exception e)
                {
                    OpenErrorBox(e);
                }
                
                // Only the single-argument call from the message box closes the modal and reloads
                // the grid. The multiple-application loop passes a second argument to keep the
                // view open.
                if (result.IsSuccess && obj.Length == 1 )
                    CloseModalView("OnApplicantGridReload");
            }
            return result;
        }
        #endregion

		#region public Result OnFinalBillingAccountChangePromptMultiple(params object[] obj)
		/// <summary>
		/// This handles the on final billing account change prompt multiple
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>Result</returns>
		public Result OnFinalBillingAccountChangePromptMultiple(params object[] obj)
		{
			Result result = Result.Success;
			IProjectApplicationCollection failedApplications =
				this.CompList.GetById<IProjectApplicationCollection>("FailedApplications");

			// On Cancel no application is updated. The failed list was cleared in
			// OnChangeMultipleApplications, so it is empty and the view closes with "Save".
			if (obj.Length > 0 && obj[0].ToString().Equals("Ok"))
			{
				result = UpdateMultipleApplications(failedApplications);
			}

			if (failedApplications.Count > 0)
			{
				result = ShowFailedApplications();
			}
			else
			{
				CloseView(true, "Save");
			}

			return result;
		}
		#endregion

		#region private Result AddApplicantInfoForApplications()
		#region Documentation
		/// <summary>
		/// Add the Applicant info to all the selected application
		/// </summary>
		/// <returns></returns>
		#endregion
		private Result AddApplicantInfoForApplications()
		{
			Result result = Result.Success;
			IProjectApplicationCollection objApplications =
				(IProjectApplicationCollection) NewComponent("Welririx.CDR.Project.ProjectApplicationCollection");
			IProjectApplicationCollection objFailedApplications =
				(IProjectApplicationCollection) this.CompList.GetByID("FailedApplications");
			IApplicant objApplicant =
				(IApplicant) this.CompList.GetByID("Applicant");
            ISupervisorApproval objSupervisorAppr =
                (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");

            bool CloseAndReload = true;

			ArrayList oKeys = new ArrayList();
			// oKeys is never null at this check. It is replaced with the stored MultiKeys a few
			// lines below.
			if (oKeys != null && 
                objApplications != null &&
                objFailedApplications != null && 
                objApplicant != null &&
                objSupervisorAppr != null)
			{
                objFailedApplications.Clear();// delete the failed applications - in case something went wrong earlier
				oKeys = (ArrayList) GetStateValue("MultiKeys");
				
				if (oKeys.Count > 0)
				{
					result = RemoveDisplayOnlyApplications(ref oKeys);
					if (result.IsSuccess && oKeys.Count > 0)
					{
						IProjectApplication objApplication;
						foreach (int id in oKeys)
						{
							objApplication =
								(IProjectApplication) NewComponent("Welririx.CDR.Project.ProjectApplication");
							if (objApplication != null)
							{
								objApplication.ProjectApplicationKey = id;
								objApplication.LoadByKey();
								objApplications.Add(objApplication);
							}
						}
						
						// Call Business rule - Add Applicant For All
						if (objApplications.Count > 0)
						{							
							// Applications that cannot take the applicant are returned through the
							// ref collection and not through the result.
							objApplications.AddApplicantToAll(objApplicant, objSupervisorAppr, ChangeAccountTransferType, ref objFailedApplications);
						}

						if (objFailedApplications.Count > 0)
						{
							// The collection is added again under the same id so the failed
							// applications page can read it.
							this.CompList.Add(objFailedApplications, "FailedApplications");
							CloseAndReload = false;

							String strModalWindowTitle = "Failed Applications";
							LoadLocalString(ref strModalWindowTitle,
								"ProjChangeApplicantsFailedApplicationsTitle");
							AddCurrentPage(PageNav, "ProjChangeApplicantsFailedApplications.aspx");
							OpenModalWindow(this.PagePath + "/ProjChangeApplicantsFailedApplications.aspx",650, 616, strModalWindowTitle); 
						}
					}
				}
			}

			if (CloseAndReload)
			{
				CloseView(true, "Save");
			}
			
			return result;
		}
		#endregion
		
		#region public void OnCloseMultipleApplications()
		/// <summary>
		/// Closes the multiple applications view with an OK Result
		/// </summary>
		public void OnCloseMultipleApplications()
		{
			CloseView(true);
		}
		#endregion

		#region public void OnCloseFailedApplications()
		#region Documentation
		/// <summary>
		/// Closes the Failed Applications view with an OK Result
		/// </summary>
		#endregion
		public void OnCloseFailedApplications()
		{
			// Closing the failed list then closes the multiple-applications view through its own
			// handler.
			CloseModalView("OnCloseMultipleApplications");
		}
		#endregion

		#region public Result OnCantDeletePrimaryApplicantMessageOK(params object[] obj)
		#region Documentation
		/// <summary>
		/// This is the handler when trying to remove a primary applicant
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>Result</returns>
		#endregion
		public Result OnCantDeletePrimaryApplicantMessageOK(params object[] obj)
		{
			Result result = Result.Success;
			if (obj.Length > 0 && obj[0].ToString().Equals("Ok"))
			{
				CloseModalView("OnCloseMultipleApplications");
			}
			return result;
		}
		#endregion

		#region public override Result OnCheckApplicantOk()
		/// <summary>
		/// Handler to do the Applicant Info and Contact Info validation
		/// and the Responsible Account Holder check
		/// </summary>
		/// <returns>Result</returns>
		public override Result OnCheckApplicantOk()
		{
            return CheckApplicantOkHandler();
        }
		#endregion
        
		#region public override Result OnCheckApplicantCancel()
		/// <summary>
		/// Responsible Account Holder check - Answer No
		/// </summary>
		/// <returns>Result</returns>
		public override Result OnCheckApplicantCancel()
		{
			return OnCheckApplicantCancel(CompList.GetById<ICommonApplicant>("Applicant"));
        }
        #endregion
        
		#region public override Result ChangeAccount()
		#region Documentation
		/// <summary>
		/// Opens the Project Billing Account Change page
		/// </summary>
		/// <returns></returns>
		#endregion
		public override Result ChangeAccount()
		{
			Result result = Result.Success;

			String sModalWindowTitle = "Account Change Options";
			LoadLocalString(ref sModalWindowTitle
				, "ProjBillAcctChngOptionPageTitle");

			AddCurrentPage(PageNav, "ProjBillAcctChngOptionPage.aspx");

			// The options page chooses how fees move (ChangeAccountTransferType), which the final
			// prompt then uses.
			result = OpenModalWindow(this.PagePath + "/ProjBillAcctChngOptionPage.aspx", 450, 425, sModalWindowTitle);
			return result;
		}
		#endregion
		#endregion
	}
}
