/*
 * Drives a modal popup that checks plan copies out to an outsource location. InitView registers a
 * blank plan copy under "PlanCopy" and a collection holding only the application's checked-in
 * copies under "PlanCopies", then opens the page. InitialLoad stamps the blank copy's dates.
 * OnSelectGrid pre-fills the location box from a single selected row. OnSavePlanCopy writes the
 * page values onto each selected copy through FindAndUpdateCopy and then closes the popup. The
 * component-list names are the state these handlers share.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.SystemAdmin;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.Project
{	
	public class ProjPlanCopyOutsourceCheckOutApplet : ChildVisualApplet
	{
		#region Constants

		/// <summary>
		/// Component-list name of the checked-in collection built in InitView; FindAndUpdateCopy
		/// fetches it by the same literal, so the two must change together.
		/// </summary>
		private const string PLANCOPIES = "PlanCopies";
		private const string WINDOW_TITLE = "Outsource Check Out Plan Copy";
		private const string PLANCOPY = "PlanCopy";
		// Needed for the new PlanCopy component
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		private const string PLANCOPIESMONIKER = "Welririx.CDR.Project.PlanCopyCollection";


		#endregion

		/// <summary>
		///		Constructor
		/// </summary>
		public ProjPlanCopyOutsourceCheckOutApplet()
			: base()
		{
		}

		#region Properties

		/// <summary>
		/// Must set page path here (run time error otherwise)
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return PagePath +"/ProjPlanCopyOutsourceCheckOut.aspx";
			}
		}

        /// <summary>
        /// State key made of the visual context's InstanceId plus "_SOURCE", so each applet
        /// instance keeps its own value; CleanUpStateSettings clears it.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return ((Context)VContext).InstanceId + "_SOURCE";
            }
        }
		#endregion

		#region Overridden Methods

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(SessionPopupSource);
        }

		protected override Result SetDefaultValues()
		{
			Result myResult = Result.Success; 

			try
			{
				// Must set base first!
				myResult = base.SetDefaultValues();
			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return myResult;
		}

		/// <summary>
		///		This function is called for the initial load event of the page 
		/// </summary>
		/// <returns> Result: as an object of the outcome of the InitialLoad()</returns>
		protected override Result InitialLoad()
		{
			Result myResult = Result.Success;

			myResult = base.InitialLoad();

            // Both dates start at the current time so the page opens with them filled; if no
            // "PlanCopy" component is registered, nothing is stamped.
            IPlanCopy objPlanCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
			if (objPlanCopy != null)
			{
				objPlanCopy.CurrentLocationDateTime = DateTime.Now;
                objPlanCopy.CopyStatusDateTime = DateTime.Now;
			}
			
			return myResult;
		}

		/// <summary>
		///		InitView
		/// </summary>
		/// <returns> Result: as an object of the outcome of the InitView()</returns>
		public override Result InitView(object projApplication)
		{
			Result myResult = Result.Success;

			try
			{
                // Needed for the new PlanCopy component
                IPlanCopy newPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
                if (newPlanCopy != null)
                {
                    CompList.Add(newPlanCopy, "PlanCopy");
                }

                IPlanCopyCollection outsourceCopyCollection = (IPlanCopyCollection)NewComponent(PLANCOPIESMONIKER);
				
                if (outsourceCopyCollection != null)
                {
                    // Only copies whose CopyStatus is Checkedin are added, so the registered
                    // collection holds checked-in copies alone.
                    foreach (IPlanCopy planCopy in ((IProjectApplication)projApplication).PlanCopies)
                    {
                        CopyStatus copyStatus = planCopy.CopyStatus;
                        if (copyStatus == CopyStatus.Checkedin)
                        {
                            outsourceCopyCollection.Add(planCopy);
                        }
                    }
                }
                CompList.Add(outsourceCopyCollection, PLANCOPIES);


				if (myResult.IsSuccess)
				{
					myResult = OpenModalWindow(PageUrl, 720, 511, WINDOW_TITLE);
				}
			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return myResult;
		}

		#endregion

		/// <summary>
		/// Scans the registered collection for copies whose PlanCopyKey equals CopyKey and, for
		/// each match, applies the ebLocation, ebStatusDate and htmlComments values before calling
		/// CheckOutToOutsource. The check-out outcomes are combined with Result's + operator. If no
		/// copy matches, Success is returned unchanged.
		/// </summary>
		private Result FindAndUpdateCopy(int CopyKey)
		{
			Result result = Result.Success;
			IPlanCopyCollection planCopyCollection = (IPlanCopyCollection)CompList.GetByID("PlanCopies");
			if (planCopyCollection != null)
			{
				string OldPlanCopyLocation = NullDefault.StringDefault;
				foreach (IPlanCopy planCopy in planCopyCollection)
				{

					if (planCopy.PlanCopyKey == CopyKey)
					{
						OldPlanCopyLocation = planCopy.CurrentLocation.Code;
						planCopy.CurrentLocation.Code = GetControlValue("ebLocation").ToString();
						// A blank value or a single space clears the location timestamp. A real
						// code refreshes it only on change: old "A" with new "A" leaves the time
						// alone, while new "B" sets it to now.
						if (planCopy.CurrentLocation.Code != NullDefault.StringDefault && planCopy.CurrentLocation.Code.CompareTo(" ") != 0)
						{
							if (!OldPlanCopyLocation.Equals(planCopy.CurrentLocation.Code))
							{
								planCopy.CurrentLocationDateTime = DateTime.Now;
							}
						}
						else
						{
							planCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
						}
						// DateTime.Parse throws on an unparsable status date, and OnSavePlanCopy's
						// per-row catch then shows the error box.
						planCopy.CopyStatusDateTime = DateTime.Parse(GetControlValue("ebStatusDate").ToString());
						planCopy.LogComments = GetControlValue("htmlComments").ToString();
						result += planCopy.CheckOutToOutsource();
					}
				}
			}
			return result;
		}
		public Result OnSavePlanCopy()
		{
			Result myResult = Result.Success;

			if (ValidatePageControls())
			{
				GridState gridState = (GridState)GetControlValue("gPlanCopy");
				if (gridState != null)
				{
					foreach (GridState.GridRow row in gridState.SelectedRows)
					{
						int planCopyKey;
						try
						{
							// Rows are handled only after ValidatePageControls passes. Keys of 1
							// or less are skipped, and a cell that does not parse as an int goes
							// to the catch for that row.
							planCopyKey = int.Parse(row.Cells["PlanCopyKey"].Value.ToString());
							if (planCopyKey > 1)
							{
								myResult += FindAndUpdateCopy(planCopyKey);
								// Any result other than Result.Success stops the loop. Otherwise
								// the running result is replaced by CloseModalView's outcome for
								// that row.
								if (myResult != Result.Success) break;
								myResult = CloseModalView();
							}
						}
						catch (Exception err)
						{
							OpenErrorBox(err);
						}
					}
				}
				
			}

			return myResult;
		}
		
		public Result OnSelectGrid()
		{
			Result myResult = Result.Success;
			GridState gridState = (GridState)GetControlValue("gPlanCopy");
			if (gridState != null)
			{
				// Exactly one selected row pre-fills its CurrentLocation. Zero or several rows
				// blank the box, because the save writes the one box value to every selected copy.
				if (gridState.SelectedRows.Count == 1)
				{
					SetControlValue("ebLocation", gridState.SelectedRows[0].Cells["CurrentLocation"].Value);
				}
				else
				{
					SetControlValue("ebLocation", NullDefault.StringDefault);
				}
			}
			return myResult;
		}


		public Result OnClosePlanCopy()
		{
			Result myResult = Result.Success; 

			// NOTES: BusinessProcess close modal does not return Result!
			myResult = CloseModalView();

			return myResult;
		}
	}
}
