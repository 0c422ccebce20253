/*
 * Drives a two-page window for changing the contractor licenses tied to a project application.
 * SetDefaultValues seeds state with an empty page stack and an applicant key of 1, which the
 * handlers treat as no applicant. It also puts a fresh project application component in CompList.
 * InitView loads that application and opens the applicant grid page. Next records the selected
 * applicant and moves to the license edit page, and Previous steps back along the page stack. Add
 * opens a license popup for the applicant's contact; its close handler links the chosen license to
 * the application, reloads the checks and rebuilds the edit grid through OnLicProfSelect.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Utility;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.UI.Web.Events;
using System.Collections;

namespace Welririx.CDR.Project
{
	public class ProjChangeContractorLicenseApplet : ChildVisualApplet
	{
		#region Local Variables
		/// <summary>
		/// CompList ID of the project application component used by the load, close, popup, delete
		/// and grid handlers.
		/// </summary>
		private const string m_APPROJ = "ProjectApplication"; 
		/// <summary>
		/// State key holding a Stack of page file names visited in this window; the top is the
		/// current page.
		/// </summary>
		private const string m_PAGENAV = "PageNav";
		/// <summary>
		/// Used both as the state key and as the grid column bind name for the selected applicant;
		/// a stored 1 means none is selected.
		/// </summary>
		private const string m_ApplicantKey = "ApplicantKey";
		#endregion

		#region Public Constructor
		public ProjChangeContractorLicenseApplet()
		{
		}
		#endregion

		#region Control Helpers
		/// <summary>
		/// Removes the page stack, the applicant key and the parentPage value from state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			ClearStateValue(m_PAGENAV);
			ClearStateValue(m_ApplicantKey);
			ClearStateValue("parentPage");
		}
		protected override Result SetDefaultValues()
		{
			Result localRes = Result.Success;

			try
			{
				//set up a stack object so that we can keep track od pages
				Stack pageStack = new Stack();
				if(pageStack != null)
					SaveStateValue(m_PAGENAV,pageStack);
		
				// Starts with applicant key 1, which OnContractorLicenseAdd and OnLicProfSelect
				// treat as no selection.
				SaveStateValue(m_ApplicantKey,1);

				// CompList is emptied after the base defaults run and then given a new, unloaded
				// project application, so InitView and the handlers find one under m_APPROJ.
				localRes = base.SetDefaultValues ();

				if(CompList != null)
					CompList.Clear();			
				
				CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser),m_APPROJ);
			}
			catch(Exception excep)	   
			{
				// Exceptions are shown in an error box rather than rethrown, and localRes keeps
				// whatever value it last held.
				OpenErrorBox(excep);
			}

			return localRes;
		}
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			res += base.InitialLoad ();

			if(res.IsSuccess)
			{
				IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);
				// Only keys above 1 are loaded; a key of 1 or less leaves the application
				// unloaded.
				if(app != null && app.ProjectApplicationKey > 1)
					res = app.LoadByKey();

				// Grid IDs are passed through GetDecoratedName, and the access checks run only
				// when both grids are found on the current page.
				Grid fgrid = (Grid)FindControl(GetDecoratedName("GDProjContractorLicenseGrid0"));
				Grid egrid = (Grid) FindControl(GetDecoratedName("GDProjContractorLicenseGridEdit0"));

				if ((egrid != null) && (fgrid != null))
				{
					string appTypeCode = app.ApplicationType.ApplicationType;
					// Add and Delete on the edit grid each need two rights: one under the
					// application type code and one under the application's current status code.
					egrid.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appTypeCode + "/Application/View Application/Action Menu/Change Associated Licenses/Add",
						"CDR/Project/Status Codes/Application/View Application/Action Menu/Change Associated Licenses/Add/Status/" + app.ProjectApplicationStatus.Code);
					
					egrid.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appTypeCode + "/Application/View Application/Action Menu/Change Associated Licenses/Delete",
						"CDR/Project/Status Codes/Application/View Application/Action Menu/Change Associated Licenses/Delete/Status/" + app.ProjectApplicationStatus.Code);
				}
			}

			return res;
		}
		public override Result InitView(object objKey)
		{
			Result localRes = Result.Success;

			try
			{
				// objKey must be a boxed int; any other type throws and ends in the error box.
				int key = (int) objKey;

				IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);
				app.ProjectApplicationKey = key;
				localRes = app.LoadByKey();
				
				if(localRes.IsSuccess)
				{
					// Opens the applicant grid page at 800 by 636 and pushes it as the first entry
					// of the page stack.
					localRes = OpenWindow(PagePath + "/ProjContractorLicenseGrid.aspx", 800, 636);
					AddCurrentPage("ProjContractorLicenseGrid.aspx");
				}
			}
			catch(Exception excep)	   
			{
				OpenErrorBox(excep);
			}

			return localRes;
		}		
		#endregion

		#region Control Event Handler Methods
		/// <summary>
		/// Pushes onto the Stack object taken from state; nothing is pushed once the stack has been
		/// cleared to null.
		/// </summary>
		private void AddCurrentPage(string sCurrentPageUrl)
		{			
			Stack pageStack = (Stack) GetStateValue(m_PAGENAV);
			if(pageStack != null)			
				pageStack.Push(sCurrentPageUrl);   
		}
		/// <summary>
		/// Discards the current page, then returns the new top without removing it; returns an
		/// empty string when no stack is in state.
		/// </summary>
		private string GetPreviousPage()
		{
			string sPreviousPageUrl = "";

			Stack pageStack = (Stack) GetStateValue(m_PAGENAV);
			if(pageStack != null)
			{
				pageStack.Pop();
				sPreviousPageUrl = (string) pageStack.Peek();
			}

			return sPreviousPageUrl;
		}
		/// <summary>
		/// Returns the top of the stack without removing it, or an empty string when no stack is
		/// stored.
		/// </summary>
		private string GetCurrentPage()
		{
			string sCurrentPageUrl = "";

			Stack pageStack = (Stack) GetStateValue(m_PAGENAV);
			if(pageStack != null)
			{ 
				sCurrentPageUrl = (string) pageStack.Peek();
			}

			return sCurrentPageUrl;
		}
		public void OnContractorLicenseEditClose()
		{
			// The application is fetched before CompList is cleared, so its key is still available
			// for CloseView; the key is passed back only when there is a parent delegate and the
			// key is above 1.
			IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);

			CompList.Clear();
			// Clears All Pages in the Stack
			SaveStateValue(m_PAGENAV, null);

			if((ParentDelegate != null) && (app.ProjectApplicationKey > 1))
				this.CloseView(app.ProjectApplicationKey);
			else
				CloseView();
		}
		public void OnChangeContractorLicensePrevious()
		{
			string nextpage = "";
			string viewPage = "";

			nextpage = GetPreviousPage();

			// An empty result leaves the view where it is.
			if(nextpage.Length > 0)
			{
				viewPage = PagePath + "/" + nextpage;
				this.SetViewPage ( viewPage );
			}
		}		
		public Result OnChangeContractorLicenseNext()
		{
			Result localRes = Result.Success;

			// Moves on unless GetSelectedApplicant reports NoDataFound, which it does only when
			// the grid has no selected row; the edit page is then pushed on the stack.
			localRes = this.GetSelectedApplicant();
			if(localRes.Code != Result.NoDataFound.Code)   
			{
				this.SetViewPage ( PagePath + "/ProjContractorLicenseGridEdit.aspx" );
				AddCurrentPage("ProjContractorLicenseGridEdit.aspx");
			}

			return localRes;
		}
		public Result OnContractorLicenseAdd()
		{
			Result localRes = Result.Success;

			// One Selected
			IApplicant applicant = (IApplicant) ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, CurrentUser);
			if(applicant != null)
			{
				// Reads the applicant key saved by GetSelectedApplicant or OnLicProfSelect; a
				// value of 1 or less means no applicant is selected, and a message is shown
				// instead.
				applicant.ApplicantKey = (int) GetStateValue(m_ApplicantKey);
				if(applicant.ApplicantKey > 1)
				{
					localRes = applicant.LoadByKey();
					// The popup is opened for the applicant's contact identity, and
					// OnContractorLicensePopupClose is registered to receive its result.
					if(localRes.IsSuccess)
						localRes = this.CallChildApplet("Welririx.Resources.ContactLicensePopupApplet", new Welririx.UI.Web.Events.EventDelegate(OnContractorLicensePopupClose),applicant.Contact.Identity.IdentityKey);
				}
				else
					OpenMessageBox("There is no selected applicant.");
			}

			return localRes;
		}
		public Result OnContractorLicensePopupClose(params object[] info)
		{
			Result localRes = Result.Success;
			// Expects info[0] to be the popup's GridState; any other input returns Success with no
			// change.
			if(info != null && info.Length > 0)
			{
				if(info[0] is GridState)
				{
					GridState state = info[0] as GridState;
					if(state != null)
					{
						if(state.SelectedRows.Count > 0)
						{
							foreach(GridState.GridRow row in state.SelectedRows)
							{
								foreach(GridState.GridCell cell in row.Cells)
								{
									// Only the cell bound to
									// ContractorsLicense.ContractorsLicenseKey is used, and the
									// breaks end the cell loop after the first such cell in each
									// selected row.
									if(cell.Column.ID != null && cell.Column.Bind.CompareTo("ContractorsLicense.ContractorsLicenseKey") == 0)
									{
										int licenceckeys = Int32.Parse(cell.Value.ToString());
                                        // Keys of 1 or less are skipped.
                                        if (licenceckeys <= 1)
                                            break;

										IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);
										IApplicantLicenseCheck plcLic = (IApplicantLicenseCheck) ServerApplication.NewComponent("Welririx.CDR.Project.ApplicantLicenseCheck",null, CurrentUser);                                        
										if(plcLic != null && app != null)
										{
											// Builds a license check that links the chosen license
											// to this application and adds it.
											plcLic.RequiredContractorLicense.ContractorsLicenseKey = licenceckeys;
											plcLic.ProjectApplication = app;
											localRes = plcLic.Add();
											// After a successful add, the application's checks are
											// reloaded and OnLicProfSelect rebuilds the edit grid
											// from them.
											if(localRes.IsSuccess)
												localRes += app.ApplicantLicenseChecks.Load();

                                            // Compare the licenses till find a match!
                                            if (localRes.IsSuccess)
                                                localRes += OnLicProfSelect();

                                            // On failure the state change is skipped; otherwise
                                            // the application is moved to its next state.
                                            if (!localRes.IsSuccess)
												break;

                                            localRes += app.ProcessNextState();

                                            break;
                                        }
										break;
									}
								}
							}
						}
					}
				}
			}

			return localRes;
		}		
		public Result OnContractorLicenseDelete()
		{
			Result localRes = Result.Success;

			IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);
			if(app != null)
			{
				string grid = "GDProjContractorLicenseGridEdit0";
				GridState state = (GridState) GetControlValue(grid);
				if(state != null)
				{
					ArrayList deletedKeys = state.DeletedKeys;
					// Acts only when exactly one key was marked deleted in the edit grid, and
					// deletes the first check whose license key matches it.
					if(deletedKeys.Count == 1)
					{
						int licenceckeys = Int32.Parse(deletedKeys[0].ToString());
						foreach(IApplicantLicenseCheck plcLic in app.ApplicantLicenseChecks)
						{
							if(plcLic.RequiredContractorLicense.ContractorsLicenseKey == licenceckeys)
							{
								localRes = plcLic.Delete();
								break;
							}
						}
					}
				}
			}

			return localRes;
		}		
		public Result OnLicProfSelect()
		{
			Result localRes = Result.Success;

			GridState fgrid = (GridState)GetControlValueContaining("GDProjContractorLicenseGrid0");
			GridState egrid = (GridState) GetControlValueContaining("GDProjContractorLicenseGridEdit0");
			IApplicant applicant = (IApplicant) ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, CurrentUser);
			IProjectApplication app = (IProjectApplication) CompList.GetByID(m_APPROJ);
			IContractorsLicenseCollection clc = (IContractorsLicenseCollection) NewComponent("Welririx.Resources.ContractorsLicenseCollection");

			// Rebuilds the edit grid from the licenses held by the applicant selected in the first
			// grid, keeping only those the application already has checks for.
			if(fgrid != null && egrid != null && applicant != null && app != null && clc != null)
			{
				// The edit grid is emptied first, so when nothing is selected in the first grid it
				// is refreshed empty.
				egrid.ClearData();
				if(fgrid.SelectedRows.Count > 0 )
				{
					foreach(GridState.GridRow row in fgrid.SelectedRows)
					{
						foreach(GridState.GridCell cell in row.Cells)
						{
							// The key comes from the column bound to ApplicantKey and is saved to
							// state; with several rows selected, the last row's key remains.
							if(cell.Column.ID != null && cell.Column.Bind.CompareTo(m_ApplicantKey) == 0)
							{
								applicant.ApplicantKey = Int32.Parse(cell.Value.ToString());
								SaveStateValue(m_ApplicantKey,applicant.ApplicantKey);	
								break;	
							}
						}
					}

					//Only wants to display when applicant selected
					if(applicant.ApplicantKey > 1)
					{
						egrid.ClearData();
						localRes = applicant.LoadByKey();
						if(localRes.IsSuccess && !localRes.IsNoDataFound)
						{
							localRes += applicant.Contact.Identity.GetContractorsLicenses(ref clc);
							if (localRes.IsSuccess)
							{
								// Example: if the applicant's identity holds licenses 10, 11 and
								// 12 and the application has checks for 11 and 12, only rows 11
								// and 12 are added, each keyed by its license key.
								foreach(IContractorsLicense license in clc)
								{
									bool found = false;
									foreach(IApplicantLicenseCheck licByApplic in app.ApplicantLicenseChecks)
									{
										if(licByApplic.RequiredContractorLicense.ContractorsLicenseKey == license.ContractorsLicenseKey)
										{
											found = true;
											break;
										}
									}

									if(found)
									{
										string newRow = egrid.AddRow(license.ContractorsLicenseKey.ToString());
										egrid.SetCellData(newRow, "gcLicNumber", license.LicenseNumber.ToString());
										egrid.SetCellData(newRow, "gcLicType", license.LicenseType.Code);
										egrid.SetCellData(newRow, "gcLastName", license.Licensee.LastName);
										egrid.SetCellData(newRow, "gcFirstName", license.Licensee.FirstName);
										egrid.SetCellData(newRow, "gcExpire", license.ExpireDate.ToString());
										// IsInactive is shown as Yes or No.
										egrid.SetCellData(newRow, "gcIsInactive", (license.IsInactive == true) ? "Yes" : "No");									
										egrid.SetCellData(newRow, "gcInactiveDate", license.InactiveDate.ToString());
										egrid.SetCellData(newRow, "GDColLicenseCheckKey", license.ContractorsLicenseKey.ToString());									
									}
								}
							}
							else
							{
								egrid.ClearData();	
								// A failed license fetch, a failed or empty applicant load, or a
								// key of 1 or less resets the saved applicant key to 1, so later
								// handlers see no selection.
								SaveStateValue(m_ApplicantKey, 1);
							}
						}		
						else
						{
							egrid.ClearData();		
							SaveStateValue(m_ApplicantKey, 1);
						}
					}
					else
					{
						egrid.ClearData();	
						SaveStateValue(m_ApplicantKey, 1);
					}
				}

				// The refresh result is added even when earlier steps failed.
				localRes += egrid.Refresh(true);
			}

			return localRes;
		}		
		private Result GetSelectedApplicant()
		{
			Result localRes = Result.Success;

			string grid = "GDProjContractorLicenseGrid0";
			GridState state = GetControlValue(grid) as GridState;
			// With no grid state the method returns Success and saves nothing.
			if(state != null)
			{
				if(state.SelectedRows.Count > 0 )
				{
					foreach(GridState.GridRow row in state.SelectedRows)
					{
						foreach(GridState.GridCell cell in row.Cells)
						{
							if(cell.Column.ID != null && cell.Column.Bind.CompareTo(m_ApplicantKey) == 0)
							{
								// Every selected row saves its key, so the last one remains in
								// state and the result stays Success.
								int appkey = Int32.Parse(cell.Value.ToString());
								SaveStateValue(m_ApplicantKey, appkey);								
			   				}
						}
					}
				}
				else
				{
					// With no row selected, the user is told, the key is reset to 1 and
					// NoDataFound is returned, which stops OnChangeContractorLicenseNext.
					OpenMessageBox("There is no selected applicant.");
					SaveStateValue(m_ApplicantKey, 1);
					localRes = Result.NoDataFound;
				}
			}

			return localRes;
		}
		#endregion
	}
}
