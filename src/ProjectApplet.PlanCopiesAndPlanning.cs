/*
 * Keeps a project application's detail records in step with the detail types that currently apply,
 * manages the project's plan copies, and wires up a planning search popup.
 * ReloadAgencyDetailRecords works out which detail types should exist, adds the missing details,
 * removes the ones that no longer apply, and then swaps in one page extension per shown detail.
 * The plan copy handlers share two components from CompList: the copy collection
 * (m_COMPID_PLANCOPIES) and a single edit copy (m_COMPID_PLANCOPY) that the popup binds to. The
 * usual order is OnCopyInfo, which clears the edit copy and opens the popup, then OnSelectGrid to
 * fill the edit boxes, then OnSavePlanCopy, which validates and pushes the ticked fields onto each
 * selected row's copy.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Events.ApplicationEvents;
using Welririx.CDR;

namespace Welririx.CDR.Project 
{
 	public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
  {
    /// <summary>
    /// Runs in stages: collect the qualifying detail types, add details that are missing, renumber
    /// keys unless bFirstLoadedFromRuleSwp is set, delete details whose type no longer qualifies,
    /// then rebuild the details view if anything changed or on a first load. A first load skips
    /// both the renumbering and the FillTab call, but it always rebuilds the extensions.
    /// </summary>
    public Result ReloadAgencyDetailRecords(bool bFirstLoadedFromRuleSwp)
    {
      Result result = Result.Success;

      IProjectApplication project = (IProjectApplication) CompList.GetByID(m_CDRProject);

      if (project != null)
      {
        AgencyPageExtensionColl extnCollection = null;
        ArrayList extClassNameCol = new ArrayList();
        ArrayList applicationDetailCol = new ArrayList();
        bool addNewTab = false;
        bool detailsChanged = false;
        // Holds the detail types whose add-on rules pass right now; both the add pass and the
        // delete pass compare against this set.
        IApplicationDetailTypeCollection applicationDetailTypeCollCorrectAddOn = (IApplicationDetailTypeCollection) NewComponent("Welririx.CDR.Project.ApplicationDetailTypeCollection");

        //First of all, take those details that are in collection that are supposed to exist,
        // That is, for which the add on conditions currently return true
        foreach (IApplicationDetailType applicationDetailType in project.ApplicationType.ApplicationDetailTypes)
        {
          if (applicationDetailType.IsShownInStartApplication)
          {
            // A type qualifies only if it is shown in start application, has an initial or blank
            // add-on process state, and is effective.
            if ((applicationDetailType.AddOnProcessState.IsInitialProcessState == true) || (applicationDetailType.AddOnProcessState.Code.Trim() == String.Empty))
            {		   
              if (applicationDetailType.IsEffective)
              {
                // A handler key above 1 means a condition formula must be evaluated; a key of 1 or
                // less lets the type qualify without one.
                if (applicationDetailType.AddOnConditionFormula.HandlerKey > 1)
                {
                  bool condition = false;
                  Object info = null;
                  // condition stays false unless the handler succeeds and returns a boxed Boolean,
                  // so a null or non-Boolean result excludes the type.
                  result = ServerApplication.InvokeSpecificEvent(applicationDetailType.AddOnConditionFormula.HandlerKey, CurrentUser.UserInfo, ref info, project);
                  if (result.IsSuccess && info != null && info.GetType() == typeof(System.Boolean))
                  {
                    condition = (bool) info;
                  }
                  
                  if (condition == true)
                  {
                    applicationDetailTypeCollCorrectAddOn.Add(applicationDetailType);
                  }
                }
                else
                {
                  applicationDetailTypeCollCorrectAddOn.Add(applicationDetailType);
                }
              }
            }
          }
        }

        int tabCount = 0; 

        if (result.IsSuccess)
        {
          //Now ensure that the collection only has application details that are correct.
          foreach (IApplicationDetailType applDetailType in applicationDetailTypeCollCorrectAddOn)
          {
            // present stays true only when no existing detail already has this type key, which
            // marks the detail as one that must be created.
            bool present = true;
            foreach (IApplicationDetail applicationDetail in project.Details)
            {
              if (applicationDetail.ApplicationDetailType.ApplicationDetailTypeKey == applDetailType.ApplicationDetailTypeKey)
              {
                present = false;
              }
            }

            if (present == true)
            {
              IApplicationDetail applDetail = (IApplicationDetail) NewComponent("Welririx.CDR.Project.ApplicationDetail");

              if (applDetail != null)
              {
                applDetail.ProjectApplication = project;
                // Only the type's key is copied onto the new detail; the detail refers to its type
                // through this key.
                applDetail.ApplicationDetailType.ApplicationDetailTypeKey = applDetailType.ApplicationDetailTypeKey; //Primary Key Field

                if (result.IsSuccess)
                {
                  result = project.Details.Add(applDetail); 
                }
                // Stops at the first failed Add. detailsChanged is set only after an Add succeeds.
                if (result.HasFailed)
                {
                  break;
                }
                detailsChanged = true;
              }
            }
          }
                
          //Assign each application detail a non-zero key
          if (!bFirstLoadedFromRuleSwp)
          {
            // Keys start at 2 because tabCount is increased before each assignment, so three
            // details get keys 2, 3 and 4. The delete pass below removes by ApplicationDetailKey,
            // and this pass gives every detail, including the newly added ones, its own key.
            tabCount = 1;
            foreach (IApplicationDetail applDetail in project.Details)
            {
              tabCount++;
              applDetail.ApplicationDetailKey = tabCount; 
            } // foreach (IApplicationDetail...
          }

          // Keys are gathered first and removed in a separate loop, so Details is not changed
          // while it is being enumerated.
          ArrayList deleteList = new ArrayList();

          //First go through and get a list of stuff in the Details collection to delete since they are no longer valid
          foreach (IApplicationDetail detail in project.Details)
          {
            // Here present stays true when the detail's type is not in the qualifying set, which
            // marks the detail for deletion.
            bool present = true;
            foreach (IApplicationDetailType applicationDetailType in applicationDetailTypeCollCorrectAddOn)
            {
              if (detail.ApplicationDetailType.ApplicationDetailTypeKey == applicationDetailType.ApplicationDetailTypeKey)
              {
                present = false;
              }
            }            
            
            if (present == true)
            {
              detailsChanged = true;              
              deleteList.Add(detail.ApplicationDetailKey);
            }
          }

          //Not remove the invalid collection details
          foreach (object deleteRecord in deleteList)
          {
            // Only keys boxed as Int32 are removed.
            if (deleteRecord is Int32) 
            { 
              int removeKey = Converter.CastToInt(deleteRecord);
              project.Details.RemoveByKey(removeKey);
            }
          }

          //Update the details page
          if (detailsChanged  || bFirstLoadedFromRuleSwp)
          {
            if (!bFirstLoadedFromRuleSwp)
            {
              // Reloads the details tab control from its user control. Its result is replaced by
              // the sort result on the next call.
              result = FillTab(this.GetDecoratedName("tpApplInfo"), "tpgApplDetails", this.PagePath + "/StartProjDetailsTab.ascx");
            }
            
            applicationDetailCol = new ArrayList();
            // Sorting by display order keeps extClassNameCol and applicationDetailCol in the same
            // sequence, so index n in each refers to the same detail.
            result = project.Details.GetSortedListByDisplayOrder(out IApplicationDetailCollection sortedCollection); 
            if (result.IsSuccess && sortedCollection != null)
            {
              foreach (IApplicationDetail applDetail in sortedCollection)
              {      
                // Only details whose type is shown in start application and has a non-empty class
                // name get an extension page.
                if ( applDetail.ApplicationDetailType.IsShownInStartApplication && applDetail.ApplicationDetailType.ClassName.Length > 0)
                {
                  extClassNameCol.Add(applDetail.ApplicationDetailType.ClassName);
                  applicationDetailCol.Add(applDetail);
                  addNewTab = true;  
                } 
              }

              if (addNewTab)
              {
                result = ServerApplication.GetPageExtensionCollection(extClassNameCol, out extnCollection);

                if (extnCollection != null && result.IsSuccess)
                {
                  // Pairs the nth returned extension with the nth collected detail. This relies on
                  // the extension collection coming back in the same order and count as the class
                  // names passed in.
                  int itkey = 0;
                  foreach (AgencyPageExtension extn in extnCollection)
                  {
                    extn.ParentComponent = (IComponent)applicationDetailCol[itkey++];
                  }
                  CmdSwapAgencyView swapCommand;
                  result += ServerControlUtils.SwapPageExtension(extnCollection, VContext, this.GetDecoratedName("uccDetailSwap"), out swapCommand);
                }
              }
            }
          }
        } // if(result.IsSuccess)
      }
      else
      {
        // Error code 6 is returned when the project component cannot be found.
        result = new Result(this, 6, ResultSeverity.Error, "Project application missing from component list");
      }

      return result;
    }
    // ReloadAgencyDetailRecords

    #region Plan Copy Functions
    public Result OnCopyInfo()
    {
      Result result = Result.Success;

      // The copy count is read from the control whose name contains "NoOfPlanEditBox". A count of
      // zero or below opens nothing and returns success.
      int copyCount = Converter.CastToInt(GetControlValueContaining("NoOfPlanEditBox"));

      if (copyCount > 0)
      {      
        result += OpenModalWindow(this.PagePath + @"/ProjPlanCopyEdit.aspx", 780, 431, WINDOW_TITLE);
      
        if (result.IsSuccess)
        {
          AddCurrentPage(m_PLANCOPY_POPUPPAGE);
          
          // Clearing the shared edit copy makes the popup start with empty values instead of the
          // last edit.
          IPlanCopy planCopy = (IPlanCopy) CompList.GetByID(m_COMPID_PLANCOPY);        
          if (planCopy != null)
          {
            result += planCopy.Clear();
          }

          SaveStateValue("EditPlanCopyPage", true);
        }       
      }
      return result;
    }

    /// <summary>
    /// Resizes the plan copy collection to project.NumberOfProjects. A value equal to
    /// NullDefault.IntDefault clears the collection and hides the template link. A smaller value
    /// removes copies from the end, and any other value appends new copies, then shows the link. A
    /// negative count does nothing.
    /// </summary>
    public Result OnChangeNumberOfPlanCopies()
    {
      Result result = Result.Success;

      IPlanCopyCollection planCopies = (IPlanCopyCollection) CompList.GetByID(m_COMPID_PLANCOPIES);        
      if (planCopies != null)
      {
        IProjectApplication project = (IProjectApplication) CompList.GetByID(m_CDRProject);
        if (project != null)
        {
          int numberOfProjects = project.NumberOfProjects; 
          int i = NullDefault.IntDefault;
          int currentNumCopies = NullDefault.IntDefault;
          currentNumCopies = planCopies.Count;

          if (numberOfProjects >= 0)
          {
            if (numberOfProjects == NullDefault.IntDefault)
            {
              result += planCopies.Clear();
              if (result.IsSuccess)
              {
                result += DisableHyperLink(this.GetDecoratedName(strPlanCopyTemplateId));	           
              }
              
            }
            else if (currentNumCopies > numberOfProjects)
            {
              // REMOVING
              for (int iCount = currentNumCopies-1; iCount >= numberOfProjects; iCount--)
              {
                // Removes from the last index down to numberOfProjects. For example, 5 copies and
                // 3 projects removes indices 4 then 3. Working backwards keeps the remaining
                // indices valid, and the loop stops on the first failure.
                result += planCopies.Remove(planCopies[iCount]);
                if(result.HasFailed)
                {
                  break;
                }
              }	           
              if (result.IsSuccess)
              {
                result += EnableHyperLink(this.GetDecoratedName(strPlanCopyTemplateId));	           
              }
              
            }
            else
            {
              // ADDING
              if (currentNumCopies == NullDefault.IntDefault)
              {
                // i holds the last copy number already used, so new copies are numbered after the
                // existing ones.
                i = 0;
              }
              else
              {
                i = currentNumCopies;
              }

              // Example: 2 existing copies and 4 projects runs the loop twice, creating copy
              // numbers 3 and 4. Each new copy starts as ReadyForPlans, with key 0 and the current
              // time as its status time.
              for(; numberOfProjects > currentNumCopies; currentNumCopies++)
              {
                IPlanCopy planCopy = (IPlanCopy) ServerApplication.NewComponent("Welririx.CDR.PlanCopy", null, CurrentUser);                
                i = i + 1;
                planCopy.CommonPlanCopy.CopyNumber = i;
                planCopy.CommonPlanCopy.CopyStatus = CopyStatus.ReadyForPlans;
                planCopy.CommonPlanCopy.CommonPlanCopyKey = 0;
                planCopy.CommonPlanCopy.CopyStatusDateTime = DateTime.Now;

                result += planCopies.Add(planCopy);
                if (result.HasFailed)
                {
                  break;
                }
              }

              if (result.IsSuccess)
              {
                result += EnableHyperLink(this.GetDecoratedName(strPlanCopyTemplateId));	           
              }
              
            }
          }
        }
      }
      return result;
    }

    public Result OnClosePlanCopy()
    {
      Result result = Result.Success;
      // Closes the popup window. OnSavePlanCopyClose calls this only after a successful save.
      result += CloseWindow();
      return result;
    }

    #region Validation PlanCopy
    /// <summary>
    /// Checks apply only when the location checkbox is ticked. The edit copy needs a location date.
    /// If its location loads and is marked single plan, the location is rejected when any copy in
    /// the collection already uses the same code (trimmed, case-insensitive), when more than one
    /// grid row is selected, or when IsLocationInUse reports it. bValid carries the outcome, while
    /// the returned Result only reflects loading the location.
    /// </summary>
    private Result ValidatePlanCopy(out bool bValid)
    {
      bValid = true;

      Result result = Result.Success;

      IPlanCopyCollection planCopies = (IPlanCopyCollection) CompList.GetByID(m_COMPID_PLANCOPIES);
      IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(m_COMPID_PLANCOPY);

      if ((planCopies != null) && (planCopy != null) && ((bool) GetControlValue("cbLocation")))
      {
        if(planCopy.CommonPlanCopy.CurrentLocationDateTime == NullDefault.DateTimeDefault)
        {
          SetValidationMessage(GetDecoratedName("ebLocationDate"), "Required Field");
          bValid = false;
        }

        result = planCopy.CommonPlanCopy.CurrentLocation.LoadByKey();
        if ((result.IsSuccess) && (!result.IsNoDataFound) && (planCopy.CommonPlanCopy.CurrentLocation.IsSinglePlan == true))
        {
          bool inUse=false;
          foreach(IPlanCopy planCopyIter in planCopies)
          {
            if (planCopyIter.CommonPlanCopy.CurrentLocation.Code.Trim().ToUpper() == planCopy.CommonPlanCopy.CurrentLocation.Code.Trim().ToUpper())
            {
              inUse = true;
              break;
            }
          }

          GridState planCopyGrid = (GridState)GetControlValue("gPlanCopy"); 
          if(planCopyGrid != null)
          {
            // A single-plan location can belong to one copy only, so applying it to several
            // selected rows at once is refused.
            if (inUse || (planCopyGrid.SelectedRows.Count > 1) || (planCopy.CommonPlanCopy.IsLocationInUse()))
            {
              SetValidationMessage(GetDecoratedName("ebLocation"), "Location is in use");
              bValid = false;
            }
          }
        }

      }
      return result;
    }
    #endregion

    public Result OnSavePlanCopyClose()
    {
      Result result = Result.Success;
      
      bool bValid = true;
      // Validation also runs inside OnSavePlanCopy. If it fails here, the window stays open with
      // the validation messages showing.
      result = ValidatePlanCopy(out bValid);
    
      if((bValid) && (ValidatePageControls()))
      {
        result = OnSavePlanCopy();
        
        if(result.IsSuccess)
        {
          result = OnClosePlanCopy();
        }
      }

      return result;      
    }

    public Result OnSavePlanCopy()
    {
      Result result = Result.Success;
      bool bValid = true;

      result = ValidatePlanCopy(out bValid);
            
      if((bValid) && (ValidatePageControls()))
      {
        GridState planCopyGrid = (GridState)GetControlValue("gPlanCopy"); 
        if(planCopyGrid != null)
        {
          foreach (GridState.GridRow row in planCopyGrid.SelectedRows)
          {
            // The copy number shown in the grid row is used as the key for finding the matching
            // copy in the collection.
            int copyKey = int.Parse(row.Cells["CommonPlanCopy.CopyNumber"].Value.ToString());
            result += FindAndUpdateCopy(copyKey); 

            // Stops at the first copy that fails to update. The grid is refreshed only when every
            // row succeeded.
            if(result.HasFailed)
            {
              break;
            }
          }

          if(result.IsSuccess)
          {
            result += planCopyGrid.Refresh(true);
          }
        }
      }      
      return result;
    }

    public Result OnSelectGrid()
    {
      Result result = Result.Success;

      GridState planCopyGrid = (GridState)GetControlValue("gPlanCopy"); 
      if(planCopyGrid != null)
      {
        // A single selected row loads its values into the edit boxes. No selection or several rows
        // clears them, so a bulk edit starts blank.
        if(planCopyGrid.SelectedRows.Count == 1)
        {
          SetControlValue("ebCopyId", planCopyGrid.SelectedRows[Convert.ToInt32(0)].Cells["CommonPlanCopy.CopyId"].Value);
          SetControlValue("ebVersion", planCopyGrid.SelectedRows[Convert.ToInt32(0)].Cells["CommonPlanCopy.Version"].Value);
          SetControlValue("ebLocation", planCopyGrid.SelectedRows[Convert.ToInt32(0)].Cells["CommonPlanCopy.CurrentLocation.Code"].Value);
          SetControlValue("ebType", planCopyGrid.SelectedRows[Convert.ToInt32(0)].Cells["CommonPlanCopy.PlanCopyType.Code"].Value);
          SetControlValue("ebLocationDate", planCopyGrid.SelectedRows[Convert.ToInt32(0)].Cells["CommonPlanCopy.CurrentLocationDateTime"].Value);
        } // if(planCopyGrid.SelectedRows.Count == 1)
        else
        {
          ClearControlValues();
        } // else
      }

      return result;
    }

    /// <summary>
    /// Copies fields from the edit copy onto every copy whose CopyNumber matches, but only for
    /// fields whose checkbox (cbCopyId, cbLocation, cbVersion, cbType) is ticked. Any exception is
    /// returned as an error Result with code 7 rather than thrown.
    /// </summary>
    private Result FindAndUpdateCopy(int CopyKey)
    {
      Result result = Result.Success;
      
      IPlanCopyCollection planCopies = (IPlanCopyCollection) CompList.GetByID(m_COMPID_PLANCOPIES);
      IPlanCopy newPlanCopy = (IPlanCopy) CompList.GetByID(m_COMPID_PLANCOPY);

      if ((planCopies != null) && (newPlanCopy != null))     
      {
        try
        {
          foreach (IPlanCopy planCopy in planCopies)
          {
            if (planCopy.CommonPlanCopy.CopyNumber == CopyKey)
            {
              if ((bool) GetControlValue("cbCopyId"))
              {
                planCopy.CommonPlanCopy.CopyId = newPlanCopy.CommonPlanCopy.CopyId;
              }

              if ((bool) GetControlValue("cbLocation"))
              {
                planCopy.CommonPlanCopy.CurrentLocation.Code = newPlanCopy.CommonPlanCopy.CurrentLocation.Code;

                // The location date comes across together with the code. A blank or
                // whitespace-only code resets the date to NullDefault.DateTimeDefault, so a copy
                // without a location carries no location date.
                if (!String.IsNullOrEmpty(planCopy.CommonPlanCopy.CurrentLocation.Code.Trim()))
                {
                  planCopy.CommonPlanCopy.CurrentLocationDateTime = newPlanCopy.CommonPlanCopy.CurrentLocationDateTime;
                }
                else
                {
                  planCopy.CommonPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault; //null the date value
                }
              }

              if ((bool) GetControlValue("cbVersion"))
              {
                planCopy.CommonPlanCopy.Version = newPlanCopy.CommonPlanCopy.Version;
              }

              if ((bool) GetControlValue("cbType"))
              {
                planCopy.CommonPlanCopy.PlanCopyType.Code = newPlanCopy.CommonPlanCopy.PlanCopyType.Code;
              }
            }
          }
        }
        catch(Exception e)
        {
          result += new Result(7, ResultSeverity.Error, e.Message, e);
        }
      }
      return result;
    }    
    #endregion

    #region Helper Methods
    /// <summary>
    /// Hides the control by queuing a command on the page that sets Visible to false. The change
    /// takes effect through the page's command list, not directly on the control.
    /// </summary>
    private Result DisableHyperLink(string ctlName)
    {
      Result result = Result.Success;

      result += Page.AddCommand(
        new CmdSetControlAttribute(ctlName, "Visible", false));

      return result;
    }

    /// <summary>
    /// The counterpart to DisableHyperLink: it queues a command that sets Visible to true.
    /// </summary>
    private Result EnableHyperLink(string ctlName)
    {
      Result result = Result.Success;

      result += Page.AddCommand(
        new CmdSetControlAttribute(ctlName, "Visible", true));

      return result;
    }

    private void ClearControlValues()
    {
      SetControlValue("ebCopyId", "");
      SetControlValue("ebVersion", "");
      SetControlValue("ebLocation", "");
      SetControlValue("ebType", "");
      SetControlValue("ebCopyNo", "");
      // The date box is reset to NullDefault.DateTimeDefault instead of an empty string, unlike
      // the text boxes above.
      SetControlValue("ebLocationDate", NullDefault.DateTimeDefault);
    }
    #endregion

    #region PlanningPopup
    public Result OnPlanningPopup()
    {
      Result result = Result.Success;

      object[] searchCriteria = new object[3];

      // The search criteria are passed to the child applet by position: true, the current value of
      // the control that raised the event, and false.
      searchCriteria[0] = true;
      searchCriteria[1] = (string) (string) GetControlValue(VContext.SourceID);
      searchCriteria[2] = false;

      // The session keeps the ID of the triggering control so that PlanningPopupClosed knows which
      // control to fill.
      VContext.Session[SessionPopupSource] = VContext.SourceID;

      result = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(this.PlanningPopupClosed), searchCriteria);
      return result;
    }

    /// <summary>
    /// Takes the first selected row's cell bound to PlanningApplication.ApplicationNumber, writes
    /// its value into the control recorded in the session, and queues focus on that control. The
    /// session entry is removed whenever info holds a GridState, even if nothing is selected. Every
    /// other case returns success without changing anything.
    /// </summary>
    public Result PlanningPopupClosed(params object[] info)
    {
      string controlWithFocus;

      if(info != null && info.Length > 0 && info[0] is GridState)
      {
        controlWithFocus = (string)VContext.Session[SessionPopupSource];
        VContext.Session.Remove(SessionPopupSource);

        GridState grid = info[0] as GridState;
        if(grid != null && grid.SelectedRows.Count > 0)
        {
          foreach (GridState.GridRow row in grid.SelectedRows)
          {
            foreach (GridState.GridCell cell in row.Cells)
            {
              if(cell.Column.ID !=null && cell.Column.Bind.CompareTo("PlanningApplication.ApplicationNumber")==0)
              {
                SetControlValue(controlWithFocus,cell.Value.ToString());
                Result r = Page.AddCommand(new CmdSetFocus(controlWithFocus));
                return r;
              }
            }
          }
        }
      }
      return Result.Success;
    }
    #endregion

    public Result OnPlanningNumberValidate()
    {
      Result result = Result.Success;

      // Passes true to CheckPlanningNumber; the change handler below passes false.
      result = CheckPlanningNumber(true);

      return result;
    }



    public Result OnPlanningNumberChange()
    {
      Result result = Result.Success;
      result = CheckPlanningNumber(false);

      return result;
    }
  }//ProjectApplet
}//namespace
