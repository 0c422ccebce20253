/*
 * Runs the modal page that checks plan copies in for a project application. InitView copies the
 * application's qualifying copies into a new collection under PLANCOPIES, stores a template copy
 * under PLANCOPY and opens the page. For each selected grid row, OnSavePlanCopy calls
 * FindAndUpdateCopy, which finds the copy by PlanCopyKey in that collection, applies the location,
 * status date and comments from the page controls and calls CheckInCopy. OnSelectGrid keeps the
 * location box in step with the grid selection.
 */
using System;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Server;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Modal applet that checks plan copies back in. The grid lists only copies whose status is
	/// CheckedOutStatus (ApplicantCheckedOut) when the view opens.
	/// </summary>
	public class ProjPlanCopyApplicantCheckInApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string PLANCOPIES = "PlanCopies";
		private const string WINDOW_TITLE = "Applicant Check In Plan Copy";

		//Component and MonikerName constants
		private const string PLANCOPY = "PlanCopy";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		private const string PLANCOPIESMONIKER = "Welririx.CDR.Project.PlanCopyCollection";


		public ProjPlanCopyApplicantCheckInApplet()
		{
		}

		protected override string PageUrl
		{
			get
			{
				return base.PagePath + "/ProjPlanCopyApplicantCheckIn.aspx";
			}
		}

		/// <summary>The status of the copies this applet checks in.</summary>
		protected virtual CopyStatus CheckedOutStatus
		{
			get
			{
				return CopyStatus.ApplicantCheckedOut;
			}
		}

		protected string SessionPopupSource
		{
			get
			{
				// Per-instance state key: the context's InstanceId plus "_SOURCE";
				// CleanUpStateSettings clears it after the base cleanup.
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

			// Stamps the stored template with the current time as both its location time and its
			// status time.
			IPlanCopy oPlanCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
			if (oPlanCopy != null)
			{
				oPlanCopy.CurrentLocationDateTime = System.DateTime.Now;
				oPlanCopy.CopyStatusDateTime = DateTime.Now;
			}

			
			return result;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result InitView(object projApplication)
		//-----------------------------------------------------------------------------
		// Description: Creates new Plan Copy and appends it to component list, 
		//	collects the Project Application's plan copies that can be checked in 
		//	and opens the page.
		//-----------------------------------------------------------------------------
		public override Result InitView(object projApplication)
		{
			Result result = Result.Success;

			try
			{
				//Create new Plan Copy
				IPlanCopy oPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
				if (oPlanCopy != null)
				{
					CompList.Add(oPlanCopy, PLANCOPY);
				}	


				//Create a Plan Copy Collection
				IPlanCopyCollection oPlanCopyCollection = (IPlanCopyCollection) NewComponent(PLANCOPIESMONIKER);
				// Only copies whose status equals CheckedOutStatus are collected, so a subclass
				// overriding that property changes which copies can be checked in.
				if(oPlanCopyCollection != null)
				{												
					foreach (IPlanCopy copy in ((IProjectApplication) projApplication).PlanCopies)
					{
						CopyStatus copyStatus = copy.CopyStatus;
						if (copyStatus == CheckedOutStatus)
						{
							oPlanCopyCollection.Add(copy);
						}
					}
				}

				// Added even when NewComponent returned null; FindAndUpdateCopy then finds no
				// collection and updates nothing.
				CompList.Add(oPlanCopyCollection, PLANCOPIES);
				
				if (result.IsSuccess)
				{
					result = OpenModalWindow(this.PageUrl, 720, 511, WINDOW_TITLE);
				}
				
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);			
			}
			return result;
		}

		//Finds the copy with the given key in the collection and checks it in
		private Result FindAndUpdateCopy(int CopyKey)
		{
			Result result = Result.Success;
			// Scans the whole collection and updates every copy whose PlanCopyKey equals CopyKey,
			// summing their CheckInCopy results; with no collection or no match it returns
			// Success.
			IPlanCopyCollection planCopies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);


			if (planCopies != null)
			{
				string CurrentLocation = NullDefault.StringDefault;
				foreach (IPlanCopy currentcopy in planCopies)
				{
					if(  currentcopy.PlanCopyKey == CopyKey)
					{
						// The old code is kept so the location time moves only on a change: from A
						// to A it stays, and from A to B it becomes now. A blank code
						// (NullDefault.StringDefault or one space) resets it to
						// NullDefault.DateTimeDefault.
						CurrentLocation = currentcopy.CurrentLocation.Code;
						currentcopy.CurrentLocation.Code = GetControlValue("ebLocation").ToString();
						if (	currentcopy.CurrentLocation.Code != NullDefault.StringDefault && 
								currentcopy.CurrentLocation.Code.CompareTo(" ") != 0)
						{
							if (!CurrentLocation.Equals(currentcopy.CurrentLocation.Code))
							{
								currentcopy.CurrentLocationDateTime = System.DateTime.Now;
							}
						}
						else
						{
							currentcopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
						}
						// The status date is the ebStatusDate text parsed by DateTime.Parse; text
						// it cannot parse throws, and the caller shows that in an error box for
						// the row.
						currentcopy.CopyStatusDateTime = System.DateTime.Parse(GetControlValue("ebStatusDate").ToString());
						currentcopy.LogComments = GetControlValue("htmlComments").ToString();
						result += currentcopy.CheckInCopy();
					}
				}
			}

			return result;
		}

		//-----------------------------------------------------------------------------
		// Method:		public Result OnSavePlanCopy()
		//-----------------------------------------------------------------------------
		// Description: This tests the control values and checks in the selected plan copies.
		//-----------------------------------------------------------------------------
		public Result OnSavePlanCopy()
		{
			Result result = Result.Success;
			
			if (    ValidatePageControls())
			{
				// Each selected row's PlanCopyKey cell is parsed as an int; only keys above 1 are
				// processed.
				GridState grid = (GridState)GetControlValue("gPlanCopy");

				if (grid != null)
				{
					foreach (GridState.GridRow row  in grid.SelectedRows)
					{
						try
						{
							int planCopyKey = int.Parse(row.Cells["PlanCopyKey"].Value.ToString());
							if (planCopyKey > 1)
							{
								// Stops at the first row whose update leaves the result other than
								// Result.Success; after a successful row, the result is replaced
								// by that of CloseModalView.
								result += FindAndUpdateCopy(planCopyKey);
								if (result != Result.Success)
								{
									break;
								}
								else
								{
									result = CloseModalView();
								}
							}

						}
						catch (Exception e)
						{
							// An exception in one row is shown in an error box, and the loop moves
							// on to the next row.
							OpenErrorBox(e);
						}
					}
				}
			}
			
			return result;
		}

		public Result OnSelectGrid()
		{
			Result result = Result.Success;

			GridState grid = (GridState)GetControlValue("gPlanCopy");

			if (grid != null)
			{
				// Exactly one selected row fills ebLocation from its CurrentLocation cell; no
				// selection or several selected rows clear it to NullDefault.StringDefault.
				if (grid.SelectedRows.Count == 1)
				{
					SetControlValue("ebLocation", grid.SelectedRows[0].Cells["CurrentLocation"].Value);
				}
				else
				{
					SetControlValue("ebLocation", NullDefault.StringDefault);
				}
			}

			return result;
		}
		
		public Result OnClosePlanCopy()
		{
			Result result = Result.Success;
			
			result = this.CloseModalView();

			return result;
		}

	}

}
