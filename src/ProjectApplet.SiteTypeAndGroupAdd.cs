/*
 * Handles the site (linked location) and group-add side of the project start applet. Each handler
 * fetches the project component from CompList under m_CDRProject and works on it in place.
 * Changing the site type clears the other location kinds, removes stale address and asset child
 * applets and reloads the sites tab. SwapInfoControl then loads the matching detail view for
 * PrimarySite. Typed property or parcel IDs are resolved into the linked location, and
 * PrimarySiteKey is compared with LastSiteKey so DATAMINERFLAG is reset only when the site really
 * changes. Group add opens a bulk-add child applet and sets GroupAddPending, which
 * OnGroupAddClosed clears and OnAfterSaveClose checks before closing.
 */
using System;
using System.Data;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

using Welririx.Property;
using Welririx.CDR.Project;
using Welririx.CDR.CDRCommon;
using Welririx.CDR.Controls;
using Welririx.CDR.Authorization;
using Welririx.AssetManagement;
using Welririx.CDR.Administration.Complaint;
using Welririx.CDR.AddressSearch;

namespace Welririx.CDR.Project
{
    public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        #region Public Methods

        /// <summary>
        /// This is an override to the base class implementation of the case where the user browses to the linked app 
        /// by clicking on the detail pencil of any associated property/parcel/address/asset 
        /// controls
        /// </summary>
        /// <param name="obj">dTableKey</param>
        /// <returns>Result</returns>
        public Result OnLocationInfoViewer(params object[] obj)
        {
            // Stays Success when no argument is given, the project is not in CompList, or no
            // associated property matches; otherwise it holds the result of the one viewer call
            // that ran.
            Result iRC = Result.Success;

            if (obj != null)
            {
                if(obj.Length >= 1)
                {
                    // The first argument is the association key, read through its text, so "12"
                    // and the integer 12 both give 12; non-numeric text makes int.Parse throw.
                    int intPrimaryKey = int.Parse(obj[0].ToString());
                    //Get the ProjectApplication
                    IProjectApplication iProj = 
                        (IProjectApplication)CompList.GetByID(m_CDRProject);
                        
                    if(iProj != null)
                    {
                        // Linear search over the associations; the break after the switch stops at
                        // the first match, so only one viewer is ever opened even if several
                        // entries share the key.
                        foreach (IAssociatedProperty assocProp in iProj.AssociatedProperties)
                        {
                            if (assocProp.AssociatedPropertyKey == intPrimaryKey)
                            {
                                // Each site kind opens its own viewer with the key of the linked
                                // record itself, not the association key. A type outside these
                                // four cases opens nothing and leaves Success.
                                switch(assocProp.Type)
                                {
                                    case ApplicationSiteOption.Address:
                                        iRC = base.CallChildApplet(
                                            "Welririx.Property.AddressViewerApplet",
                                            null,
                                            assocProp.Address.AddressKey,
                                            true);
                                        break;
                                    case ApplicationSiteOption.Parcel:
                                        iRC = base.CallChildApplet("Welririx.Property.ParcelViewerApplet",
                                            null,
                                            assocProp.Parcel.ParcelKey,
                                            true);
                                        break;
                                    case ApplicationSiteOption.Property:
                                        iRC = base.CallChildApplet("Welririx.Property.PropertyViewerApplet",
                                             null,
                                             assocProp.Property.PropertyKey,
                                             true);
                                        break;
                                    case ApplicationSiteOption.Asset:
                                        // With neither offset above zero the general asset viewer
                                        // opens. If either offset is positive, e.g. from 0 to 250
                                        // feet, the roadway viewer gets the asset key, both
                                        // offsets and two true flags.
                                        if (assocProp.LinearFromFeet <= 0 && assocProp.LinearToFeet <= 0)
                                        {
                                            iRC = base.CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet",
                                                null,
                                                assocProp.Asset.AssetKey, true);
                                        }
                                        else
                                        {
                                            iRC = base.CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet",
                                                null, assocProp.Asset.AssetKey,
                                                assocProp.LinearFromFeet, assocProp.LinearToFeet, true, true);
                                        }
                                        break;
                                }
                                // Leaves the foreach once the matching association has been
                                // handled.
                                break;
                            } // if found current record 
                        } // for each
                    } // if valid project exist
                }
            }
            return iRC;
        }

        /// <summary>
        /// This is added specifically because sometimes there are even/odd issues with getting the primary
        /// key from the moniker to let the caller know what the primary key is.  This gives extra security
        /// in getting the primary key from the child.
        /// </summary>
        /// <param name="sMoniker"></param>
        /// <param name="nPrimaryKey"></param>
        /// <returns></returns>
        private Result GetPrimaryKey(string sMoniker, out int nPrimaryKey)
        {
            // Stays 0 when there are no children, no child has the moniker, or its PrimaryKey
            // property comes back null, so the caller gets 0 instead of an error; the returned
            // Result is always Success.
            int nKey = 0;

            Result iRC = Result.Success;

            if (this.ChildDelegates.Count > 0)
            {
                foreach (VisualDelegate aDel in this.ChildDelegates)
                {
                    if (aDel != null)
                    {
                        string sChildMoniker = aDel.Moniker;

                        // CompareTo returning 0 means an exact match of the two strings; the first
                        // matching delegate ends the search whether or not it yields a key.
                        if (sChildMoniker.CompareTo(sMoniker) == 0)
                        {
                            object oPrimaryKey = ((Welririx.UI.Web.Applet)this).GetDelegateProperty(aDel, "PrimaryKey");

                            if (oPrimaryKey == null)
                            {
                                break;
                            }

                            // Direct unboxing cast: it succeeds only when the delegate property is
                            // a boxed int and throws for any other boxed type.
                            nKey = (int)oPrimaryKey;

                            break;
                        }
                    }
                }
            }

            nPrimaryKey = nKey;

            return iRC;
        }

        public void OnAddressEditCancel()
        {
            // Cancelling the address edit leads back to the home view.
            OnHomeClick();
        }

        /// <summary>
        /// Opens the Start Instruction.
        /// </summary>
        /// <returns>Result</returns>
        public Result OpenStartInstructions()
        {
            Result iRC = Result.Success;

            try 
            {
                // Opens the procedures page in a 600 by 436 window; the page is recorded with
                // AddCurrentPage only when the open succeeds.
                iRC = OpenWindow(PagePath + "/ProjStdOperatingProcedures.aspx", 600, 436);
                
                if (iRC.IsSuccess)
                {
                    AddCurrentPage("ProjStdOperatingProcedures.aspx");
                }
            }
            catch (Exception ex)
            {
                // The exception is shown in an error box instead of being thrown; iRC keeps its
                // last value, which is Success if OpenWindow itself threw.
                base.OpenErrorBox(ex);
            }

            return iRC;
        }

        #endregion

        #region Application Type Change

        /// <summary>
        /// This simply sets up the application type type so that any required or non-null validations are ignored
        /// for this little action.  Otherwise, they will not allow the Application Type to change unless they already
        /// have the required fields.
        /// </summary>
        /// <returns></returns>
        public Result OnApplicationTypeChange()
        {
            Result rRes = Result.Success;

            ValidationType = "TypeChange";

            // Validate the page controls just for this scenario.
            // Otherwise the user must enter the site before moving on 
            // which is a waste of effort.
            if (!ValidatePageControls())
            {
                // On failure the type change is not applied; if the type edit box holds the only
                // queued validation message, it becomes field level.
                rRes = SetSingleControlValidationMessage(
                            GetDecoratedName("APTypeEditBox"));
            }
            else
            {
                IProjectApplication iProj =
                        (IProjectApplication)CompList.GetByID(m_CDRProject);

                if (iProj != null)
                {
                    // The type change runs only after validation passes and the project is found;
                    // a missing project returns Success with no change.
                    rRes = APTypeChanged(iProj);
                }
            }
            return rRes;
        }

        /// <summary>
        /// Opens the Application Type popup.
        /// </summary>
        public void APTypePopupSearch()
        {
            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (iProject != null)
            {
                // Fixed menu path handed to the popup together with the project's current
                // application type; the popup's close is routed to APTypePopupClosed.
                string sMenuPath = "/Application/Start Application/Start Application";

                // Stores the current source ID in session under SessionPopupSource before the
                // popup opens.
                VContext.Session[SessionPopupSource] = VContext.SourceID;

                base.CallChildApplet("Welririx.CDR.Project.ProjApplTypePopupApplet",
                    new EventDelegate(this.APTypePopupClosed),
                    true,
                    sMenuPath,
                    iProject.ApplicationType.ApplicationType);
            }
        }

        #endregion
        #region Site Type / Linked Locations
        private Result SetSingleControlValidationMessage(string controlID)
        {
            Result rRes = Result.Success;

            // Collects every CmdSetValidationMsg already queued on the page. Only when exactly one
            // exists and it targets controlID is it switched to field level. With none, with two
            // or more, or for another control, nothing changes, and the result is always Success.
            IEnumerable<CmdSetValidationMsg> validations = Page.Commands.Items.Cast<Welririx.UI.Web.Controls.Command>().OfType<CmdSetValidationMsg>();
            
            // if there is a single validation message and it is for the control we want
            if (validations.Count() == 1 && validations.ToList()[0].ControlId == controlID)
            {
                // then make it a field level validation message
                validations.ToList()[0].FieldLevel = true;
            }
            return rRes;
        }

        /// <summary>
        /// Change the linked location within the project from property to parcel, to address, to asset
        /// This should be changed to make it more logical.
        /// </summary>
        public void OnSelectSiteRule()
        {
            Result iRC = Result.Success;

            // The dropdown value becomes PrimarySite. SwapInfoControl and the PrimarySiteKey
            // strings branch on the lowercase values "property", "parcel", "address" and "asset".
            PrimarySite = (string)GetControlValue(GetDecoratedName("ddbSiteType"));

            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (iProject != null)
            {
                // The linked location is cleared before the project's location objects; later
                // steps add their results to iRC.
                iRC = ClearLinkedLocation();

                #region Site Column

                // Keeps only the chosen location kind on the project and clears the other three; a
                // value matching no case clears none of them.
                switch (PrimarySite)
                {
                    case "property":
                        iProject.Address.Clear();
                        iProject.Parcel.Clear();
                        iProject.Asset.Clear();
                        break;
                    case "parcel":
                        PrimarySite = "parcel";
                        iProject.Address.Clear();
                        iProject.Property.Clear();
                        iProject.Asset.Clear();
                        break;
                    case "address":
                        iProject.Asset.Clear();
                        iProject.Parcel.Clear();
                        iProject.Property.Clear();
                        break;
                    case "asset":
                        iProject.Parcel.Clear();
                        iProject.Address.Clear();
                        iProject.Property.Clear();
                        break;

                }

                // Building floor and room survive only for asset; every other value, including one
                // that matched no case above, clears them.
                if (!String.Equals(PrimarySite, "asset"))
                {
                    iProject.BuildingFloor.Clear();
                    iProject.BuildingRoom.Clear();
                }

                // Removes any existing address applet so a fresh one is built when the detail view
                // is swapped back in.
                VisualDelegate pvDelegate = FindChild("Welririx.Property.AddressFullApplet");

                if (pvDelegate != null)
                {
                    RemoveChild(pvDelegate.AppletID);
                }

                // IDs are gathered first and removed in a second loop, so ChildDelegates is not
                // changed while it is being enumerated.
                ArrayList childDelegates = new ArrayList();
                
                // Remove all asset controls
                foreach (VisualDelegate aDelegate in ChildDelegates)
                {
                    // Contains matches every child whose ID includes the asset control name,
                    // however it is suffixed, so all asset controls are removed, not only the
                    // first.
                    if (aDelegate.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
                    {
                        childDelegates.Add(aDelegate.AppletID);
                    }
                }

                foreach (string appID in childDelegates)
                {
                    RemoveChild(appID);
                }

                iRC += RefreshPropertyOwners();
                #endregion
                
                // Marks the stored tab state as not loaded before OnSelectSitesTab runs, so the
                // sites tab is not treated as already loaded; a missing state is skipped.
                TabPageState currentState = (TabPageState) GetStateValue("TabPageState");

                if (currentState != null)
                {
                    currentState.SiteIsLoaded = false;
                }                
                
                iRC += OnSelectSitesTab();                                              
            }
            else
            {
                // Without the project only a message is shown and no site state is touched. Since
                // the method returns void, iRC is not passed back in either branch.
                OpenMessageBox("Unable to get Application Component from the CompList.");
                return;
            }
        }

        private Result SwapInfoControl(CDRConstraintsEnum constraint)
        {
            // Picks the site detail view from the constraint and PrimarySite, adding each step's
            // result into one Result.
            Result result = Result.Success;

            switch (constraint)
            {
                // user is not allowed to select the linked location type
                case CDRConstraintsEnum.NoLinkedLocation:
                    // NoLinkedLocation shows the blank page and hides the site type dropdown, so
                    // the user cannot pick a location kind.
                    result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/ProjDetailBlankPage.ascx");
                    result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", false));
                    break;

                //ASSUME it's 1 (Optional)
                default:
                    // Any other constraint shows the dropdown and loads the view for the current
                    // site. The location field is made required only when the constraint is
                    // MandatoryLinkedLocation.
                    switch (PrimarySite)
                    {
                        case "address":
                        // "address" and any unmatched PrimarySite, including null, share the
                        // address view.
                        default:
                            
                            // The old address applet is removed before the view swap, as in
                            // OnSelectSiteRule.
                            VisualDelegate pvDelegateAddr = FindChild("Welririx.Property.AddressFullApplet");

                            if (pvDelegateAddr != null)
                            {
                                RemoveChild(pvDelegateAddr.AppletID);
                            }
                            
                            result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/ProjectInfoAddress.ascx");     
                            // The map drawer ID differs per site kind, ending in -Address,
                            // -Property or -Parcel; the asset branch registers none.
                            result += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Project.ProjectApplet:AddressEditDetail-Address", CurrentUser));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                            
                            // The requirement is set on the address control object itself; if the
                            // control is not found after the swap, it is left as it was.
                            AddressControl ctlAddr = (AddressControl)FindControl(GetDecoratedName("uccProjApplicationAddress"));
                            if (ctlAddr != null)
                            {
                                ctlAddr.Required = (constraint == CDRConstraintsEnum.MandatoryLinkedLocation);
                            }

                            break;
                        case "property":
                            result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/ProjectInfoProperty.ascx");
                            result += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Project.ProjectApplet:AddressEditDetail-Property", CurrentUser));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                            // For property and parcel, the requirement is sent as a page command
                            // on the ID box rather than set on a control object.
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("hebPropertyID"), "Required", (constraint == CDRConstraintsEnum.MandatoryLinkedLocation)));                            
                            break;
                        case "parcel":
                            result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/ProjectInfoParcel.ascx");
                            result += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Project.ProjectApplet:AddressEditDetail-Parcel", CurrentUser));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcelID"), "Required", (constraint == CDRConstraintsEnum.MandatoryLinkedLocation)));
                            break;
                        case "asset":
                            // The asset view is loaded from the shared InfoAsset page, and its
                            // requirement is set on the asset control if that control is found.
                            result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/InfoAsset.ascx");
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                            AssetControl x = (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
                            if (x != null)
                            {
                                x.AssetRequired = (constraint == CDRConstraintsEnum.MandatoryLinkedLocation);
                            }
                            break;                        
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Adds a property to ApplicationProperties object and 
        /// updates the CDR_APP_PROPERTY table once the grid is refreshed.
        /// </summary>
        /// <returns></returns>
        public Result OnPropertyAdd()
        {
            Result iRC = Result.Success;

            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (iProject != null)
            {
                // Reads the grid state from the control whose name contains "gPropertiesGrid";
                // with no such state nothing is added.
                GridState gdState = (GridState)GetControlValueContaining("gPropertiesGrid");

                if (gdState != null)
                {
                    // For each added row, the first gcPropertyID cell supplies the ID. A new
                    // ApplicationProperty is loaded by that ID, added to ApplicationProperties,
                    // and the grid is refreshed after each add. A row without that cell adds
                    // nothing.
                    foreach (GridState.GridRow addedRow in gdState.AddedRows)
                    {
                        IApplicationProperty iAppProp = null;

                        foreach (GridState.GridCell gCell in addedRow.Cells)
                        {
                            if (gCell.Column.ID == "gcPropertyID")
                            {
                                IApplicationPropertyCollection appPropColl = iProject.Application.ApplicationProperties;

                                iAppProp = (IApplicationProperty)NewComponent("Welririx.CDR.ApplicationProperty");
                                iAppProp.Property.PropertyID = gCell.Value.ToString();
                                // The LoadByID result is not examined, so the entry is added
                                // whatever the lookup returns.
                                iAppProp.Property.LoadByID();
                                appPropColl.Add(iAppProp);

                                gdState.Refresh(true);

                                break;
                            }
                        }
                    }
                }
            }

            return iRC;            
        }

        /// <summary>
        /// Updates a property to ApplicationProperties object and 
        /// updates the CDR_APP_PROPERTY table once the grid is refreshed.
        /// </summary>
        /// <returns></returns>
        public Result OnPropertyChange()
        {
            Result iRC = Result.Success;

            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (iProject != null)
            {
                GridState gdState = (GridState)GetControlValueContaining("gPropertiesGrid");

                if (gdState != null)
                {
                    IApplicationProperty iAppProp = null;

                    // Each updated row must hold its gcPropertyKey cell before its gcPropertyID
                    // cell. The key cell finds the matching entry, and the ID cell then changes it
                    // and ends the row.
                    foreach (GridState.GridRow updatedRow in gdState.UpdatedRows)
                    {
                        foreach (GridState.GridCell gCell in updatedRow.Cells)
                        {
                            if (gCell.Column.ID == "gcPropertyKey")
                            {
                                foreach (IApplicationProperty appProp in iProject.Application.ApplicationProperties)
                                {
                                    // For example, a key cell of "42" selects the entry whose
                                    // PropertyKey is 42; int.Parse throws on non-numeric text.
                                    if (appProp.Property.PropertyKey == int.Parse(gCell.Value.ToString()))
                                    {
                                        iAppProp = appProp;
                                        break;
                                    }
                                }
                            }

                            // The ID cell sets the new PropertyID on the matched entry, reloads it
                            // by ID and refreshes the grid; if no match was found, only the row
                            // ends.
                            if (gCell.Column.ID == "gcPropertyID")
                            {
                                if (iAppProp != null)
                                {
                                    iAppProp.Property.PropertyID = gCell.Value.ToString();
                                    iAppProp.Property.LoadByID();

                                    gdState.Refresh(true);
                                }

                                break;
                            }
                        }
                    }
                }
            }

            return iRC;
        }

        /// <summary>
        /// Deletes a property to ApplicationProperties object and 
        /// updates the CDR_APP_PROPERTY table once the grid is refreshed.
        /// </summary>
        /// <returns></returns>
        public Result OnPropertyDelete()
        {
            Result iRC = Result.Success;

            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (iProject != null)
            {
                GridState gdState = (GridState)GetControlValueContaining("gPropertiesGrid");

                if (gdState != null)
                {
                    // Each deleted key is parsed to an int and the first entry with that
                    // PropertyKey is removed.
                    foreach (object dKey in gdState.DeletedKeys)
                    {
                        int nKey = int.Parse(dKey.ToString());

                        foreach (IApplicationProperty appProp in iProject.Application.ApplicationProperties)
                        {
                            if (appProp.Property.PropertyKey == nKey)
                            {
                                iProject.Application.ApplicationProperties.Remove(appProp);

                                // The break right after Remove leaves the foreach before it moves
                                // on over the changed collection; a key matching no entry removes
                                // nothing.
                                gdState.Refresh(true);

                                break;
                            }
                        }
                    }
                }
            }

            return iRC;
        }

        /// <summary>
        /// Opens the Property Id popup.
        /// </summary>
        /// <returns></returns>
        public Result PropertyIDPopupSearch()
        {
            Result iRC = Result.Success;

            // Opens the property search popup; the selection comes back through
            // PropertyIDPopupClosed.
            iRC = base.CallChildApplet("Welririx.CDR.PropertySearchPopupApplet",
                new EventDelegate(this.PropertyIDPopupClosed),
                true);

            return iRC;
        }

        /// <summary>
        /// Event that gets fired when the client closes Property ID popup.
        /// </summary>
        /// <param name="val">KeyValue of the Property ID Popup closed event</param>
        /// <returns></returns>
        public Result PropertyIDPopupClosed(params object[] val)
        {
            Result iRC = Result.Success;

            IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

            // The key is reset to 1 before the popup result is read, so cancelling or picking a
            // key of 1 or less leaves that reset value.
            iProject.Property.PropertyKey = 1;

            // Skips an empty result and a first value whose text is "null". Otherwise that value
            // must be a GridState, whose SelectedKey is unboxed to int.
            if (val != null
                && val.Length > 0
                && val[0].ToString() != "null")
            {
                int nPropertyKey = (int)((GridState)val[0]).SelectedKey;

                // Only keys above 1 are used. For example, 57 is loaded, then filled into the
                // linked location, and the sites grids reload only if both steps succeed.
                if (nPropertyKey > 1)
                {
                    iProject.Property.PropertyKey = nPropertyKey;
                    iRC = iProject.Property.LoadByKey();

                    if (iRC.IsSuccess && iRC.IsNoDataFound == false)
                    {
                        // Call FillLinkedLocation so that the Application gets the session updated accordingly
                        iRC = FillLinkedLocation(ApplicationSiteOption.Property, nPropertyKey);

                        if(iRC.IsSuccess)
                        {
                            iRC = this.LoadSitesGrids();
                        }
                    }
                }
            }

            return iRC;
        }

        /// <summary>
        /// Handles Property ID Changed event
        /// </summary>
        /// <returns></returns>
        public Result OnPropertyIDChanged()
        {
            Result iRC = Result.Success;

            // The typed ID is looked up through a fresh PropertyInformation component that is not
            // attached to the project.
            String strPropertyID = (string)GetControlValueContaining("hebPropertyID");

            IPropertyInformation iPropertyInformation =
                (IPropertyInformation)ServerApplication.NewComponent("Welririx.Property.PropertyInformation", null, base.CurrentUser);

            iPropertyInformation.PropertyID = strPropertyID;
            iRC = ((IComponent)iPropertyInformation).LoadByID();

            // Found: set the key, fill the linked location and reload grids. Not found with
            // non-blank text: validation message and early return. Not found with blank text:
            // clear the property and fill with the lookup's key. A failed lookup skips all three.
            if (iRC.IsSuccess && iRC.IsNoDataFound == false)
            {
                IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

                // Clear last selected property, if any
                // Due to bug where no other Value was deleted
                // This code had to be added (09-29-2008)
                iProject.Property.PropertyKey = 1;

                // After the reset only a key above 1 is copied to the project.
                if (iPropertyInformation.PropertyKey > 1)
                {
                    iProject.Property.PropertyKey = iPropertyInformation.PropertyKey;
                }

                iRC = FillLinkedLocation(ApplicationSiteOption.Property, iPropertyInformation.PropertyKey);

                if (iRC.IsSuccess)
                {
                    iRC = this.LoadSitesGrids();
                }

                // Combines site kind and key, e.g. "property_57". DATAMINERFLAG is saved as false
                // only when this differs from LastSiteKey, which is then updated, so repeating the
                // same ID does not reset the flag again.
                PrimarySiteKey = PrimarySite + "_" + iPropertyInformation.PropertyKey;

                // Allow some functions to track that property key has changed..
                if (PrimarySiteKey != LastSiteKey)
                {
                    this.SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
            }
            else if (iRC.IsSuccess)
            {
                // Non-blank text that matched nothing is treated as an input error; the method
                // returns before the project or PrimarySiteKey is touched.
                if (strPropertyID.Trim() != "")
                {
                    SetValidationMessage(GetDecoratedName("hebPropertyID"), strPropertyID + " is an invalid value for Property");
                    iRC = SetSingleControlValidationMessage(GetDecoratedName("hebPropertyID"));
                    return iRC;
                }

                // If Property ID is not found, then clear the property so that any dynamic layers can come off of the map
                IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);
                if (iProject != null)
                {
                    iProject.Property.Clear();
                }
                // Blank entry: after the property is cleared, the key left on the empty lookup is
                // filled in; unlike the found branch, the sites grids are not reloaded here.
                iRC = FillLinkedLocation(ApplicationSiteOption.Property, iPropertyInformation.PropertyKey);
            
                // Allow some functions to track that property key has changed..
                PrimarySiteKey = PrimarySite + "_" + iPropertyInformation.PropertyKey;

                if (PrimarySiteKey != LastSiteKey)
                {
                    this.SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
            }

            return iRC;
        }

        /// <summary>
        /// Handles Parcel ID Changed event
        /// </summary>
        /// <returns></returns>
        public Result OnParcelIDChanged()
        {
            Result iRC = Result.Success;

            // Same three-way flow as OnPropertyIDChanged, applied to the ebParcelID box and the
            // project's Parcel.
            String strParcelID = (string)GetControlValueContaining("ebParcelID");

            IParcel iParcel =
                (IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, base.CurrentUser);

            iParcel.ParcelID = strParcelID;
            iRC = ((IComponent)iParcel).LoadByID();

            if (iRC.IsSuccess && iRC.IsNoDataFound == false)
            {
                IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);

                // Clear last selected Parcel, if any
                // Due to bug where no other Value was deleted
                // This code had to be added (09-29-2008)
                iProject.Parcel.ParcelKey = 1;

                // After the reset only a parcel key above 1 is copied to the project.
                if (iParcel.ParcelKey > 1)
                {
                    iProject.Parcel.ParcelKey = iParcel.ParcelKey;
                }

                iRC = FillLinkedLocation(ApplicationSiteOption.Parcel, iParcel.ParcelKey);

                if (iRC.IsSuccess)
                {
                    iRC = this.LoadSitesGrids();
                }

                // For example, "parcel_310"; a change from LastSiteKey resets DATAMINERFLAG once
                // and records the new key.
                PrimarySiteKey = PrimarySite + "_" + iParcel.ParcelKey;

                if (PrimarySiteKey != LastSiteKey)
                {
                    this.SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
            }
            else if (iRC.IsSuccess)
            {
                // Non-blank text that matched no parcel leaves a validation message on ebParcelID
                // and returns with the project unchanged.
                if (strParcelID.Trim() != "")
                {
                    SetValidationMessage(GetDecoratedName("ebParcelID"), strParcelID + " is an invalid value for Parcel");

                    iRC = SetSingleControlValidationMessage(GetDecoratedName("ebParcelID"));
                    return iRC;
                }

                // If Parcel ID is not found, then clear the property so that any dynamic layers can come off of the map
                IProjectApplication iProject = (IProjectApplication)CompList.GetByID(m_CDRProject);
                if (iProject != null)
                {
                    iProject.Parcel.Clear();
                }
                // Blank entry: the parcel is cleared, then the linked location is filled from the
                // empty lookup's key without a grid reload.
                iRC = FillLinkedLocation(ApplicationSiteOption.Parcel, iParcel.ParcelKey);
            
                PrimarySiteKey = PrimarySite + "_" + iParcel.ParcelKey;

                if (PrimarySiteKey != LastSiteKey)
                {
                    this.SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
            }

            return iRC;
        }

        

        #endregion
        #region Applications Tab - SiteServices Tab

        /// <summary>
        /// Zoom linked application
        /// </summary>
        /// <param name="dKey"></param>
        /// <returns></returns>
        public Result OnZoomLinkedApp(object dKey)
        {
            Result iRC = Result.Success;

            int nAppProdKey = 0;
            // Starts as Unknown so that, if parsing fails, no family is selected.
            short nFamilyEnum = (short)CDRProductFamily.Unknown;

            try
            {
                // Only the first selected row is used; gcApProdKey is parsed from its text and
                // gcFamilyEnum is unboxed as a short.
                GridState gd = (GridState)GetControlValue(GetDecoratedName("gdApplication"));

                if (gd != null && gd.SelectedRows.Count > 0)
                {
                    nAppProdKey = int.Parse(gd.SelectedRows[0].Cells["gcApProdKey"].Value.ToString());
                    nFamilyEnum = (short)gd.SelectedRows[0].Cells["gcFamilyEnum"].Value;

                    // Only the Project family opens a viewer, and only for a key above
                    // INVALID_KEY; other families and the no-selection case leave Success.
                    switch ((CDRProductFamily)nFamilyEnum)
                    {
                        case CDRProductFamily.Project:
                            if (nAppProdKey > DataDictionaryConstraints.INVALID_KEY)
                            {
                                base.CallChildApplet("Welririx.CDR.Project.ProjApplicationViewerApplet", null, nAppProdKey);
                            }
                            break;
                    }
                }
            }
            catch (Exception e) 
            {
                // Any exception, such as a non-numeric key or a family value not boxed as short,
                // becomes an error Result with INVALID_KEY as its code instead of being thrown.
                iRC = new Result(DataDictionaryConstraints.INVALID_KEY, ResultSeverity.Error, e);
            }

            return iRC;
        }

        #endregion
        #region Quick Bar

        /// <summary>
        /// Groups the selected applications.
        /// 
        /// This will call the application search applet to return to this applet, the multi applications
        /// that are selected.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnGroupAdd()
        {
            Result iRC = Result.Success;

            IProjectApplication iProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
            iRC = iProj.LoadByKey();
            
            // Must have a valid record?
            if (iProj != null && iProj.ProjectApplicationKey > 1)
            {
                // The bulk-add applet receives the project key, the htPropKeys hashtable and the
                // isGroup flag from state; its close is routed to OnGroupAddClosed.
                iRC = base.CallChildApplet("Welririx.CDR.Project.ProjBulkAddApplet",
                new EventDelegate(this.OnGroupAddClosed),
                iProj.ProjectApplicationKey,
                (Hashtable)GetStateValue("htPropKeys"),
                (bool)GetStateValue("isGroup"));
            }

            // iRC holds the child call's result when it ran, otherwise the load result, and
            // GroupAddPending follows it.
            if (iRC.IsSuccess)
            {
                GroupAddPending = true;
            }

            return iRC;
        }

        public Result OnGroupAddClosed(params object[] obj)
        {
            Result iRC = Result.Success;
            
            // Cleared first, so OnAfterSaveClose allows closing again whatever the rest of this
            // handler does.
            GroupAddPending = false;

            // obj[0] is the application type name; each later element is a key that is unboxed to
            // int.
            string applicationType = obj[0].ToString();

            IApplicationRelatedLinkCollection ApplicationRelatedLinkCol = (IApplicationRelatedLinkCollection)CompList.GetByID(m_LINKEDAPPS);

            CDRProductFamily ProdFam = CDRProductFamily.Unknown;

            // Only "Project" maps to a family; any other type leaves Unknown, so nothing is added
            // or shown.
            switch (applicationType)
            {
                case "Project":
                    ProdFam = CDRProductFamily.Project;
                    break;
            }

            if (ProdFam != CDRProductFamily.Unknown && ApplicationRelatedLinkCol != null)
            {
                // first param in obj[] is the app type so we start at 1
                for (int i = 1; i < obj.Length; i++)
                {
                    // For example, {"Project", 101, 102} adds links 101 and 102 with the Project
                    // family.
                    ApplicationRelatedLinkCol.Add((int)obj[i], ProdFam);
                }

                // The first successful group add loads the bulk-add view and sets BulkAddGridFlag;
                // later ones only refresh the gdApplication grid.
                if (BulkAddGridFlag)
                {
                     GridState gd = (GridState)GetControlValue(GetDecoratedName("gdApplication"));
                     
                     if (gd != null)
                     {
                         gd.Refresh(true);
                     }
                }
                else
                {
                    BulkAddGridFlag = true;
                    // The billing variant of the view is chosen when the user has the "CDR
                    // Billing" server license.
                    if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                    {
                        iRC += SwapView("uccBulkAddApplications", PagePath + "/ProjBulkAddApplicationsBilling.ascx");
                    }
                    else
                    {
                        iRC += SwapView("uccBulkAddApplications", PagePath + "/ProjBulkAddApplications.ascx");
                    }

                }
            }

            return iRC;
        }

        #endregion

        /// <summary>
        /// This is overriden so that we check to see if group add is still pending,
        /// if it is then we give a message to the user that there is a pending
        /// option, otherwise it is okay to close.
        /// </summary>
        /// <returns></returns>
        public Result OnAfterSaveClose()
        {
            Result result = Result.Success;

            // While a group add is pending, a warning is shown and the view stays open; the result
            // is Success either way.
            if (GroupAddPending)
            {
                base.OpenMessageBox("Group Add is pending. Complete or close Group Add", CmdShowMessageBox.MessageBoxType.Warning);
            }
            else
            {
                base.CloseView();
            }

            return result;
        }
    }
}
