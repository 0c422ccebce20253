/*
 * Computes the current user's rights on the project application viewer and applies them to page
 * controls. Grids in the sites, employees, related-records, logs and model-homes areas get add,
 * delete, edit and visibility flags, the header labels get localized status text, and the
 * action-menu button gets one enablement command per item. Each area method fetches the
 * application component from CompList, reads its type name and status code, and builds permission
 * paths from them: one path for the application type and one for the status code. Some areas also
 * read process-state constraints through GetConstraint, and two areas move the first visible
 * control to the top when the ones above it are hidden. SetNavBarButtonAccess runs the action-menu
 * and button setters in order and stops at the first failed Result.
 */
using System;
using Welririx;
using Welririx.CDR;
using Welririx.Core;
using Welririx.CDR.AM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Business.Rules;
using Welririx.Localization;
using System.Web.UI;

namespace Welririx.CDR.Project
{
	public partial class ProjApplicationViewerApplet: ApplicationViewerBaseApplet
	{
		#region "ACCESS RIGHTS RELATED"



		/// <summary>
		/// Sets view, add, delete and update flags on the associated-sites grid and view flags on
		/// the linked-sites grid. Each flag needs both an application-type permission and a
		/// status-code permission. Once the process state key is above 1, site constraints can hide
		/// a grid or disable the associated-sites grid whatever the user's rights. rs is never
		/// reassigned, so the method returns Result.Success.
		/// </summary>
		private Result SetAccessOnSitesArea()
		{
			Result rs = Result.Success;
			// atype starts as an empty string, not null, so the branch below is skipped only when
			// the application type reports a null type name.
			string atype = "";

			IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
			
			if (application != null)
			{
				atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
			}

			if (atype != null)
			{
				// Constraints.
				CDRConstraintsEnum csAppSiteAssocAdd = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.AppSiteAssocAdd);
				// Both constraints are read for the current process state key. AppSiteAssocAdd
				// governs the associated-sites grid and AppSiteLinkAdd governs the linked-sites
				// grid.
				CDRConstraintsEnum csAppSiteLinkAdd = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.AppSiteLinkAdd);
				// Constraints only take effect when the key is above 1. At key 1 or below,
				// visibility comes purely from the user's permissions.
				bool bIsProcessStateBeyondPending = (application.ProcessState.ProcessStateKey > 1);

				if (rs.IsSuccess)
				{
					// The status code becomes the last segment of every status-based path below,
					// so each status code has its own securable branch.
					string statusCode = application.ProjectApplicationStatus.Code;

					// Associated Sites grid.
					Grid grid = (Grid)FindControl(GetDecoratedName("grAssocProp"));

					if (grid != null) 
					{
						bool bCanView 		= CurrentUser.HasAccess(new string[] { "CDR", "Project", "Application Types", atype, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "View Associated Sites" });
						// Each effective flag is the AND of the type path, which contains atype,
						// and the status path, which ends in the status code. The
						// non-short-circuit & means both HasAccess calls run even when the first
						// returns false.
						bool bCanViewStatus = bCanView & CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "View", "Status", statusCode });

