using Welririx.CDR;
using System;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.Utilities.DataManagement;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Child applet that records a project application's valuation in a modal window; holds one
	/// ProjectApplication and one Valuation component in CompList, keyed by the two constants
	/// below.
	/// </summary>
	public class ProjValuationApplet : ChildVisualApplet
	{
		private const string m_Valuation = "Valuation";
		private const string m_Proj = "ProjectApplication";

		public ProjValuationApplet()
		{
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjValuation.aspx"; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentMode");
			ClearStateValue("ApplicationKey");
		}
		
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				// Empty mode and key 1 are placeholders until InitView stores the real values; key
				// values of 1 or less are treated as "no record" elsewhere in this applet.
				SaveStateValue("CurrentMode", "");
				SaveStateValue("ApplicationKey", 1);
				result = base.SetDefaultValues();         //We call this to initialize our org level OwningOrg.Code within the overridden method.
				// The list is cleared only after the base call succeeds, so components from a
				// previous use of the applet are not kept alongside the new ones.
				if (result.IsSuccess && CompList != null)
					CompList.Clear();

				IProjectApplication projappl = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
				if (projappl != null)
					CompList.Add((IComponent)projappl, m_Proj);

				IValuation valuation = (IValuation) ServerApplication.NewComponent("Welririx.CDR.Project.Valuation", null, CurrentUser);
				if (valuation != null)
				{
					CompList.Add((IComponent)valuation, m_Valuation);
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		public Result InitView( object objKey, object objProjKey, object objMode)
		{
			Result result = Result.Success;

			try
			{
				SaveStateValue("CurrentMode", objMode);
				SaveStateValue("ApplicationKey", objProjKey);
				// The cast throws if objKey is not a boxed int; the catch below then shows the
				// error box and returns the current result.
				int iKey = (int)objKey;
				string sMode = objMode.ToString();

				// A valuation is loaded only in Update mode with a real key above 1; in Add mode
				// the new, empty component from SetDefaultValues is kept.
				if (iKey > 1 && sMode == "Update")
				{
					// Load the Valuation
					IValuation valuation = (IValuation)CompList.GetByID(m_Valuation);
					valuation.ValuationKey = iKey;
					result = valuation.LoadByKey();
				}

				// Load the Project
				IProjectApplication projappl = (IProjectApplication)CompList.GetByID(m_Proj);
				projappl.ProjectApplicationKey = (int)objProjKey;
				// This overwrites the valuation load result, so a failed valuation load alone does
				// not stop the window from opening.
				result = projappl.LoadByKey();

				if (result.IsSuccess)
				{
					// The window opens only if the project loaded; the 600 x 536 size and the tab
					// id come from this call.
					result = OpenModalWindow(PageUrl, 600, 536, m_Valuation);
				}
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

			try
			{
				result = base.InitialLoad();
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		public Result OnValuationSave()
		{
			Result result = Result.Success;
			IValuation valuation = (IValuation)CompList.GetByID(m_Valuation);
			IProjectApplication projAppl = (IProjectApplication)CompList.GetByID(m_Proj);

			// ensure valuation is not null and the page validates
			if (valuation != null &&  ValidatePageControls() == true )
			{
   				string sMode = (string) GetStateValue("CurrentMode");
    			int iApplKey = (int) GetStateValue("ApplicationKey");
    			//The delegate loses the parent application of our valuation, need to add it back manually.
   				valuation.ProjectApplication.ProjectApplicationKey = iApplKey;
    			// Any mode other than "Add", including the empty default, takes the update path.
    			if (sMode == "Add")
			{
				result = valuation.AddValuation();
        					if (result.IsSuccess)
				{
					// The application's stored valuation is refreshed only after the valuation row
					// itself has been saved.
					projAppl.UpdateApplicationValuation();
				}
			}
				else
			{
				result = valuation.UpdateValuation();
        					if (result.IsSuccess)
				{
					projAppl.UpdateApplicationValuation();
				}
			}
                
				if (result.IsSuccess)
				{
				    //Close view. Pass back result via the return value.
					CompList.Clear();
					// The components are cleared before closing so a later open starts from
					// SetDefaultValues.
					result = CloseModalView(true, true);
				}
			}
			return result;
		}

		public Result OnCloseValuation()
		{
			Result result = Result.Success;

			//Close view. Pass back result via the return value.
			CompList.Clear();
			// The second argument is false here, unlike the save path, which passes true.
			result = CloseModalView(true, false);
			return result;
		}

		public Result OnValuationSetupPopup()
		{
			Result result = Result.Success;

			// Call the child applet
			result = CallChildApplet("Welririx.CDR.Project.ProjValuationSetupPopupApplet", new EventDelegate(ValuationSetupPopupClosed), true);

			return result;
		}

		//Callback method for the ValuationSetup child applet (if we need to call it).
		public Result ValuationSetupPopupClosed(params object[] val)
		{
			// check for valuation setup and selected row
			if (val != null && val.Length > 0 && val[0] is GridState )
			{
				GridState gsValSetup = val[0] as GridState;
				IValuation valuation = (IValuation)CompList.GetByID(m_Valuation);

				if (valuation != null && gsValSetup.SelectedRows.Count > 0)
				{
					// walk the selected rows
					foreach (GridState.GridRow row in gsValSetup.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							// Only the ValuationSetupKey column is read; cells from other columns
							// are ignored. int.Parse throws if the cell text is not an integer.
							if (cell.Column.ID != null && cell.Column.Bind.CompareTo("ValuationSetup.ValuationSetupKey") == 0)
							{
								int iValSetupKey = int.Parse(cell.Value.ToString());
								// Keys of 1 or less are skipped and leave the current setup and
								// multiplier unchanged. With several selected rows, the last valid
								// row wins.
								if (iValSetupKey > 1)
								{
									// get the valuation setup we selected
									valuation.ValuationSetup.ValuationSetupKey = iValSetupKey;
									valuation.ValuationSetup.LoadByKey();

									// set the multiplier
									valuation.Multiplier = valuation.ValuationSetup.Multiplier;
								}
							}
						}
					}			
				}
			}
			return Result.Success;
		}

		// when the building area changes, recalculate the valuation and modification factor
		public Result OnAreaChange()
		{
			Result result = Result.Success;

			// get the valuation component
			IValuation valuation = (IValuation)CompList.GetByID(m_Valuation);

			if(valuation != null)
			{
				if(valuation.ValuationSetup.UseSquareFootage)
				{
					// Example: area 1,500 x multiplier 120 x modifier 1.1 = 198,000. The double
					// values are converted to decimal before multiplying.
					valuation.CalculatedValuation = (decimal)valuation.BuildingArea * (decimal)valuation.ValuationSetup.Multiplier * (decimal)valuation.ValuationSetup.ValuationModifier.ValuationModifier;
				}
				else
				{
					// Setups that do not use square footage always give zero, whatever the area.
					valuation.CalculatedValuation = (decimal).0;
				}
			}
			return result;
		}

		// when the valution setup bit changes, recalcualte the valuation and modification factor
		public Result OnValuationSetupChange()
		{
			// get the controls
			Result result = Result.Success;
			// ToString throws if a control returns null, so all three codes must be present.
			string strUseGrp = GetControlValue(GetDecoratedName("EBUseGroup")).ToString();
			string strConstType = GetControlValue(GetDecoratedName("EBConstructionType")).ToString();
			string strModifier = GetControlValue(GetDecoratedName("EBModifier")).ToString();
				
			// get the value setup based on the codes that were selected
			IValuationSetup valSetup = (IValuationSetup)ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, CurrentUser);
			IValuation valuation = (IValuation)CompList.GetByID(m_Valuation);

			if (valSetup != null && valuation != null)
			{
				valSetup.UseGroup.Code = strUseGrp;
				valSetup.ConstructionType.Code = strConstType;
				valSetup.ValuationModifier.Code = strModifier;

				// The setup is looked up by the combination of use group, construction type and
				// modifier codes.
				result += valSetup.LoadByID();

				// NoDataFound counts as a failure here, so an unknown code combination falls into
				// the zeroing branch.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					valuation.ValuationSetup = valSetup;
					valuation.Multiplier = valSetup.Multiplier;
					// Recalculating here keeps the valuation in step with the new multiplier
					// without waiting for an area change.
					result += this.OnAreaChange();
				}
				else
				{
					// A bad combination clears both the multiplier and the valuation; the previous
					// ValuationSetup stays attached to the valuation.
					valuation.Multiplier = 0.0;
					valuation.CalculatedValuation = (decimal)0.0;   //we want zero if we get a bad setup.
				}
			}
			return result;
		}
	}
}
