using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.ControlBlocks;
using Welririx.Core.Structure;
using Welririx.UI.Web;
using Welririx.UI.Web.Configuration;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Internals;
using Welririx.CDR.Building;
using Welririx.Core.Document;
using Welririx.Core.AccessControl;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjSupervisorOverrideApplet
	/// </summary>
	public class ProjSupervisorOverrideApplet : ChildVisualApplet
	{
		#region CONSTAND DECLARATION

		private const string m_SUPOVR = "SupervisorApproval";
		private const string m_APPL = "ProjectApplication";

		#endregion

		#region PRIVATE MEMBER
		/// <summary>
		/// Checks if the user has supervisor override access
		/// </summary>
		protected bool HasSupervisorOverrideAccess
		{
			get
			{
				// A missing state value counts as no access, so the password path is the default.
				return ((GetStateValue("HasSupervisorOverrideAccess") != null) && (bool)GetStateValue("HasSupervisorOverrideAccess"));
			}
			set
			{
				SaveStateValue("HasSupervisorOverrideAccess",value);
			}
		}

		#endregion

		#region PUBLIC CONSTRUCTOR
		public ProjSupervisorOverrideApplet()
		{
			
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// Initializes the view for supervisor override page
		/// </summary>
		/// <param name="key">key of the ProjectApplication to override</param>
		/// <returns>Result</returns>
		public Result InitView(int key)
		{
			Result res = Result.Success;

			// Keys of 1 or less are rejected without a database load.
			if(key > 1)
			{

				IProjectApplication ba = (IProjectApplication)(CompList.GetByID(m_APPL));
				
				ba.ProjectApplicationKey = key;
				res = ba.LoadByKey();
				
				if(res.IsSuccess)
				{
					// A successful load may still find no row, which is reported separately from a
					// failure.
					if(!res.IsNoDataFound)
					{
						res = OpenModalWindow(PagePath + "/ProjSupervisorOverride.aspx",720,586,"Supervisor Override");
					}
					else
					{
						res = OpenMessageBox("Invalid Project Application Key");
					}
				}
				
			}
			else
			{
				res = OpenMessageBox("Invalid Project Application Key");
			}

			return res;
		}

		#endregion

		#region PROTECTED METHODS

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			res = base.SetDefaultValues();

			if(res.IsSuccess)
			{
				// Components are only created when absent, so an application loaded by InitView is
				// not replaced here.
				if(CompList.GetByID(m_SUPOVR) == null)
				{
					ISupervisorApproval sAppr = NewComponent<ISupervisorApproval>();

					if(sAppr != null)
					{
						CompList.Add(sAppr,m_SUPOVR);
					}
				}

				if(CompList.GetByID(m_APPL) == null)
				{
					IProjectApplication pAppl = NewComponent<IProjectApplication>();
					if(pAppl!=null)
					{
						CompList.Add(pAppl,m_APPL);
					}
				}
			}

			return res;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("HasSupervisorOverrideAccess");
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			
			IProjectApplication ba = (IProjectApplication)(CompList.GetByID(m_APPL));

			if(ba != null)
			{
				if(ba.IsLoaded)
				{
					//Check if user has access for supervisor override based on the current status of project application
					//and the application type
					bool supervisorAccess = ( CurrentUser.HasAccess( 
						"CDR",
						"Project",
						"Application Types",
						ba.ApplicationType.ApplicationType,
						"Application",
						"View Application",
						"Action Menu",
						"Supervisor Override" ) &&
						CurrentUser.HasAccess( 
						"CDR",
						"Project",
						"Status Codes",
						"Application",
						"View Application",
						"Action Menu",
						"Supervisor Override",
						"Status",
						ba.ProjectApplicationStatus.Code ) );

					if( supervisorAccess )
					{
						HasSupervisorOverrideAccess = true;
					}else{
						HasSupervisorOverrideAccess = false;
					}

					// The current user's own rights replace the name/password entry, so those
					// fields are filled and locked.
					if(HasSupervisorOverrideAccess)
					{
						//Lock Supervisor Name and Password controls and pre-populate with current user
						EditBox ebUserName = (EditBox)FindControl("ebUserName");
						if(ebUserName!=null)
						{
							ebUserName.Value = CurrentUser.UserName;
							ebUserName.Enabled = false;
						}
				
						EditBox ebPassword = (EditBox)FindControl("ebPassword");
                
						if(ebPassword!=null)
						{
							// Display only; OnSupervisorOverrideSave never reads the password when
							// HasSupervisorOverrideAccess is true.
							ebPassword.Value = "*********";
							ebPassword.Enabled = false;
						}
					}
					
					//Set the ProjectApplication Milestones based on the current status and status setup
					ISupervisorApproval sAppr = (ISupervisorApproval)(CompList.GetByID(m_SUPOVR));

					if(sAppr != null)
					{
						// The from milestone is the application's current process state.
						sAppr.MilestoneFrom.ProcessStateKey = ba.ProcessState.ProcessStateKey;
					  	res = sAppr.MilestoneFrom.LoadByKey();

						if(res.IsSuccess)
						{
							IApplicationProcessState newState;

							//Get the milestone to go to
							res = ba.GetNextProcessState(out newState);

							//NOTE: In the logic of ProcessNextState, the currect status will be updated
							//in the BusinessRuleProcessor component when the Business Rules are executed
							//so that any new milestones using the old current state will be picked up
							//correctly.  In this manner we can use one status setup for supervisor override
							//and do both milestones in one step.

							if(newState != null)
							{
								sAppr.MilestoneTo.ProcessStateKey = newState.ProcessStateKey;
								res = sAppr.MilestoneTo.LoadByKey();
								
							}
							else
							{
								//Tell the user there is no milestone to go to
								sAppr.MilestoneTo.Code = "Not Available";
							}
						}
					}
					else
					{
						res = OpenMessageBox("Cannot find BuildingApplication object from CompList");
					}
		
				}
				else
				{
					res = OpenMessageBox("ProjectApplication is not loaded");
				}
		
			}
			else
			{
				res = OpenMessageBox("Cannot find ProjectApplication object from CompList");
			}

			return res;

		}

		public Result OnSupervisorOverrideSave()
		{
			Result res = Result.Success;
			bool canOverride = false;

			IAccessUser acessUser = (IAccessUser)ServerApplication.NewComponent(typeof(AccessUser), null, CurrentUser);
			IProjectApplication ba = (IProjectApplication)(CompList.GetByID(m_APPL));
			
			if(acessUser != null)
			{
				if(ba != null)
				{
					ISupervisorApproval sAppr = (ISupervisorApproval)(CompList.GetByID(m_SUPOVR));
					if(sAppr != null)
					{
						// Without the current user's access, the named supervisor must be loaded,
						// the password checked, and the same two access checks repeated for that
						// account.
						if(!HasSupervisorOverrideAccess)
						{
							string pwd = "";
					
							//We need to collect uid/pwd, verify it, and validate
							//the user for access.
							pwd = (string)GetControlValue("ebPassword");

							//Load the supervisor
							acessUser.UserName = sAppr.Supervisor.UserName;
							res = acessUser.Load();
																		
							if(res.IsSuccess)
							{
								if(!res.IsNoDataFound)
								{

									//Check the pasword
									bool pwdOk = true;
									// pwdOk starts true, so its result is only trusted when the
									// compare call succeeds.
									res += acessUser.ComparePassword(pwd,ref pwdOk);

									if(res.IsSuccess)
									{
										if(pwdOk)
										{
											//Check if the user has access to Supervisor Override
											//NOTE: At this time, it has been checked logically just before
											//showing the screen, but we may borrow this for verification
											canOverride = ( acessUser.HasAccess( 
												"CDR",
												"Project",
												"Application Types",
												ba.ApplicationType.ApplicationType,
												"Application",
												"View Application",
												"Action Menu",
												"Supervisor Override" )
												&&
												acessUser.HasAccess( 
												"CDR",
												"Project",
												"Status Codes",
												"Application",
												"View Application",
												"Action Menu",
												"Supervisor Override",
												"Status",
												ba.ProjectApplicationStatus.Code ) );
											
											if(canOverride)
											{
												// The approval is recorded against the verified
												// supervisor, not the logged-in user.
												sAppr.Supervisor = acessUser;
											}
											else
											{
												res = SetValidationMessage("ebUsername",LoadLocalString("NoAccess"));
											}
                                    	
										}							
										else
										{
											res = SetValidationMessage("ebPassword",LoadLocalString("InvalidPassword")); 
										}
									}
								}
								else
								{
									res = SetValidationMessage("ebUsername",LoadLocalString("InvalidUsername"));  
								}

							}


					
						}
						else
						{
							sAppr.Supervisor = CurrentUser;
						}

						// canOverride is only set on the password path, so one of the two flags
						// must hold before the state is advanced.
						if(res.IsSuccess && 
							(canOverride || this.HasSupervisorOverrideAccess))
						{
							//Do the milestones, and current
							res = ba.ProcessNextState(sAppr);
							
							if(res.IsSuccess)
							{
								// The modal closes only after ProcessNextState succeeds, leaving
								// it open to show errors.
								res = CloseModalView();
							}
						}
					}
				}
				else
				{
					res = OpenMessageBox("Cannot retrieve ProjectApplication from CompList");
				}
			}
			else
			{
				res = OpenMessageBox("Cannot Create AccessUser Component");
			}

			return res;
		}

		#endregion



	}
}
