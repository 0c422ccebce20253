/*
 * Runs the modal page for adding plan copies to a project application. InitView puts the
 * application and a new template copy into the component list under the IDs in APPLICATION and
 * PLANCOPY; the page edits that template, and the save handlers read both back by those IDs.
 * OnSavePlanCopy creates the requested number of copies cloned from the template, unless
 * ValidateAgainstExistingCopies finds a clash. In that case it asks Yes/No/Cancel, and a Yes
 * reaches OnSaveAddlPlanCopy through OnPlanCopyDuplicateYesNoSelect. Each new copy is saved with
 * Add before it is appended to the application's PlanCopies.
 */
using System;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Server;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.CDR.BusinessServices;
using Welririx.CDR.BusinessRuleService;
using Welririx.UI.Web;

namespace Welririx.CDR.Project
{
	public class ProjPlanCopyAddApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string WINDOW_TITLE = "Add Plan Copy(s)";

		//Component and MonikerName constants
		private const string PLANCOPY = "PlanCopy";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		private const string APPLICATION = "ProjApp";
		
		public ProjPlanCopyAddApplet()
		{
		}

		protected override string PageUrl
		{
			get
			{
				return base.PagePath + "/ProjPlanCopyAdd.aspx";
			}
		}

		protected string SessionPopupSource
		{
			get
			{
				// State key for this applet instance: the context's InstanceId followed by
				// "_SOURCE"; CleanUpStateSettings clears it after the base cleanup.
				return ((Context)VContext).InstanceId + "_SOURCE";
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(SessionPopupSource);
		}
		
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				// Only base defaults are set; an exception is shown in an error box and Success is
				// returned.
				result = base.SetDefaultValues();

				
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}
		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result = base.InitialLoad();

			// Gets the template stored by InitView and stamps it with the current time as its
			// status time; with no template the base load result is returned as is.
			IPlanCopy oPlanCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
			if (oPlanCopy != null)
			{
				oPlanCopy.CopyStatusDateTime = DateTime.Now;
			}
			
			return result;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result InitView(object ProjApplication)
		//-----------------------------------------------------------------------------
		// Description: Adds the Project Application and a new Plan Copy to the 
		//	component list and opens the page.
		//-----------------------------------------------------------------------------
		public override Result InitView(object ProjApplication)
		{
			Result result = Result.Success;

			try
			{
				//Add Project Application
				CompList.Add((IProjectApplication)ProjApplication, APPLICATION);

				// If NewComponent returns null, no PLANCOPY entry exists, and both save handlers
				// then do nothing and return Success.
				IPlanCopy oPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
				if (oPlanCopy != null)
				{
					CompList.Add(oPlanCopy, PLANCOPY);
				}

				result = OpenModalWindow(this.PageUrl, 480, 260, WINDOW_TITLE);
			}
			catch (Exception ex)
			{
				// Exceptions, including a failed cast of ProjApplication, are shown in an error
				// box instead of reaching the caller.
				OpenErrorBox(ex);			
			}
			return result;
		}