						bool bCanAdd 		= CurrentUser.HasAccess(new string[] { "CDR", "Project", "Application Types", atype, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Add" });
						bool bCanAddStatus  = bCanAdd & CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Add", "Status", statusCode });

						bool bCanDelete 		= CurrentUser.HasAccess(new string[] { "CDR", "Project", "Application Types", atype, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Delete" });
						bool bCanDeleteStatus 	= bCanDelete & CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Delete", "Status", statusCode });

						bool bCanEdit 		= CurrentUser.HasAccess(new string[] { "CDR", "Project", "Application Types", atype, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Update" });
						bool bCanEditStatus = bCanEdit & CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Update", "Status", statusCode });

						// Add, delete and edit come from permissions alone. The constraint checks
						// that follow only change Visible and Enabled.
						grid.CanAdd 	= bCanAddStatus;
						grid.CanDelete 	= bCanDeleteStatus;
						grid.CanEdit 	= bCanEditStatus;

						// Constraints on deactivated & inactive states
						if (bIsProcessStateBeyondPending && csAppSiteAssocAdd == CDRConstraintsEnum.Invisible)
						{
							// The grid is hidden when the key is past 1 and the association
							// constraint is Invisible, even if the user may view it. For example,
							// key 3 with Invisible hides the grid, while key 1 with Invisible
							// falls through to the permission check.
							grid.Visible = false;
						}
						else
						{
							// In every other case, visibility needs both the type view right and
							// the status view right.
							grid.Visible = bCanViewStatus;
						}

						// Constraints on deactivated & inactive states
						if (bIsProcessStateBeyondPending && (csAppSiteAssocAdd == CDRConstraintsEnum.ReadOnly))
						{
							// Enabled is only ever set to false here. In every other case the grid
							// keeps whatever Enabled value it already had.
							grid.Enabled = false;
						}
					}
						
						
					// Now get the Linked Site Grid.
					grid = (Grid)FindControl(GetDecoratedName("grLinkSite"));
					// The grid variable is reused for the linked-sites grid. Only visibility is
					// set on it, so this method leaves its add, delete and edit flags untouched.
					if (grid != null) 
					{
						bool bCanView 		= CurrentUser.HasAccess(new string[] { "CDR", "Project", "Application Types", atype, m_COMPID_Application, "View Application", "View Site Property", "View Linked Sites", "View Linked Sites" });
						bool bCanViewStatus = bCanView & CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Linked Sites", "Status", statusCode });
						// Constraints on deactivated & inactive states
						if (bIsProcessStateBeyondPending && csAppSiteLinkAdd == CDRConstraintsEnum.Invisible)
						{
							// This follows the same rule as the associated grid but uses the
							// AppSiteLinkAdd constraint. There is no read-only handling for this
							// grid.
							grid.Visible = false;				
						}
						else
						{
							grid.Visible = bCanViewStatus;
						}
					}	
				}
			}

			return rs;
		}

		/// <summary>
		/// Sets add, delete and edit on the employees grid and shows or hides its outer wrapper
		/// control. Each setting comes from HaveAccRight, given a type-based path and a
		/// status-based path that ends in the current status code.
		/// </summary>
		private Result SetAccessOnEmployeesArea()
		{
			Result rs = Result.Success;
			string atype = "";

			IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
			if (application != null)
			{
				atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
			}

			if (atype != null)
			{
				Grid grid = (Grid)FindControl(GetDecoratedName("gEmployees"));

				if (grid != null)
				{
					// The type path embeds atype, and the status path appends the status code. For
					// example, with status code X the add check includes ".../View
					// Employees/Add/Status/X".
					grid.CanAdd = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Employees/Add",
						"CDR/Project/Status Codes/Application/View Application/View Employees/Add/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanDelete = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Employees/Delete",
						"CDR/Project/Status Codes/Application/View Application/View Employees/Delete/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanEdit = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Employees/Update",
						"CDR/Project/Status Codes/Application/View Application/View Employees/Update/Status/" + application.ProjectApplicationStatus.Code
					);


					// Visibility goes through ShowControl on the control named by the decorated
					// grid id plus "_Outer", not through grid.Visible. Its Result is added into
					// rs, which makes this the only way the method can return something other than
					// Success.
					rs += ShowControl(GetDecoratedName("gEmployees") + "_Outer", CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Employees/View Employees",
						"CDR/Project/Status Codes/Application/View Application/View Employees/View/Status/" + application.ProjectApplicationStatus.Code
					));

				}
			}
			return rs;
		}

		/// <summary>
		/// Sets rights on the parents, children, linked-applications and groups controls. It then
		/// moves the first visible control among them to the top of the area, so hidden controls
		/// above it leave no gap.
		/// </summary>
		private Result SetAccessOnRelatedRecordsArea()
		{
			Result rs = Result.Success;
			string atype = "";
			// These flags record whether parents, children and linked applications ended up
			// visible. Each flag stays false if its control is not on the page or the user may not
			// view it, and the flags drive the repositioning step at the end.
			bool bParents = false;
			bool bChildren = false;
			bool bAssociated = false;

			// Set access right for the "Related Records Area".
			IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
			
			if (application != null)
			{
				atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
			}
			
			if (atype != null)
			{
				// Grid Parents.
				Grid grid = (Grid)FindControl(GetDecoratedName("grParents"));
				if (grid != null) 
				{
					// Each parent-grid flag pairs the type path under "View Related Records/View
					// Parents" with the matching status path, which ends in the current status
					// code.
					grid.CanAdd = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Parents/Add",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Parents/Add/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanDelete = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Parents/Delete",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Parents/Delete/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanEdit = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Parents/Update",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Parents/Update/Status/" + application.ProjectApplicationStatus.Code
					);

					bool bControlAccess = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Parents/View Parents",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Parents/View/Status/" + application.ProjectApplicationStatus.Code
					);
					// Visibility is set directly on the grid here, unlike the employees and model
					// areas, which use ShowControl on an outer wrapper.
					grid.Visible = bControlAccess;
					bParents = bControlAccess;
				}

