/*
 * Shows a project application's fee transactions. SetDefaultValues adds a ProjectApplication
 * component under m_Project. InitView loads it by key and opens PageUrl in a modal window. PageUrl
 * and InitialLoad both depend on whether the user has the "CDR Billing" server license: with it,
 * the billing page is used and the gFeeTransactions grid is filled.
 */
using System;
using System.Data;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Billing = Welririx.CDR.Billing;
namespace Welririx.CDR.Project
{
	/// <summary>
	/// ProjectViewTransactionApplet
	/// </summary>
	public class ProjectViewTransactionApplet : ChildVisualApplet
	{       
    private const string m_Project = "ProjectApplication";

    /// <summary>
    /// Convert.ToInt32 turns a null key into 0 and parses numeric strings.
    /// </summary>
    public override Result InitView(object objKey)
		{
			// start
			Result result = Result.Success;
			// Convert the key
			int theKey = Convert.ToInt32(objKey);

			// Load the Project
			IProjectApplication theProjApp = (IProjectApplication)this.CompList.GetByID(m_Project);

			theProjApp.ProjectApplicationKey = theKey;
			result = theProjApp.LoadByKey();

			if (result.IsSuccess)
			{          
        // The modal window is 750 by 536 and uses the license-dependent PageUrl.
        result = base.OpenModalWindow(this.PageUrl, 750, 536, "Transactions");
			}

			return result;
		}

    protected override Result SetDefaultValues()
    {        
        Result result = Result.Success;

        result = base.SetDefaultValues();

        IProjectApplication theProjApp = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, this.CurrentUser);
        // The component is added only when it was created; InitView assumes it exists.
        if (theProjApp != null)
        {
            this.CompList.Add(theProjApp, m_Project);
        }

        return result;
    }  
  
    protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();

      // Without the license, no transactions are loaded.
      if (base.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
      {
          result += this.LoadTransactionsGrid();
      } 

			return result;
		}

    protected override String PageUrl
    {
        get
        {
            if (!base.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
            {
                return base.PagePath + "/ProjectViewTransaction.aspx";
            }
            else
            {
                return base.PagePath + "/ProjectViewTransactionBilling.aspx";
            }
        }
    }

    protected String SessionPopupSource
    {
        get
        {
            // The value is the view instance ID followed by "_SOURCE"; for example, "X" becomes
            // "X_SOURCE".
            return this.VContext.InstanceId + "_SOURCE";
        }

    }

    public ProjectViewTransactionApplet()
    {
    }

    #region "Helper Routines"

    private Result LoadTransactionsGrid()
    {
        Result result = Result.Success;

        IProjectApplication theProjApp = (IProjectApplication)this.CompList.GetByID(m_Project);
        if (theProjApp != null)
        {
            DataTable dt = new DataTable();

            // The fee transactions are loaded into dt by reference, and the load result is added
            // to the overall result.
            result += theProjApp.Application.LoadFeeTransactionsBilling(ref dt);

            Grid grid = (Grid)this.FindControl("gFeeTransactions");
            if (grid != null)
            {
                if (dt != null)
                {
                    result += grid.AddData(dt);
                }
            }
            else
            {
                // When the grid control is not on the current page, the rows are added to its
                // saved GridState instead.
                GridState grdState = (GridState)this.GetControlValue("gFeeTransactions");
                if (grdState != null && dt != null)
                {
                    result += grdState.AddData(dt);
                }
            }
        }

        return result;
    }
   

    #endregion
  	}
}