		/// <summary>
		/// Returns false if the application has a copy with the template's CopyId, Version and type
		/// code whose CopyNumber lies in 1..dPlanCopies, and writes that number into the template
		/// for the warning text. Numbers are tried upward, so with dPlanCopies 3 and matching
		/// copies 2 and 5 it stops at 2; copy 5 alone lies outside the range and is not found. Zero
		/// or less returns true.
		/// </summary>
		private bool ValidateAgainstExistingCopies(IPlanCopyCollection oPlanCopies, IPlanCopy planCopy, int dPlanCopies)
		{
			bool returnResult = true;

				
			for ( int i = 1; i <= dPlanCopies; i++)
			{
				foreach (IPlanCopy existingCopy in oPlanCopies)
				{
					if (	existingCopy.CopyNumber == i &&
							existingCopy.Version == planCopy.Version &&
							existingCopy.Version == planCopy.Version &&
							existingCopy.CopyId == planCopy.CopyId && 
							existingCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code
						)
					{
						planCopy.CopyNumber = existingCopy.CopyNumber;
						returnResult = false;
						return returnResult;
					}
				}
			}

			return returnResult;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result OnSavePlanCopy()
		//-----------------------------------------------------------------------------
		// Description: This method save plan copy.
		//-----------------------------------------------------------------------------
		public Result OnSavePlanCopy()
		{
			Result result = Result.Success;
			// Both components come from InitView; if either is missing or page validation fails,
			// nothing is saved and Success is returned.
			IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(APPLICATION);
			IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
			
			if (    ValidatePageControls() 
				&&  oProjectApplication != null
				&&	planCopy != null)
			{
				// The control value is unboxed straight to int, so it must hold a boxed int; a
				// count of zero or less saves nothing.
				int numCopies = (int)GetControlValue("ebNumCopies");

				if (numCopies > 0)
				{
					if (ValidateAgainstExistingCopies(oProjectApplication.PlanCopies, planCopy, numCopies))
					{
						// get max copy number
						int maxCopyNumber = 0;
						// Numbering continues after the highest CopyNumber among all the
						// application's copies, whatever their ID, version or type: with existing
						// 1 and 4 and a count of 2, the new copies get 5 and 6.
						foreach (IPlanCopy oPlanCopy in oProjectApplication.PlanCopies)
						{
							if (oPlanCopy.CopyNumber > maxCopyNumber)
								maxCopyNumber = oPlanCopy.CopyNumber;
						}

						for(int i = 0; i < numCopies; i++)
						{
							IPlanCopy oCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
							if (oCopy != null)
							{
								oCopy.ProjectApplication = oProjectApplication;
								oCopy.CopyNumber = maxCopyNumber + 1;
								maxCopyNumber += 1;
								oCopy.CopyStatus = CopyStatus.CheckedIn;
								oCopy.CopyId = planCopy.CopyId;
								oCopy.Version = planCopy.Version;
								oCopy.PlanCopyType = planCopy.PlanCopyType;
								
								oCopy.CopyStatusDateTime = DateTime.Now;

								oCopy.CurrentLocation = planCopy.CurrentLocation;
								// A location code other than NullDefault.StringDefault or a single
								// space gets the current time as its location time; otherwise the
								// time is reset to NullDefault.DateTimeDefault.
								if (	oCopy.CurrentLocation.Code != NullDefault.StringDefault && 
										oCopy.CurrentLocation.Code.CompareTo(" ") != 0)
								{
									oCopy.CurrentLocationDateTime = System.DateTime.Now;
								}
								else
								{
									oCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
								}

								// The copy is persisted before being attached, so a failed Add
								// leaves the collection unchanged; results accumulate, and the
								// first failure stops the loop with earlier copies still saved.
								result += oCopy.Add();
								if (result.IsSuccess)
								{
									result += oProjectApplication.PlanCopies.Add(oCopy);
									CloseModalView(true);
								}
								if (!result.IsSuccess)
								{
									break;
								}

							}
							else
							{
								// A component that cannot be created ends the loop with error
								// 3002, replacing the accumulated result.
								result = new Result(3002, ResultSeverity.Error, "Could not create an instance of " + PLANCOPYMONIKER);
								break;
							}
						}

						
					}
					else
					{
					
						string errorTxt = "";
						int existingCount = 0;
						// Counts every copy with the template's version, type and ID, whatever its
						// number, for the warning text.
						foreach (IPlanCopy existingCopy in oProjectApplication.PlanCopies)
						{
							if (	existingCopy.Version == planCopy.Version &&
									existingCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code &&
									existingCopy.CopyId == planCopy.CopyId)
							{
								existingCount += 1;
							}
						}

						
						// The localized ValidateMsg text is tried first. If none is found, an
						// English message is built. Otherwise the loaded text is formatted with
						// CopyId, Version, the clashing CopyNumber, the type code and the count as
						// arguments 0 to 4.
						Result localResult = LoadLocalString(ref errorTxt, "ValidateMsg");

						 
						if (localResult.IsNoDataFound == true)
						{	
							errorTxt = "Existing Plan Copy already exists:\nCopy ID: " + planCopy.CopyId + ", Version: '" + planCopy.Version + "',  Copy #: " + planCopy.CopyNumber	
								+ ", Copy Type: '" + planCopy.PlanCopyType.Code + "', " + existingCount;
							errorTxt += " Copies. Do you want to add additional copy(s)?";
						}
						else
						{
							errorTxt = string.Format(errorTxt, planCopy.CopyId, planCopy.Version, planCopy.CopyNumber	, planCopy.PlanCopyType.Code, existingCount);
						}
						// no - don't save, yes - save and set status  
						result = base.OpenMessageBox(errorTxt, 
							Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.YesNo, 
							new Welririx.UI.Web.Events.EventDelegate(OnPlanCopyDuplicateYesNoSelect),
							Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Yes, 
							Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.No,
							Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Cancel
							);

					}
				}
	
			}
			
			return result;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result OnSaveAddlPlanCopy()
		//-----------------------------------------------------------------------------
		// Description: This method save additional plan copy.
		//-----------------------------------------------------------------------------
		public Result OnSaveAddlPlanCopy()
		{
			Result result = Result.Success;
			IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(APPLICATION);
			IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
			
			// Same lookups and validation as OnSavePlanCopy but with no duplicate test; this path
			// is reached from a Yes to the duplicate prompt.
			if (    ValidatePageControls() 
				&&  oProjectApplication != null
				&&	planCopy != null)
			{
				int numCopies = (int)GetControlValue("ebNumCopies");

				//find max copy number
				int maxCopyNumber = 0;
				// Here numbering continues only among copies of the same version, type and ID:
				// with matching copies 1 and 2 and another type at 7, a count of 2 gives 3 and 4.
				foreach (IPlanCopy copy in oProjectApplication.PlanCopies)
				{
					if (planCopy.Version == copy.Version &&
						planCopy.PlanCopyType.Code == copy.PlanCopyType.Code &&
						planCopy.CopyId == copy.CopyId &&
						copy.CopyNumber > maxCopyNumber)
					{
						maxCopyNumber = copy.CopyNumber;
					}

				}
				
				// create new copies
				for(int i = 0; i < numCopies; i++)
				{
					IPlanCopy oCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
					if (oCopy != null)
					{
						oCopy.ProjectApplication = oProjectApplication;
						oCopy.CopyNumber = i + maxCopyNumber + 1;
						oCopy.CopyStatus = CopyStatus.CheckedIn;
						oCopy.CopyStatusDateTime = DateTime.Now;
						oCopy.CurrentLocation = planCopy.CurrentLocation;

						if (	oCopy.CurrentLocation.Code != NullDefault.StringDefault && 
								oCopy.CurrentLocation.Code.CompareTo(" ") != 0)
						{
							oCopy.CurrentLocationDateTime = System.DateTime.Now;
						}
						else
						{
							oCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
						}
						oCopy.CopyId = planCopy.CopyId;
						oCopy.Version = planCopy.Version;
						oCopy.PlanCopyType = planCopy.PlanCopyType;

						// A failed Add stops the loop before this copy is attached; copies from
						// earlier passes stay saved.
						result += oCopy.Add();
						if (!result.IsSuccess)
						{
							break;
						}
						result += oProjectApplication.PlanCopies.Add(oCopy);

						CloseModalView(true);
					}
					else
					{
						result = new Result(3002, ResultSeverity.Error, "Could not create an instance of " + PLANCOPYMONIKER);
						break;
					}
				}

			}
			
			return result;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result OnClosePlanCopy()
		//-----------------------------------------------------------------------------
		// Description: Close the window.
		//-----------------------------------------------------------------------------

		public Result OnClosePlanCopy()
		{
			Result result = Result.Success;
			
			// Closes the dialog without saving anything.
			result = this.CloseModalView();

			return result;
		}

		/// <summary>
		/// Callback for the duplicate prompt. args[0] is the clicked button, compared by name with
		/// MessageBoxButton.Yes. Only Yes saves the extra copies; No, Cancel, or null or empty args
		/// return Success with nothing saved.
		/// </summary>
		public Result OnPlanCopyDuplicateYesNoSelect(params object[] args)
		{
			Result result = Result.Success;
			
			string ButtonClicked = "";
			if (args != null && args.Length > 0)
			{
				//grab the arguments
				ButtonClicked = args[0].ToString();


				if (ButtonClicked == Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Yes.ToString())
				{

					result = OnSaveAddlPlanCopy();
				}

			}
			return result;
		}
	}

}