				// Now the children
				grid = (Grid)FindControl(GetDecoratedName("grChildren"));
				if (grid != null) 
				{
					// The children grid repeats the parents pattern under the "View Children"
					// node.
					grid.CanAdd = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Children/Add",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Children/Add/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanDelete = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Children/Delete",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Children/Delete/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanEdit = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Children/Update",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Children/Update/Status/" + application.ProjectApplicationStatus.Code
					);


					bool bControlAccess = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Children/View Children",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Children/View/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.Visible = bControlAccess;
					bChildren = bControlAccess;
				}

				// Associated
				UserControlContainer ucc = (UserControlContainer)FindControl(GetDecoratedName("uccRelatedApplications"));
				// The linked-applications container only gets visibility. It has no add, delete or
				// edit flags.
				if (ucc != null) 
				{
					bool bControlAccess = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Linked Applications/View Linked Applications",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View/Status/" + application.ProjectApplicationStatus.Code
					);
					ucc.Visible = bControlAccess;
					bAssociated = bControlAccess;
				}

				// Groups
				grid = (Grid)FindControl(GetDecoratedName("gApplicationGroups"));
				if (grid != null) 
				{
					// The groups grid only gets visibility and sets no flag, because it is the
					// last candidate in the repositioning order below.
					grid.Visible = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Related Records/View Groups/View Groups",
						"CDR/Project/Status Codes/Application/View Application/View Related Records/View Groups/View/Status/" + application.ProjectApplicationStatus.Code
					);
				}



				// Move the first visible area to the top.
				if (bParents == false && bChildren == false && bAssociated == false)
				{
					// All three earlier areas are hidden or absent, so the groups grid is pinned
					// at 8px left and 10px top to take their place. Nothing moves while parents is
					// visible, because every branch requires bParents to be false.
					grid = (Grid)FindControl(GetDecoratedName("gApplicationGroups"));
					grid.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
				}
				else if (bParents == false && bChildren == false)
				{
					// Parents and children are hidden but linked applications is visible, so that
					// container takes the top slot and the groups grid keeps its layout.
					ucc = (UserControlContainer)FindControl(GetDecoratedName("uccRelatedApplications"));
					ucc.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
				}
				else if (bParents == false)
				{
					// Only parents is hidden, so children moves to the top. For example, parents
					// hidden with children and linked applications visible ends here.
					grid = (Grid)FindControl(GetDecoratedName("grChildren"));
					grid.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
				}
			}

			return rs;
		}

		/// <summary>
		/// Sets rights on the event-log grid and visibility on the status-log grid. It then moves
		/// the status grid to the top when the event log is not visible.
		/// </summary>
		private Result SetAccessOnLogsArea()
		{
			Result rs = Result.Success;
			string atype = "";
			// bEventLog stays false when the gEventLog grid is absent, which also triggers the
			// repositioning below.
			bool bEventLog = false;

			// Set access right for the "Logs Area".
			IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
			
			if (application != null)
			{
				atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
			}
				
			if (atype != null)
			{
				// Grid Event log
				Grid grid = (Grid)FindControl(GetDecoratedName("gEventLog"));
				if (grid != null) 
				{
					// The event-log flags use the "View Logs/View Event Log" node in both the type
					// path and the status path.
					grid.CanAdd = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Logs/View Event Log/Add",
						"CDR/Project/Status Codes/Application/View Application/View Logs/View Event Log/Add/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanDelete = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Logs/View Event Log/Delete",
						"CDR/Project/Status Codes/Application/View Application/View Logs/View Event Log/Delete/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanEdit = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Logs/View Event Log/Update",
						"CDR/Project/Status Codes/Application/View Application/View Logs/View Event Log/Update/Status/" + application.ProjectApplicationStatus.Code
					);

					bool bControlAccess = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Logs/View Event Log/View Event Log",
						"CDR/Project/Status Codes/Application/View Application/View Logs/View Event Log/View/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.Visible =  bControlAccess;
					bEventLog = bControlAccess;
				}				

				// Grid Status
				grid = (Grid)FindControl(GetDecoratedName("gStatus"));
				if (grid != null) 
				{
					// The status-log grid only gets visibility. It has no add, delete or edit
					// flags.
					bool bControlAccess = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Logs/View Status Log/View Status Log",
						"CDR/Project/Status Codes/Application/View Application/View Logs/View Status Log/View/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.Visible =  bControlAccess;
				}

				if (bEventLog == false)
				{
					// The status grid is pinned top-left whenever the event-log grid is hidden or
					// missing, whether or not the status grid itself is visible.
					grid = (Grid)FindControl(GetDecoratedName("gStatus"));
					grid.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
				}
			}

			return rs;
		}

		/// <summary>
		/// Set the model grid accessright
		/// </summary>
		/// <returns></returns>
		private Result SetAccessOnModelHomesArea()
		{
			Result rs = Result.Success;
			string atype = "";

			// Set access right for the "Model Homes Area".
			IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
			
			if (application != null)
			{
				atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
			}
			
			if (atype != null)
			{
				// Grid Models.
				Grid grid = (Grid)FindControl(GetDecoratedName(TabPage_ModelGridID));
				// TabPage_ModelGridID supplies the grid id. The same decorated name is used to
				// find the grid and to build the "_Outer" wrapper id shown or hidden below.
				if (grid != null) 
				{
					grid.CanAdd = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Model Homes/View Models/Add",
						"CDR/Project/Status Codes/Application/View Application/View Model Homes/View Models/Add/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanDelete = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Model Homes/View Models/Delete",
						"CDR/Project/Status Codes/Application/View Application/View Model Homes/View Models/Delete/Status/" + application.ProjectApplicationStatus.Code
					);

					grid.CanEdit = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Model Homes/View Models/Update",
						"CDR/Project/Status Codes/Application/View Application/View Model Homes/View Models/Update/Status/" + application.ProjectApplicationStatus.Code
					);

					// As in the employees area, visibility is applied to the outer wrapper and its
					// Result is added into rs.
					rs += ShowControl(GetDecoratedName(TabPage_ModelGridID) + "_Outer", CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + atype + "/Application/View Application/View Model Homes/View Models/View Models",
						"CDR/Project/Status Codes/Application/View Application/View Model Homes/View Models/View/Status/" + application.ProjectApplicationStatus.Code
					));
				}
			}
			return rs;
		}



		/// <summary>
		/// Set the access of all navingation-bar button (map drawer, check status)
		/// </summary>
		/// <returns></returns>
		private Result SetNavBarButtonAccess()
		{
			// Each step runs only if the previous ones succeeded. rs is replaced rather than added
			// to, so the returned Result is that of the last step that ran.
			Result rs = Result.Success;
			
			// Action Menu
			rs = SetAccessActionButtonItems();

			if (rs.IsSuccess)
				rs = SetAccessMapDrawerButton();

			if (rs.IsSuccess)
				rs = SetSOPButton();		

			if (rs.IsSuccess)
				rs = SetCheckStatusButton();	

			if (rs.IsSuccess)
				rs = SetReportButton();	

			return rs;
		}

		#endregion "ACCESS RIGHTS RELATED"

		#region "BASE OVERRIDES"



		/// <summary>
		/// Set Access for Tabpanes and Labels based on Application Type.
		/// </summary>
		/// <param name="tp"></param>
		/// <returns></returns>
		protected override Result SetAccessFromApType(TabPane tp)
		{
			Result rs = Result.Success;

			IProjectApplication application = (IProjectApplication)CompList.GetByID("ProjectApplication");
			// Without an application, Success is returned and neither CurrentApType nor the tab
			// panes are touched. CurrentApType is assigned before SetAccessOnTabPanes runs, so the
			// tab-pane pass sees the current type.
			if (application != null)
			{
				// for basic std
				string apptype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;

				// save the apptype for other code
				CurrentApType = apptype;

				// Call code to set access on tabpanes
				rs += SetAccessOnTabPanes(tp);

			}
			return rs;
		}


		/// <summary>
		/// Switches the planning-conditions status list between plain status selection and bulk
		/// status change, based on one application-type permission. The list's id is built from the
		/// prefix of the planning-conditions grid's decorated name.
		/// </summary>
		private Result SetAccessOnTabSwap(string id)
		{
			Result rs = Result.Success;
			IProjectApplication application = (IProjectApplication)CompList.GetByID("ProjectApplication");
			if (application != null)
			{
				string apptype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;


				// Only a type-based path is checked here. No status-code path is passed.
				bool canBulkChange = CurrentUser.HaveAccRight(

					"CDR/Project/Application Types/" + apptype + "/Application/View Application/View Planning Conditions/Bulk Status Change"

				);

				string plandID = GetDecoratedName("gPlanConds");
				if (plandID != null)
				{
					// This keeps everything up to and including the last underscore. For example,
					// "tp1_gPlanConds" becomes "tp1_", so the target is "tp1_lbPlCondStatus". With
					// no underscore, LastIndexOf gives -1, the prefix is empty and the target is
					// plain "lbPlCondStatus".
					plandID = plandID.Substring(0, plandID.LastIndexOf("_") + 1);

					if (!canBulkChange)
					{
						// Status selection only
						SetControlAttribute(plandID + "lbPlCondStatus", "InfoViewer", "");
					}
					else
					{
						// With bulk rights, the InfoViewer attribute names ChangePlCondStatus.
						// Without them, it is set to an empty string.
						SetControlAttribute(plandID + "lbPlCondStatus", "InfoViewer", "ChangePlCondStatus");
					}
				}

			}


			return rs;
		}

		/// <summary>
		/// Set the header area
		/// </summary>
		/// <returns></returns>
		protected override Result SetHeaderAreaText()
		{

			Result rs = Result.Success;

			// The base header text is set first, and its Result replaces the initial value. Every
			// later step adds its own Result to it.
			rs = base.SetHeaderAreaText();

			IProjectApplication application = (IProjectApplication)CompList.GetByID("ProjectApplication");

			if (application != null)
			{
				string buff = null;

				//First control see if control is there
				rs += LoadLocalString(ref buff, "TTStatus1");
				// The TTStatus1 string is a format pattern that takes the status code as argument
				// {0}. A missing or empty string leaves the first label unchanged.
				if (buff != null && buff.Length > 0)
				{

					//compose the string
					buff = string.Format(buff, application.ProjectApplicationStatus.Code);

					//Check to see if control exists
					Label labelControl = (Label)FindControl(GetDecoratedName("labelAppStat1"));

					// When the label is not found by its decorated name, SetControlValueContaining
					// is called with the bare id instead. The second and third labels follow the
					// same pattern.
					if (labelControl != null)
					{
						//now change the text;
						labelControl.Text = buff;
					}
					else
					{
						SetControlValueContaining("labelAppStat1", buff);
					}
				}

				//Second control
				buff = null;
				// The second label picks one message in order: a finalized date wins, then a
				// non-empty process state code, then the no-state text. For example, with no
				// finalized date and state code X, TTStatusState is formatted with X.
				if (application.FinalizedDateTime != NullDefault.DateTimeDefault)
				{
					rs += LoadLocalString(ref buff, "TTStatus2");

					//compose the string
					buff = string.Format(buff, application.FinalizedDateTime);
				}
				else if (application.ProcessState.Code.Length > 0)
				{
					rs += LoadLocalString(ref buff, "TTStatusState");
					buff = string.Format(buff, application.ProcessState.Code);
				}
				else
				{
					// TTNoState is used as loaded, without formatting.
					rs += LoadLocalString(ref buff, "TTNoState");
				}

				if (buff != null && buff.Length > 0)
				{

					Label labelControl = (Label)FindControl(GetDecoratedName("labelAppStat2"));

					if (labelControl != null)
					{
						//now change the text;
						labelControl.Text = buff;
					}
					else
					{
						SetControlValueContaining("labelAppStat2", buff);
					}
				}

				// Total Unpaid Fees label.

				buff = null;
				// The third label shows the application's total unpaid fees.
				rs += LoadLocalString(ref buff, "TTStatus3");
				if (buff != null && buff.Length > 0)
				{
					//compose the string
					buff = string.Format(buff, application.Application.TotalUnpaidFees.ToString("N"));

					Label labelControl = (Label)FindControl(GetDecoratedName("labelAppStat3"));

					if (labelControl != null)
					{
						//now change the text;
						labelControl.Text = buff;

					}
					else
					{
						SetControlValueContaining("labelAppStat3", buff);
					}
				}

				// Set the responsible account number
				SetAccountNumber(application.Application.Account);
				

				// Get the billing account.  
				Welririx.Billing.IAccount account = CompList.GetById<Welririx.Billing.IAccount>("Account");
				// The billing account is a separate component from the application. When it is
				// missing, the billing label and its tooltip are left as they were.
				if (account != null)
				{
					Label lbl = FindControl<Label>(GetDecoratedName("labelBillingAccountNumber"));
					if (lbl != null)
					{
						lbl.Text = account.Number;
					}
					else
					{

						SetControlValueContaining("labelBillingAccountNumber", account.Number);

					}
					// The tooltip holds the responsible account holder's name. It is set whether
					// the label was found directly or filled through the fallback.
					SetControlAttribute(GetDecoratedName("labelBillingAccountNumber"), "ToolTip", GetResponsibleAccountHolderName());
				}
			}

			return rs;
		}

		#endregion "BASE OVERRIDES"

		#region ActionMenu
		/// <summary>
		/// Sends one command per action-menu item saying whether it is enabled, then enables or
		/// disables the action button itself. isEnabled turns true as soon as any item is enabled,
		/// so the button is disabled only when every item is off.
		/// </summary>
		private Result SetAccessActionButtonItems()
		{
			Result rs = Result.Success;
			bool itemEnabled;
			bool isEnabled = false;

			if (!HasViewAccess)
			{
				// Without view access, isEnabled is still false, so this sends disabled = true and
				// no item commands are sent.
				rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetInternalButtonDisabled(ActionButtonID, !isEnabled));
			}
			else
			{
				IProjectApplication application = (IProjectApplication)CompList.GetByID("ProjectApplication");
				// The application is loaded on demand, and its Result replaces rs. Items are
				// processed only when loading succeeds and data was found.
				if (!application.IsLoaded)
				{
					rs = application.LoadByKey();
				}

				if (rs.IsSuccess && !rs.IsNoDataFound)
				{
					// Securables for support of disabling the Action Menu button items.
					string atype = ((IApplicationTypeBase)application.ApplicationType).ApplicationType;
					string statusCode = application.ProjectApplicationStatus.Code;
					int appState = application.ProcessState.ProcessStateKey;

					// Each item pairs an application-type path with a status-code path that ends
					// in the current status code.
					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Appl Status and State", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Appl Status and State/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeStatusState", itemEnabled));


					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Job Description", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Job Description/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicationInfo", itemEnabled));

					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Sites/Change Sites", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Sites/View/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeSites", itemEnabled));

					// Once the process state key is above 1, the AppApplicantAdd constraint
					// decides whether Change Applicants can be offered at all.
					if (application.ProcessState.ProcessStateKey > 1)
					{
						CDRConstraintsEnum csDep = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.AppApplicantAdd);
						if (csDep != CDRConstraintsEnum.Required &&
							csDep != CDRConstraintsEnum.Active &&
							csDep != CDRConstraintsEnum.Inactive)
						{
							// Any constraint value other than Required, Active or Inactive
							// disables this item without checking rights, and it does not set
							// isEnabled.
							rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicants", false));
						}
						else
						{
							itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Applicants/Change Applicants", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Applicants/View/Status/" + application.ProjectApplicationStatus.Code);
							if (itemEnabled)
							{
								isEnabled = true;
							}
							rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicants", itemEnabled));
						}
					}
					else
					{
						// At key 1 or below, only the rights decide, as in the permitted branch
						// above.
						itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Applicants/Change Applicants", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Applicants/View/Status/" + application.ProjectApplicationStatus.Code);
						if (itemEnabled)
						{
							isEnabled = true;
						}
						rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicants", itemEnabled));
					}

					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Associated Licenses/Change Associated Licenses", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Associated Licenses/View/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeContractorLicense", itemEnabled));

					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Change Model Char Group", "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Model Char Group/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeCharacteristicGroup", itemEnabled));

					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Start Building Application", "CDR/Project/Status Codes/Application/View Application/Action Menu/Start Building Application/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled)
					{
						isEnabled = true;
					}
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcStartBuildingApp", itemEnabled));
					
					// Group Add uses a "/View/Status/" status path, like the Change Sites, Change
					// Applicants and Change Associated Licenses items.
					itemEnabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + atype + "/Application/View Application/Action Menu/Group Add/Group Add", "CDR/Project/Status Codes/Application/View Application/Action Menu/Group Add/View/Status/" + application.ProjectApplicationStatus.Code);
					if (itemEnabled) { isEnabled = true; }
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcGroupAdd", itemEnabled));

					// SUPERVISORY OVERRIDE
					itemEnabled = application.ApplicationType.HasSupervisorOverride && this.HasViewAccess;
					if (itemEnabled) { isEnabled = true; }
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcSupervisorOverride", itemEnabled));

					// set the action button
					rs += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetInternalButtonDisabled(ActionButtonID, !isEnabled));
				}
			}

			return rs;

		}

		#endregion ActionMenu
	}
}
