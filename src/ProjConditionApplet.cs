/*
 * Drives the condition page and its supervisor-approval popup. The data InitView overload stores
 * the keys and mode in state, loads the condition and project, and opens the page. InitialLoad
 * then fills the edit boxes and records the original approval values. OnConditionSave resolves the
 * condition type and validates the page. When the type needs supervisor approval and the approval
 * is being set or changed, it calls this applet's class again as a child with the condition,
 * project and mode instead of saving. OnConditionSuperSave checks the supervisor's name, role,
 * expiry and password before adding or updating the condition. Steps share objects through
 * CompList IDs and per-viewer state values.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using Welririx.Core;
using Welririx.Resources;
using Welririx.Core.AccessControl;
using Welririx.Core.Collections;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Logging;
using Welririx.Core.Queuing;
using Welririx.Core.Data.Query;
using Welririx.Main;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
	public class ProjConditionApplet : InfoViewerApplet
	{

		#region Constructor

		public ProjConditionApplet()
		{}

		#endregion Constructor

		#region Properties

		private const string m_Condition = "Condition";
		private const string m_APPL = "ProjectApplication";
		private const string m_SupervisorApproval = "SupervisorApproval";
		private const string m_PageNav = "PageNav";
		/// <summary>
		/// Result code that OnConditionSave returns when the save was handed to the supervisor
		/// popup. OnConditionSaveClose checks it so the window stays open.
		/// </summary>
		private const int m_SUPERVISOR_REQUIRED = 100;
		/// <summary>
		/// Result code for failed page validation, which OnConditionSaveClose also treats as "do
		/// not close".
		/// </summary>
		private const int RESULTID_INVALIDPAGECTRL			= 200;
		protected override string PageUrl
		{
			get { return PagePath + "/ProjCondition.aspx"; }
		}

		protected string SessionPopupSource
		{
			// The session key includes the viewer's instance id, so each viewer keeps its own
			// popup source entry.
			get { return VContext.InstanceId + "_SOURCE"; }
		}
		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Stores the key and component name. It then looks for a grid state whose control value
		/// matches "gConditions". Only when there is a source control and that grid state is
		/// registered under its own ID are the grid name and zoom column recorded. Every other case
		/// nulls the init value and zoom column.
		/// </summary>
		public override Result InitInfoViewer(object key, string componentName)
		{
			// get the value(s) from the calling grid
			this.SaveStateValue("InfoViewerInitVal", key);
			this.SaveStateValue("InfoViewerComponentName", componentName);

			// The cast runs before the SourceID check; a missing grid state clears the init values
			// below.
			GridState cGrid = (GridState) GetControlValueContaining("gConditions");

			if ((VContext.SourceID != null) && (VContext.SourceID.Length > 0) && (cGrid != null))
			{
				string sGridID = cGrid.ID;
				if ((VContext.ControlValues[sGridID] != null) && (VContext.ControlValues[sGridID] is GridState))
				{
					this.SaveStateValue("InfoViewerGridName", sGridID);
					// When no zoom column was used, it falls back to the primary column. For
					// example, LastZoomColumn "" saves PrimaryColumn.
					if ((cGrid.LastZoomColumn == null) || (cGrid.LastZoomColumn == ""))
						this.SaveStateValue("LastZoomColumn", cGrid.PrimaryColumn);
					else
						this.SaveStateValue("LastZoomColumn", cGrid.LastZoomColumn);
				} // end if VContext.ControlValues[sGridID] != null)...
				else
				{
					this.SaveStateValue("InfoViewerInitVal", null);
					this.SaveStateValue("LastZoomColumn",null);
				} // end else if VContext.ControlValues[sGridID] != null)...
			} // end if (VContext.SourceID != null)...
			else
			{
				this.SaveStateValue("InfoViewerInitVal", null);
				this.SaveStateValue("LastZoomColumn",null);
			} // end else if (VContext.SourceID != null)...
			return Result.Success;
		} // end InitInfoViewer()

		//used when called from Supervisor approval
		//View Mode
		public Result InitView(ICondition oConditionValues, IProjectApplication oProject, string EditMode)
		{
			// Supervisor-mode overload. The condition and project are handed over so that the
			// modal save acts on the objects edited in the data view.
			Result rReturn = Result.Success;

			// ViewPage "Supervisor" makes InitialLoad return at once, skipping the base load and
			// control filling.
			this.SaveStateValue("ViewPage","Supervisor");
			this.SaveStateValue("CurrentMode", EditMode);
			CompList.Add(m_Condition, oConditionValues);
			CompList.Add(m_APPL, oProject);

			rReturn = OpenModalWindow(PagePath + "/ProjConditionSupervisor.aspx",400,166, "Supervisor Approval");

			return rReturn;
		}
		/// <summary>
		/// Data-mode overload: mode, project key and condition key go into state before
		/// InitInfoViewer and the loads run. Any exception is shown in an error box, and the last
		/// Result is returned.
		/// </summary>
		public Result InitView(object objKey, object objProjKey, object objMode)
		{
			Result rReturn = Result.Success;

			try
			{
				this.SaveStateValue("CurrentMode", objMode);

				this.SaveStateValue("ApplicationKey", objProjKey);

				this.SaveStateValue("InitialCondKey", objKey);

				// Empty originals keep OnConditionSave's later comparison working on a non-null
				// string. InitialLoad overwrites them only in Update mode.
				this.SaveStateValue("OrigApprCode","");
				this.SaveStateValue("ViewPage","Data");
				this.SaveStateValue("OrigApprBy","");

				rReturn = InitInfoViewer(objKey, m_Condition);

				// objKey must be a boxed int; anything else throws, and the error box below
				// catches it.
				int iKey = (int) objKey;

				string strMode = "";
				strMode = objMode.ToString();

				ICondition oCondition = (ICondition) ServerApplication.NewComponent("Welririx.CDR.Project.Condition", null, CurrentUser);
				IProjectApplication oProject = (IProjectApplication) ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);

				if(oProject != null)
					CompList.Add(oProject, m_APPL);

				if(oCondition != null)
					CompList.Add(oCondition, m_Condition);

				// Keys of 1 or less mean there is no stored condition. For example, key 1 in
				// Update mode skips the load.
				if( ((iKey > 1) && (strMode == "Update")) )
				{
                    oCondition.ConditionKey = iKey;
					rReturn = oCondition.LoadByKey();
				}
				oProject.ProjectApplicationKey = (int) objProjKey;
				rReturn = oProject.LoadByKey();

				// The window opens only if the project loaded. A failed load returns its Result
				// instead.
				if(rReturn.IsSuccess)
					rReturn = OpenWindow(PageUrl, 700, 636);

			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return rReturn;
		}


		protected override Result InitialLoad()
		{
			Result rReturn = Result.Success;

			try
			{
				
				// These values come from whichever InitView overload ran. ViewPage must be set,
				// because CompareTo is called on it.
				string strMode = (string) this.GetStateValue("CurrentMode");
				string strOrigApprCode = (string) this.GetStateValue("OrigApprCode");
				string strViewPage = (string) this.GetStateValue("ViewPage");
				string strOrigApprBy = (string) this.GetStateValue("OrigApprBy");
				
				if (strViewPage.CompareTo("Supervisor") == 0)
				{
					return rReturn;
				}
			
				// In Add mode there is no record to page through and nothing yet to
				// save-and-close, so the prev, next and save-close buttons are hidden.
				if (strMode == "Add")
				{
					Welririx.UI.Web.Controls.Button btPrevButton = (Welririx.UI.Web.Controls.Button) FindControl("btPrev");
					if (btPrevButton != null)
					{
						btPrevButton.Visible = false;
					}

					Welririx.UI.Web.Controls.Button btNextButton = (Welririx.UI.Web.Controls.Button) FindControl("btNext");
					if (btNextButton != null)
					{
						btNextButton.Visible = false;
					}

					Welririx.UI.Web.Controls.Button btSaveClose = (Welririx.UI.Web.Controls.Button) FindControl("btSaveClose");
					if (btSaveClose != null)
					{
						btSaveClose.Visible = false;
					}
				}
				if (strViewPage.CompareTo("Data") == 0)
				{
					rReturn = base.InitialLoad();
					
					// InitialCondKey is unboxed as int, so it must have been stored as one by the
					// data InitView.
					int iKey = (int) this.GetStateValue("InitialCondKey");
					if ( (strMode == "Update") && (iKey > 1) )
					{
						
						// A fresh component is loaded here, separate from the one in CompList. Its
						// fields only fill the edit boxes and the saved originals.
						ICondition oCondition = (ICondition) NewComponent("Welririx.CDR.Project.Condition");
						if(oCondition != null)
						{
                            oCondition.ConditionKey = iKey;
							rReturn = oCondition.LoadByKey();
							if (rReturn.IsSuccess)
							{
								SetControlValue("ebConditionType", oCondition.ConditionType.Code);
								SetControlValue("ebApproval", oCondition.ApprovalCode.Code);
								SetControlValue("ebApprovedBy", oCondition.ApprovedBy.EmployeeID);
								SetControlValue("ebAssignedTo", oCondition.AssignedTo.EmployeeID);
								SetControlValue("HTMLComments2", oCondition.Comments);
								//Save our original Conditions to the session so we can check at update time

								this.SaveStateValue("OrigApprBy",oCondition.ApprovedBy.EmployeeID);
								this.SaveStateValue("OrigApprCode",oCondition.ApprovalCode.Code);
							}
						} //Condition = Nothing
					} //Key > 1

				}
			}// End of Try
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return rReturn;
		} //End of InitialLoad

		/// <summary>
		/// args[0] is true, and args[1] is the application type key when a project is registered;
		/// it is loaded first if needed. Without a project, args[1] stays null.
		/// </summary>
		public Result ProjConditionTypePopup()
		{
			Result rReturn = Result.Success;
			object[] args = new object[2];
			args[0] = true;
			IProjectApplication Appl = (IProjectApplication) CompList.GetByID(m_APPL);
			if (Appl != null)
			{
				if (Appl.IsLoaded == false) {Appl.LoadByKey();}
				args[1] = Appl.ApplicationType.ApplicationTypeKey;
			}		
			// The requesting control's ID is saved so that ConditionPopupClosed knows which
			// control receives the chosen code.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			rReturn = CallChildApplet("Welririx.CDR.Project.ProjConditionTypePopupApplet", new EventDelegate(this.ConditionPopupClosed),args);

			return rReturn;
		}
	
		public Result OnConditionSave()
		{
			Result rReturn = Result.Success;
			bool bRefreshParent = false;
			IProjectApplication ProjApp = (IProjectApplication) CompList.GetByID(m_APPL);
			ICondition condition = (ICondition) CompList.GetByID(m_Condition);
			if (condition != null)
			{
				// A type key of 1 or less means only a code was entered. The type is looked up by
				// code among the application type's types, ignoring case, so "abc" matches "ABC".
				// If nothing matches, the type stays as it was.
				if(condition.ConditionType.ConditionTypeKey <=1)
				{
					if(condition.ConditionType.ConditionTypeKey <=1)	
					{
						IConditionTypeCollection ConditionTypeCollection = (IConditionTypeCollection) ServerApplication.NewComponent("Welririx.CDR.Project.ConditionTypeCollection", null, CurrentUser);
						if(ConditionTypeCollection!=null)
						{
							ConditionTypeCollection.ApplicationType = ProjApp.ApplicationType.ApplicationTypeKey;
							ConditionTypeCollection.Load();
							foreach(IConditionType CondType in ConditionTypeCollection)
							{
								if(CondType.Code.ToUpper().CompareTo(condition.ConditionType.Code.ToUpper())==0)
								{
									condition.ConditionType = CondType;
									break;
								}
							}
						}
					}
				}
				if(ValidatePageControls())	
				{
					//Need to check if the Supervisor had been supplied and
					//if the value had changed;
					string Mode = (string)this.GetStateValue("CurrentMode");
					string strOrigApprCode = (string) this.GetStateValue("OrigApprCode");
					// DateTime(1,1,1) serves as the "no approval date" value when approval is
					// cleared.
					DateTime MyDate = new DateTime(1,1,1);
					condition.ProjectApplication.ProjectApplicationKey = ProjApp.ProjectApplicationKey;
					bRefreshParent = true;

					// Popup rules: if approved with a blank code, or with a code different from
					// the original, the popup opens. If not approved but a code is present, the
					// popup also opens. If not approved and the code is blank, the approval fields
					// are cleared. For example, original "A", now "B" and approved opens the
					// popup. A single space counts as blank.
					if (condition.ConditionType.IsSupervisorApprovalRequired == true)
					{
						bool bPopUpFlag = false;
						if(condition.IsApproved)
						{
							if(condition.ApprovalCode.Code.Length == 0 || condition.ApprovalCode.Code.CompareTo(" ")== 0)
							{
								bPopUpFlag = true;
							}
							else if (strOrigApprCode.CompareTo(condition.ApprovalCode.Code)!= 0)
							{
								bPopUpFlag = true;
							}
						}
						else
						{
							if(condition.ApprovalCode.Code.Length > 0 && condition.ApprovalCode.Code.CompareTo(" ")!= 0)
							{
								bPopUpFlag = true;
							}
							else
							{
								condition.ApprovedDateTime = MyDate;
								condition.ApprovedBy.EmployeeID = "";					
								condition.IsApproved = false;
							}
						}
						if(bPopUpFlag == true)
						{
							// Nothing is saved here when the popup opens. The error result stops
							// callers from closing, and OnConditionSuperSave does the actual save.
							rReturn = CallChildApplet("Welririx.CDR.Project.ProjConditionApplet", new EventDelegate(this.SupervisorDelegate), condition, ProjApp, Mode);
							if(rReturn.IsSuccess)
							{
								rReturn = new Result(m_SUPERVISOR_REQUIRED,ResultSeverity.Error, "");
							}
							bRefreshParent = false;
						}
					} 
					else
					{
						// For types without supervisor approval, a blank code still clears the
						// approval date, approver and flag.
						if(condition.ApprovalCode.Code.Length == 0 || condition.ApprovalCode.Code.CompareTo(" ")== 0)
						{
							condition.ApprovedDateTime = MyDate;
							condition.ApprovedBy.EmployeeID = "";					
							condition.IsApproved = false;
						}
					}
					if(bRefreshParent == true)
					{

						// Adding closes the view after success, while an update leaves it open.
						if(Mode == "Add")
						{
							rReturn = ProjApp.AddCondition(condition);
							if(rReturn.IsSuccess) 
							{
								rReturn = OnCloseCondition();
							}
						}
						else
						{
							rReturn = ProjApp.UpdateCondition(condition);
						}
						this.IsClean = true;
					}

				}//ValidatePage
				else
				{
					rReturn = new Result(RESULTID_INVALIDPAGECTRL,ResultSeverity.Error, "");
				}
			}//Condition

			return rReturn;
		} //end of OnConditionSave()

		/// <summary>
		/// OnConditionSave closes the view only when IsSuccess holds and the result is neither the
		/// supervisor-required nor the invalid-page code.
		/// </summary>
		public Result OnConditionSaveClose()
		{
			Result rReturn = Result.Success;

			rReturn = OnConditionSave();

			if(rReturn.IsSuccess)
			{
				if(!(rReturn.Severity == ResultSeverity.Error && (rReturn.Code == m_SUPERVISOR_REQUIRED || rReturn.Code == RESULTID_INVALIDPAGECTRL)))
				{
					//If from Zoom close the zoom popup
					CompList.Clear();
					rReturn = OnCloseCondition();
				}
			}
			return rReturn;
		} // end OnConditionSaveClose()

		/// <summary>
		/// A first value of false closes the condition view. True, or no values at all, leaves it
		/// open. vals[0] must be a bool.
		/// </summary>
		public Result SupervisorDelegate(params Object[] vals)
		{
			Result rReturn = Result.Success;
			if(vals.Length > 0)
				if((bool)vals[0] == false)
				{
					rReturn = OnCloseCondition();
				}


			return rReturn;
		}//end of SupervisorDelegate()

		public Result OnCloseCondition()
		{
			Result rReturn = Result.Success; 
			// Clearing CompList before CloseView drops the condition and project held for this
			// view.
			CompList.Clear();
			rReturn = base.CloseView(true, false);
			return rReturn;
		}

		/// <summary>
		/// Walks every cell of the selected rows. The key column sets the condition's type key only
		/// when it is above 1, and the code column is written into the control whose ID was stored
		/// in session. int.Parse throws on a non-numeric key. It returns Success even when nothing
		/// was selected.
		/// </summary>
		public Result ConditionPopupClosed(params object[] val)
		{
			if (val != null && val.Length > 0)
			{
				if(val[0] is GridState)
				{
					GridState Grid = val[0] as GridState;
					ICondition Condition = (ICondition) CompList.GetByID(m_Condition);
					if (Condition != null && Grid.SelectedRows.Count >0)
					{
						foreach (GridState.GridRow row in Grid.SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{
								if(cell.Column.ID != null)
								{
									if(cell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey")==0)
									{
										int iConditionTypeKey = int.Parse(cell.Value.ToString());
										if(iConditionTypeKey>1)
											Condition.ConditionType.ConditionTypeKey = iConditionTypeKey;
									}			
									else if(cell.Column.Bind.CompareTo("ConditionType.Code")==0)
									{
										SetControlValue((string) VContext.Session[SessionPopupSource], cell.Value.ToString());
									}
								}
							}
						}
					}
				}
			}
			return Result.Success;
		}

		public void OnConditionSuperClose()
		{
			CloseModalView(true, true);
		}

		/// <summary>
		/// Needs the approval, condition and project objects in CompList; if any one is missing, it
		/// returns Success without saving. Validation failures set bSave false and show messages,
		/// and the modal stays open.
		/// </summary>
		public Result OnConditionSuperSave()
		{
			Result rReturn = Result.Success;
			bool bSave = true;
			string Mode = (string)this.GetStateValue("CurrentMode");
			ISupervisorApproval SuperApprove = (ISupervisorApproval) CompList.GetByID(m_SupervisorApproval);
			ICondition Condition = (ICondition) CompList.GetByID(m_Condition);
			IProjectApplication ProjApp = (IProjectApplication) CompList.GetByID(m_APPL);
			if (SuperApprove != null && Condition != null && ProjApp != null)
			{
				if( Mode == "Add")
				{
					Condition.IsApproved = false;
				}
				if (SuperApprove.Supervisor.UserName.Length > 0 && SuperApprove.Supervisor.UserName.CompareTo(" ")!=0)
				{
					rReturn = SuperApprove.Supervisor.Load();
					if (rReturn.IsSuccess)
					{
						if (!SuperApprove.Supervisor.Employee.IsSupervisor)
						{
							SetValidationMessage("ebUserName","This user name does not belong to a supervisor");
							bSave = false;
						}
						else
						{
							IAccessUser AccessUser = (IAccessUser) ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, CurrentUser);
							if (AccessUser != null)
							{
								string sPassword = (string) GetControlValue("ebPassword");
								bool bPasswordMatches = true;
								AccessUser.UserName = SuperApprove.Supervisor.UserName;
								AccessUser.Load();
								// An expire date of DateTime(1,1,1) means no expiry. Otherwise the
								// date must lie in the future.
								if ((AccessUser.Employee.ExpireDate.CompareTo(new DateTime(1,1,1))==0) || (AccessUser.Employee.ExpireDate.CompareTo(DateTime.Now)>0))
								{
									// Adding combines the comparison's result into rReturn, so a
									// failed comparison stops the save.
									rReturn += AccessUser.ComparePassword(sPassword, ref bPasswordMatches);
									if (rReturn.IsSuccess && !bPasswordMatches)
									{
										bSave = false;
										SetValidationMessage("ebPassword", "Invalid Password");
									}
								}
								else
								{
									SetValidationMessage("ebUserName", "This supervisor has expired");
									bSave = false;
								}
							}
						}
					}
				}
				else
				{
					SetValidationMessage("ebUserName", "A supervisor user name is required");
					bSave = false;
				}
				if (rReturn.IsSuccess)
				{
					if(bSave)
					{
						DateTime dDefTime = new DateTime(1,1,1);
						Condition.ProjectApplication.ProjectApplicationKey = ProjApp.ProjectApplicationKey;
						Condition.ApprovedBy.EmployeeID = SuperApprove.Supervisor.Employee.EmployeeID;
						// Approval is set and then reverted when the code is blank. For example,
						// code " " saves the condition unapproved even with a valid password.
						Condition.IsApproved = true;
						if(Condition.ApprovalCode.Code.Length == 0 || Condition.ApprovalCode.Code.CompareTo(" ")== 0)
						{
							if(Condition.IsApproved)
							{
								Condition.ApprovedDateTime = dDefTime;
								Condition.ApprovedBy.EmployeeID = "";					
								Condition.IsApproved = false;
							}
						}
						
						if(Mode == "Add")
						{
							rReturn = ProjApp.AddCondition(Condition);
						}
						else
						{
							rReturn = ProjApp.UpdateCondition(Condition);
						}
					}
				}
				if (rReturn.IsSuccess)
				{
					// The modal closes only after a successful save, leaving the messages visible
					// otherwise.
					if (bSave)
					{
						CompList.Clear();
						rReturn = CloseModalView(true, false);
					}
				}
			}
			return rReturn;
		}//END OF OnConditionSuperSave()

		public Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result rReturn = base.InfoNextButtonClicked(val, windowClosed);
			return rReturn;
		} //end of InfoNextButtonClicked

		public Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result rReturn = base.InfoPreviousButtonClicked(val, windowClosed);
			return rReturn;
		} //end of InfoPreviousButtonClicked()

	

		#endregion Public Methods

		#region CleanUpStateSettings
		/// <summary>
		/// Removes every state value the InitView overloads and InitialLoad set, plus this viewer's
		/// popup source session entry.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			this.ClearStateValue("CurrentMode");			
			this.ClearStateValue("ApplicationKey");
			this.ClearStateValue("InitialCondKey");
			this.ClearStateValue("OrigApprCode");
			this.ClearStateValue("OrigApprBy");
			this.ClearStateValue("ViewPage");
			if (VContext.Session[SessionPopupSource]!= null)
			{
				VContext.Session.Remove(SessionPopupSource);
			}
		}
		#endregion

		#region SetDefaultValues
		/// <summary>
		/// Runs the base defaults first, then clears CompList and registers a new
		/// SupervisorApproval component, which OnConditionSuperSave later reads back by ID.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result rReturn = Result.Success;
			// FullPage validation means ValidatePageControls in OnConditionSave checks the whole
			// page.
			PageValidationMode = PageValidationMode.FullPage;
			try
			{
				this.SaveStateValue("CurrentMode", "");
				this.SaveStateValue("ApplicationKey", 1);
				
				
				rReturn = base.SetDefaultValues();
				if (CompList != null)
				{	
					CompList.Clear();
				}
				ISupervisorApproval SupvApprove = (ISupervisorApproval) ServerApplication.NewComponent("Welririx.CDR.Project.SupervisorApproval", null, CurrentUser);
				if (SupvApprove != null)
				{
					CompList.Add(SupvApprove, m_SupervisorApproval);
				}

			} // end of Try
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			} // end of Catch

			return rReturn;
		}
		#endregion
	}
}
