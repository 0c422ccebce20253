/*
 * Event handlers for a project-application applet that work on components kept in the applet's
 * component list under IDs such as m_CDRProject, m_COMPID_TEMPAPPLICANTS and
 * m_COMPID_PRIMARYAPPLICANT. Applicant edits are copied from a temporary collection into the
 * application's contact links, and the primary applicant is registered again and shown in the
 * contact child applet. Map-drawer selections become associated-site records, removals of them, or
 * a single site location. The estimation, work-type and occupancy popups store the calling
 * control's ID in session under SessionPopupSource before opening a child applet with a close
 * callback, and each callback reads that ID back, writes the returned value and removes the entry,
 * so each opening must be followed by its close. Other handlers open child applets for a saved
 * application key, or swap agency page extensions in for the application's detail records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.CDR;
using AddressApplet;
using Welririx.Resources;
using Welririx.UI.Web.Forms;
using Welririx.UI.Web.DetailPages;
using Welririx.UI.Web.CommonUtils;
using Welririx.UI.Web.ServerControls;
using Welririx.Property;
using Welririx.CDR.Workflow;
using Welririx.AssetManagement;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.CDR.Project
{
    public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        /// <summary>
        /// Validates and Saves the applicant to the collection
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Result OnProjApplicantEditSave(params Object[] args)
        {
            Result res = Result.Success;

            // Both the application and the temporary applicant collection must be in the component
            // list; if either is missing nothing is changed, but the applicants grid is still
            // reloaded below.
            ICommonApplication obj = base.CompList.GetById<ICommonApplication>(m_CDRProject);
            IApplicantCollection ColApp = base.CompList.GetById<IApplicantCollection>(m_COMPID_TEMPAPPLICANTS);

            if (obj != null && ColApp != null)
            {
                ICommonApplicant ca = null;
                //Retrieve the PrimaryApplicant record from the Applicant Collection
                res = obj.ContactLinks.Clear();

                // Contact links are cleared and then rebuilt from every applicant in the temporary
                // collection, so the links end up matching the edited collection. Only the result
                // of Clear is kept in res; the results of Add are not checked.
                foreach (IApplicant app in (ColApp as ICollection))
                {
                    // Each applicant is pointed back at this application before it is linked, so
                    // the applicant and the application refer to each other.
                    app.ProjectApplication = obj as IProjectApplication;

                    obj.ContactLinks.Add(app);
                }

                // The primary applicant is looked up in the rebuilt links only when clearing them
                // succeeded.
                if (res.IsSuccess)
                {
                    res = obj.GetPrimaryApplicant(ref ca);
                }

                // A failed lookup, or one that finds no primary, takes the else branch and resets
                // the account holder instead.
                if (res.IsSuccess && ca != null)
                {
                    // Removing before adding replaces any primary applicant stored earlier under
                    // the same ID instead of adding a second entry.
                    base.CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                    base.CompList.Add(ca, m_COMPID_PRIMARYAPPLICANT);

                    // If the contact child applet is open, it is reloaded with the new primary's
                    // contact key so the contact it shows follows the primary.
                    VisualDelegate vd = FindChild("Welririx.Resources.ContactControlApplet");

                    if (vd != null)
                    {
                        res = base.CallChildApplet(vd, "LoadContact", new object[] { ((IApplicant)ca).Contact.ContactKey });
                    }
                }
                else
                {
                    // ResetAccountHolder receives the application and the primary-applicant ID,
                    // and its result replaces res.
                    res = ResetAccountHolder(obj, m_COMPID_PRIMARYAPPLICANT);
                }

                //remove the temp collection after you are done
                base.CompList.RemoveByID(m_COMPID_TEMPAPPLICANTS);
            }
            //refresh 
            res += this.LoadApplicantsGrid();
            
            // The grid reload result was combined into res with +=, so a failure in either the
            // save or the reload shows in the returned result.
            return res;
        }

        /// <summary>
        /// Fetches the applicant being edited (m_APProjAPL) and creates a new Applicant component.
        /// The new component goes to AddToCollection only when it was created and the edited
        /// applicant has a contact key above 1. When AddToCollection returns true, the edited
        /// applicant and its contact are cleared and MakeKey runs. The grid reload and removal of
        /// applicant child applets happen in every case.
        /// </summary>
        public void OnApplicantMsgContinueClick()
        {
            IApplicant ContactAppl = (IApplicant)base.CompList.GetByID(m_APProjAPL);
            IApplicant Copy =
                (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, base.CurrentUser);
            if (Copy != null && ContactAppl.Contact.ContactKey > 1)
            {
                if (this.AddToCollection(Copy))
                {
                    ContactAppl.Clear();
                    ContactAppl.Contact.Clear();
                    MakeKey();
                }
            }
            this.LoadApplicantsGrid();
            this.RemoveApplicantChildApplets();
        }

        /// <summary>
        /// Validates the primary-applicant contact child, then replaces the application's primary
        /// applicant with the edited one unless CheckDuplicateApplicant reports it.
        /// AlteredPrimaryApplicant starts as a fresh Applicant component and is replaced by the
        /// existing primary when one is found.
        /// </summary>
        private Result ValidatePrimaryApplicant()
        {
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            IApplicant PrimaryApplicant =
                (IApplicant)base.CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            IApplicant AlteredPrimaryApplicant =
                (IApplicant)base.NewComponent("Welririx.CDR.Project.Applicant");

            if (obj != null && PrimaryApplicant != null &&
                AlteredPrimaryApplicant != null)
            {
                string lMoniker = "";
                string[] lBind = { "", "" };
                // The flag is set before validation so the edited component is marked primary by
                // the time CheckDuplicateApplicant sees it.
                PrimaryApplicant.IsPrimaryApplicant = true;
                lMoniker = "Welririx.Resources.ContactControlApplet";
                lBind[0] = "PrimaryApplicant.Contact.ContactKey";
                lBind[1] = "PrimaryApplicant.Contact";

                // Only the first child whose moniker and Bind match is handled. A validation
                // failure leaves res failed and skips the copy. On success the child's PrimaryKey
                // is written into the component property named by its Bind, and the loop stops.
                if (this.ChildDelegates.Count > 0)
                {
                    foreach (VisualDelegate vd in this.ChildDelegates)
                    {
                        if (vd.Moniker == lMoniker &&
                            (vd.Bind == lBind[0] || vd.Bind == lBind[1]))
                        {
                            res = base.CallChildApplet(vd, "OnValidate", new object[0]);
                            if (!res.IsSuccess)
                                break;
                            this.SetComponentProperty(vd.Bind,
                                this.GetDelegateProperty(vd, "PrimaryKey"));
                            break;
                        }
                    }
                }

                bool ApplicantExists = false;
                if (res.IsSuccess)
                {
                    //Search to Find the primary applicant inside of the 
                    //collection to get the applicant key
                    foreach (IApplicant a in obj.Applicants as IApplicantCollection)
                    {
                        if (a.IsPrimaryApplicant)
                        {
                            // The existing primary's ApplicantKey is copied onto the edited
                            // primary, so the edited record carries the same key when the
                            // duplicate check runs.
                            PrimaryApplicant.ApplicantKey = a.ApplicantKey;
                            break;
                        }
                    }

                    ApplicantExists = CheckDuplicateApplicant(PrimaryApplicant);

                    if (ApplicantExists)
                    {
                        // A duplicate adds an exception-severity result with code 3590004. In that
                        // case the application's applicants are left unchanged.
                        res += new Result((long)3590004, ResultSeverity.Exception, "Duplicate Applicant");
                    }
                    else
                    {
                        // Remove the original contact (if any)
                        AlteredPrimaryApplicant.Clear();

                        // Finds the current primary in the application's collection. If there is
                        // none, the placeholder component cleared just above is the one tested
                        // below.
                        foreach (IApplicant a in obj.Applicants as IApplicantCollection)
                        {
                            if (a.IsPrimaryApplicant)
                            {
                                AlteredPrimaryApplicant = a;
                                break;
                            }
                        }
                        // The old primary is removed only when it has a contact key above 1, and
                        // the Remove result is combined into res.
                        if (AlteredPrimaryApplicant.Contact.ContactKey > 1)
                        {
                            res += obj.Applicants.Remove(AlteredPrimaryApplicant);
                        }
                    }
                }
                // The new primary is added only when its contact key is above 1. If the old
                // primary was removed and the new one has no contact, the application is left
                // without a primary from this edit.
                if (res.IsSuccess && !ApplicantExists)
                {
                    //Add Primary Flag to Component    
                    PrimaryApplicant.IsPrimaryApplicant = true;
                    if (PrimaryApplicant.Contact.ContactKey > 1)
                    {
                        //add the updated primary
                        obj.Applicants.Add(PrimaryApplicant);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// For each component picked on the map drawer, builds a new associated-property record
        /// whose key and Type match the component's kind. It then passes the record to
        /// OnAssocPopupClosed as a one-element array. An asset is recognised only when HasAsset is
        /// true. A component of none of these kinds reaches OnAssocPopupClosed with no key or Type
        /// assigned here.
        /// </summary>
        public Result OnSelectFromMapDrawer(ComponentList complist)
        {
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            // The list's enumerator is used as a dictionary enumerator. Only entry values, the
            // components, are read, and keys are ignored.
            System.Collections.IDictionaryEnumerator de = (System.Collections.IDictionaryEnumerator)complist.GetEnumerator();
            if (de != null)
            {
                while (de.MoveNext())
                {
                    object[] o = new object[1];
                    IComponent ac = de.Value as IComponent;
                    IAssociatedProperty ap = base.NewComponent<IAssociatedProperty>();
                    if (ac != null)
                    {
                        if (ac is IAddress)
                        {
                            ap.Address.AddressKey = ((IAddress)ac).AddressKey;
                            ap.Type = ApplicationSiteOption.Address;
                        }
                        else if (ac is IParcel)
                        {
                            ap.Parcel.ParcelKey = ((IParcel)ac).ParcelKey;
                            ap.Type = ApplicationSiteOption.Parcel;
                        }
                        else if (ac is IPropertyInformation)
                        {
                            ap.Property.PropertyKey = ((IPropertyInformation)ac).PropertyKey;
                            ap.Type = ApplicationSiteOption.Property;
                        }
                        else if (ac is IBaseAsset && HasAsset)
                        {
                            ap.Asset.AssetKey = ((IBaseAsset)ac).AssetKey;
                            ap.Type = ApplicationSiteOption.Asset;
                        }
                        // A new object array is built for each component, so each call to
                        // OnAssocPopupClosed gets its own argument.
                        o[0] = ap;
                        OnAssocPopupClosed(o);
                    }
                    else
                        this.OpenMessageBox("Unable to get Component from the CompList.");

                }
            }

            return res;
        }

        /// <summary>
        /// Removes from the application the associated-property records whose type and key match
        /// components picked on the map drawer. The grid is refreshed after each drawer component.
        /// </summary>
        public Result OnRemoveFromMapDrawer(ComponentList complist)
        {
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            System.Collections.IDictionaryEnumerator de = (System.Collections.IDictionaryEnumerator)complist.GetEnumerator();
            // Matches are gathered into this separate collection and removed after the scan, so
            // AssociatedProperties is never changed while it is being enumerated.
            IAssociatedPropertyCollection ipCol = (IAssociatedPropertyCollection)base.NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection");
            if (de != null)
            {
                while (de.MoveNext())
                {
                    IComponent comp = de.Value as IComponent;
                    if (comp != null)
                    {
                        // Every associated property is compared with the drawer component. A
                        // component can match only records of its own kind.
                        foreach (IAssociatedProperty ip in (IAssociatedPropertyCollection)obj.AssociatedProperties)
                        {
                            // The record's Type decides which key is compared. For example, a
                            // parcel record is matched only against an IParcel with the same
                            // ParcelKey, and an address with that key never matches it.
                            switch (ip.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    {
                                        if (comp is IAddress && ip.Address.AddressKey == ((IAddress)comp).AddressKey)
                                        {
                                            ipCol.Add(ip);
                                        }
                                    }
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    if (comp is IParcel && ip.Parcel.ParcelKey == ((IParcel)comp).ParcelKey)
                                    {
                                        ipCol.Add(ip);
                                    }
                                    break;
                                case ApplicationSiteOption.Property:
                                    if (comp is IPropertyInformation && ip.Property.PropertyKey == ((IPropertyInformation)comp).PropertyKey)
                                    {
                                        ipCol.Add(ip);
                                    }
                                    break;

                                case ApplicationSiteOption.Asset:
                                    if (comp is IBaseAsset && ip.Asset.AssetKey == ((IBaseAsset)comp).AssetKey)
                                    {
                                        ipCol.Add(ip);
                                    }
                                    break;

                            }
                        }
                    }
                    else
                        this.OpenMessageBox("Unable to get ProjectApplication from the CompList.");
                    // The collected records are removed after the inner scan has finished.
                    foreach (IAssociatedProperty prop in ipCol)
                    {
                        obj.AssociatedProperties.Remove(prop);
                    }
                    // res is overwritten on each pass, so the returned result is that of the last
                    // grid refresh.
                    res = RefreshAssocPropGrid();
                }

            }
            return res;
        }

        /// <summary>
        /// Sets the location of the application based on
        /// the selected component
        /// </summary>
        /// <param name="SelectedComp"></param>
        /// <returns></returns>
        public Result OnMapDrawerSetLocation(IComponent SelectedComp)
        {
            // Clears the site fields and sets the one site key of the matching kind. It then sets
            // the site-type dropdown, reruns the site rule and fills the linked location.
            // Afterwards it marks tab state as not loaded and restores the tab saved under
            // m_CurrentTab.
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            // Set the Site type to NONE on the UI prior to setting the new info
            // This will prevent unwanted behavior in the MDI
            // Should a Site Type be added where the PrimaryKey is an int then
            // updates to this method will be neccessary.
            if (obj != null)
            {
                // Only a loaded component with an Int32 primary key above 1 is accepted. For
                // example, a boxed long key of 5 fails the "is Int32" test and the location is
                // left unchanged.
                if (SelectedComp != null && SelectedComp.IsLoaded && SelectedComp.PrimaryKey is Int32 && Converter.CastToInt(SelectedComp.PrimaryKey) > 1)
                {
                    // Every site field is cleared first, so only the newly selected key remains
                    // after the switch below.
                    res = this.ClearAllSiteInformation();
                    if (res.IsSuccess)
                    {
                        // The key is written to the sub-component of the matching kind, and the
                        // dropdown is set to the lower-case name of that kind. If no kind matches,
                        // or an asset arrives while HasAsset is false, the fields stay cleared.
                        // res stays successful from the clear in that case, so the site rule and
                        // linked location still run.
                        if (SelectedComp is IAddress)
                        {
                            ((IComponent)obj.Address).PrimaryKey = SelectedComp.PrimaryKey;
                            res = base.SetControlValue(GetDecoratedName("ddbSiteType"), "address");
                        }
                        else if (SelectedComp is IParcel)
                        {
                            ((IComponent)obj.Parcel).PrimaryKey = SelectedComp.PrimaryKey;
                            res = base.SetControlValue(GetDecoratedName("ddbSiteType"), "parcel");
                        }
                        else if (SelectedComp is IPropertyInformation)
                        {
                            ((IComponent)obj.Property).PrimaryKey = SelectedComp.PrimaryKey;
                            res = base.SetControlValue(GetDecoratedName("ddbSiteType"), "property");
                        }
                        else if (SelectedComp is IBaseAsset && HasAsset)
                        {
                            ((IComponent)obj.Asset).PrimaryKey = SelectedComp.PrimaryKey;
                            res = base.SetControlValue(GetDecoratedName("ddbSiteType"), "asset");
                        }

                        if (res.IsSuccess)
                        {
                            this.OnSelectSiteRule();
                            this.FillLinkedLocation();
                        }
                    }
                }
            }
            else
                this.OpenMessageBox("Unable to get ProjectApplication from the CompList.");

            // This runs whether or not a location was set, marking both site and applicant tab
            // content as not loaded in the saved TabPageState.
            TabPageState state = (TabPageState)GetStateValue("TabPageState");
            if (state != null)
            {
                state.SiteIsLoaded = false;
                state.ApplicantIsLoaded = false;
            }

            // show grid after the search
            string currentTab;
            // Only the two applicant-info tab names are restored. Any other saved tab name, or
            // none, leaves the current tab unchanged.
            if ((currentTab = (string)GetStateValue(m_CurrentTab)) != null)
            {
                switch (currentTab)
                {
                    case "tpgApplSites":
                        base.SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplSites");
                        break;

                    case "tpgApplApplicants":
                        base.SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplApplicants");
                        break;

                    default:
                        break;

                }
            }
            return res;
        }

        /// <summary>
        /// Searches through the given collection of AgencyPageExtensions
        /// and sets the ChildComponent to the component that has been enhanced.
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        private Result SetEnhancedComponents(AgencyPageExtensionColl coll)
        {
            // Only extensions with no ChildComponent yet are processed. res is overwritten for
            // each one, so the returned result comes from the last RemoveAgencyChildren call.
            Result res = Result.Success;
            foreach (AgencyPageExtension pe in coll)
            {
                Welririx.Core.Business.Component obj =
                    pe.ParentComponent as Welririx.Core.Business.Component;
                if (obj != null && pe.ChildComponent == null)
                {
                    // The loop does not stop at the first match. If a parent has two
                    // IEnhancedComponent children, the one enumerated last becomes ChildComponent.
                    foreach (System.Collections.DictionaryEntry de in obj.Children)
                    {
                        if (de.Value is IEnhancedComponent)
                        {
                            pe.ChildComponent = (IComponent)de.Value;
                        }
                    }
                    //removes the previous enhanced components
                    res = obj.RemoveAgencyChildren();
                }
            }
            return res;
        }

        /// <summary>
        /// Launches the applet to view the applicatoin statuses
        /// </summary>
        public Result OnCheckApplicationStatus()
        {
            // The status applet opens only for an application already saved with a key above 1,
            // and receives true followed by that key. No close callback is given.
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            if (obj != null && obj.ProjectApplicationKey > 1)
            {
                res = base.CallChildApplet("Welririx.CDR.Project.ProjCheckApplicationStatusApplet"
                    , null, new object[] { true, obj.ProjectApplicationKey });
            }
            return res;
        }

        /// <summary>
        /// Opens a new application of the current type
        /// </summary>
        public Result NewApp()
        {
            // A non-popup instance first runs OnHomeClick. The new ProjectApplet receives IsPopup
            // as its only argument, so it opens in the same popup mode.
            Result res = Result.Success;

            if (!IsPopup)
            {
                OnHomeClick();
            }
            res = CallChildApplet("Welririx.CDR.Project.ProjectApplet", null, new object[] { IsPopup });

            return res;
        }

        /// <summary>
        /// Opens applet for viewing application information further.
        /// </summary>
        /// <returns></returns>
        public Result OnApplicationInfoViewer()
        {
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            // Opens only for an application key above 1, and passes that key to the viewer applet.
            if (obj != null && obj.ProjectApplicationKey > 1)
            {
                res = base.CallChildApplet("Welririx.CDR.Project.ProjApplicationViewerApplet"
                    , null, new object[] { obj.ProjectApplicationKey });
            }
            return res;
        }

        public Result PayFee()
        {
            Result res = Result.Success;
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);
            // Opens the fee-payment applet only for an application key above 1, and passes that
            // key.
            if (obj != null && obj.ProjectApplicationKey > 1)
            {
                res = base.CallChildApplet("Welririx.CDR.Project.ProjFeePayApplet"
                    , null, new object[] { obj.ProjectApplicationKey });
            }
            return res;
        }

        /// <summary>
        /// Loads and Opens a new application with the same site and applicant information
        /// </summary>
        public Result NewAppSameInfo()
        {
            // Reloads the current application and opens a new ProjectApplet with the same
            // application and its detail records. It also passes the saved estimation key and the
            // plan copies, so the new application starts with the same information.
            Result res = Result.Success;
            IProjectApplication AppDelegate = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            if (AppDelegate != null && AppDelegate.ProjectApplicationKey > 1)
            {
                res = AppDelegate.LoadByKey();
                // A load that succeeds but finds no row opens nothing.
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    IApplicationDetailCollection DetailCol =
                        (IApplicationDetailCollection)GetStateValue("DetailCollection");

                    // Details saved in state are reused when present; otherwise an empty detail
                    // collection is created. Plan copies come from the component list or a new
                    // empty collection in the same way.
                    if (DetailCol == null)
                    {
                        DetailCol = (IApplicationDetailCollection)base.NewComponent(
                            "Welririx.CDR.Project.ApplicationDetailCollection");
                    }

                    IPlanCopyCollection PlanCopyCol = (IPlanCopyCollection)base.CompList
                        .GetByID(m_COMPID_PLANCOPIES);

                    if (PlanCopyCol == null)
                    {
                        PlanCopyCol = (IPlanCopyCollection)base.NewComponent(
                            "Welririx.CDR.PlanCopyCollection");
                    }
                    int keyEstimation = (int)GetStateValue("EstimationKey");

                    CopyEnhancedCompDetails CopyDetail =
                        new CopyEnhancedCompDetails(this);
                    // Copies the reloaded application's detail records into DetailCol. The result
                    // of this copy is then replaced by the result of opening the child applet.
                    res = CopyDetail.CopyStartDetails<IApplicationDetailTypeCollection>(
                        DetailCol as IComponentCollection
                        , AppDelegate.Details, true);

                    // The new applet receives five arguments in this order: popup mode, the
                    // reloaded application, the copied details, the estimation key and the plan
                    // copies.
                    res = base.CallChildApplet("Welririx.CDR.Project.ProjectApplet", null,
                        new object[] { IsPopup, AppDelegate, DetailCol, keyEstimation, PlanCopyCol });
                }
            }

            return res;
        }

        public Result OnEstimationPopup()
        {
            Result res = Result.Success;
            // The popup receives true and the application type key. If the application is missing,
            // the second slot stays null.
            object[] ParentkeyArray = new object[2];
            ParentkeyArray[0] = true; //IsPopup set to true when called for EntryProjApp.

            IProjectApplication AppDelegate = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            if (AppDelegate != null)
            {
                ParentkeyArray[1] = AppDelegate.ApplicationType.ApplicationTypeKey;
            }
            // The calling control's ID is saved so EstimationPopupClosed knows which control gets
            // the chosen name.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            res = CallChildApplet("Welririx.CDR.Project.ProjEstimatedValuationPopupApplet", new EventDelegate(EstimationPopupClosed),
                       ParentkeyArray);
            return res;
        }

        public Result EstimationPopupClosed(params object[] info)
        {
            // Acts only when the popup returned a GridState and a source control is still
            // recorded. The session entry is removed afterwards in every case.
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string lbEstimatedName = (string)VContext.Session[SessionPopupSource];
                GridState gridObj = info[0] as GridState;
                if (gridObj != null && gridObj.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow currentRow in gridObj.SelectedRows)
                    {
                        foreach (GridState.GridCell currentCell in currentRow.Cells)
                        {
                            if (currentCell.Column.ID != null)
                            {
                                // Cells are matched by their Bind. The key cell drives loading and
                                // copying of the valuation, and the name cell is written into the
                                // control recorded in session.
                                if (currentCell.Column.Bind.CompareTo("EstimatedValuation.EstimatedValuationKey") == 0)
                                {
                                    // The key is saved in state even when it is 1 or less. Only a
                                    // key above 1 loads the valuation and copies its details into
                                    // the project.
                                    int tempEstValKey = int.Parse(currentCell.Value.ToString());

                                    SaveStateValue("EstimationKey", tempEstValKey);
                                    if (tempEstValKey > 1)
                                    {
                                        IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_CDRProject);

                                        IEstimatedValuation objEstimatedVal =
                                            (IEstimatedValuation)ServerApplication.NewComponent("Welririx.CDR.Project.EstimatedValuation", null, CurrentUser);
                                        if (objEstimatedVal != null)
                                        {
                                            objEstimatedVal.EstimatedValuationKey = tempEstValKey;
                                            objEstimatedVal.LoadByKey();
                                            objEstimatedVal.CopyEstimatedValuationDetails(proj);
                                            SaveStateValue("ValuationCopied", true);
                                            SaveStateValue("EstimationName", objEstimatedVal.Name);
                                        }
                                    }
                                }
                                else if (currentCell.Column.Bind.CompareTo("EstimatedValuation.Name") == 0)
                                {
                                    SetControlValue(lbEstimatedName, (string)currentCell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // The session entry is removed before OnEstimationChange runs, so that method's guard
            // on an "ebEstimateName" source does not skip it.
            VContext.Session.Remove(SessionPopupSource);
            return OnEstimationChange(); 
        }

        /// <summary>
        /// This method will be called after user changed the Estimate Name It could because
        /// estimate name popup value OR user custom typed in value
        /// </summary>
        /// <returns>Result</returns>
        public Result OnEstimationChange() 
        {
            Result res = Result.Success;
            // Skipped while a popup opened from the ebEstimateName control is still recorded in
            // session. Otherwise the current box text is compared with the name saved in state,
            // and nothing happens when they are equal.
            if (!(VContext.Session[SessionPopupSource]!=null && VContext.Session[SessionPopupSource].ToString().Contains("ebEstimateName")))
            {
                string oldEstName = ((object)GetStateValue("EstimationName")).ToString();
                string currentName = ((object)GetControlValueContaining("ebEstimateName")).ToString();

                if (currentName != oldEstName)
                {

                    IEstimatedValuationCollection objEstimatedValColl =
                        (IEstimatedValuationCollection)ServerApplication.NewComponent(
                                              "Welririx.CDR.Project.EstimatedValuationCollection", null, CurrentUser);
                    if (objEstimatedValColl != null)
                    {
                        bool bFound = false;

                        IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_CDRProject);
                        // The project's valuation is cleared before the search, so a matching
                        // estimate copies its details onto a clean state.
                        proj.ClearEstimatedValuation();
                        objEstimatedValColl.Load();
                        // All estimates are loaded and searched for a name equal to the typed
                        // text. The first match saves its key and name, copies its details and
                        // sets ValuationCopied.
                        foreach (IEstimatedValuation objEstimatedVal in objEstimatedValColl)
                        {
                            //Estimate Name exists
                            if (objEstimatedVal.Name.CompareTo(currentName) == 0)
                            {
                                SaveStateValue("EstimationKey", objEstimatedVal.EstimatedValuationKey);
                                SaveStateValue("EstimationName", objEstimatedVal.Name);
                                objEstimatedVal.CopyEstimatedValuationDetails(proj);
                                SaveStateValue("ValuationCopied", true);
                                bFound = true;
                                break;
                            }
                        }
                        // With no match, the project's valuation and phase name are cleared. The
                        // key is reset to 1 and the typed name is kept with ValuationCopied false.
                        if (!bFound)
                        {
                            //for new Estimate Name
                            proj.ClearEstimatedValuation();
                            proj.ProjectPhaseName = "";
                            SaveStateValue("EstimationKey", 1);
                            SaveStateValue("EstimationName", currentName);
                            SaveStateValue("ValuationCopied", false);
                            // The error shows only for text that is neither empty nor exactly one
                            // space. For example, "" and " " show nothing, but two spaces do. The
                            // message comes from the "InvldJobEstName" local string, with a fixed
                            // text when none is found.
                            if (currentName.Length > 0 && currentName.CompareTo(" ") != 0)
                            {
                                string sErrMsg = "";
                                Result lRes = LoadLocalString(ref sErrMsg, "InvldJobEstName");
                                if (lRes.IsNoDataFound)
                                {
                                    sErrMsg = "Invalid Job Estimation Name";
                                }
                                SetValidationMessage(GetDecoratedName("ebEstimateName"), sErrMsg);
                            }
                        }
                    }
                }
            }
            // Success is returned in every case. A missing estimate is reported only through the
            // validation message.
            return Result.Success;
        }

        public Result OnWorkTypePopup()
        {
            Result res = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            // Opens the filter-code popup for the work-type group, filtered by the AP type text
            // and the current work-type text.
            res = CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed),
               CDRFilterCodeGroupType.WorkType, (string)GetControlValue(GetDecoratedName("APTypeEditBox")),
               (string)GetControlValue(GetDecoratedName("WorkTypeEditBox")));          
            return res;
        }
        public Result OnOccupancyTypePopup()
        {
            Result res = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            // With both AP type and work type filled, the first argument is the AP type text, not
            // a group-type value, followed by the work type and occupancy texts.
            if (((string)GetControlValue(GetDecoratedName("APTypeEditBox"))).Trim() != "" &&
                ((string)GetControlValue(GetDecoratedName("WorkTypeEditBox"))).Trim() != "")
            {

                res = CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed),
                    (string)GetControlValue(GetDecoratedName("APTypeEditBox")), 
                    (string)GetControlValue(GetDecoratedName("WorkTypeEditBox")),
                    (string)GetControlValue(GetDecoratedName("OccupancyTypeEditBox")));
            }
            else if (((string)GetControlValue(GetDecoratedName("WorkTypeEditBox"))).Trim() != "")
            {
                // With only a work type, the occupancy group is filtered by that work type. With
                // neither filled, the group that does not filter by work type is used with the AP
                // type text.
                res = CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed),
                    CDRFilterCodeGroupType.OccupancyType,
                    (string)GetControlValue(GetDecoratedName("WorkTypeEditBox")),
                    (string)GetControlValue(GetDecoratedName("OccupancyTypeEditBox")));
            }
            else
            {
                res = CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed),
                    CDRFilterCodeGroupType.OccupancyType_NoFilterByWorkType,
                    (string)GetControlValue(GetDecoratedName("APTypeEditBox")),
                    (string)GetControlValue(GetDecoratedName("OccupancyTypeEditBox"))); 
            }
            return res;
        }

        /// <summary>
        /// Shared close callback for the work-type and occupancy popups. It reads the recorded
        /// control ID, removes it from session, writes the first returned value into that control
        /// and queues a focus command for it. With no returned values nothing is written and the
        /// session entry is left in place.
        /// </summary>
        public Result OnFilterCodePopupClosed(params object[] info)
        {
            Result res = Result.Success;
            if (info != null && info.Length > 0)
            {
                string SourceId = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);
                SetControlValue(SourceId, info[0].ToString());
                res = Page.AddCommand(new CmdSetFocus(SourceId));
            }
            return res;
        }

        public Result AddAgencyDetailRecords()
        {
            Result res = Result.Success;

            // Page extension collection used to SwapPageExtension on Applic page
            AgencyPageExtensionColl pageRequests = null;

            ArrayList vTypeCodeDetCol = new ArrayList();
            ArrayList vComp = new ArrayList();

            // The project application object
            IProjectApplication obj = (IProjectApplication)base.CompList.GetByID(m_CDRProject);

            if (obj != null)
            {
                // used to determine if there are requested items that need to be fetched.
                bool fetchRequests = false;

                vComp = new ArrayList();

                IApplicationDetailCollection detCol;
                // Details are processed in display order, so the two parallel lists below are in
                // that order too.
                res = obj.Details.GetSortedListByDisplayOrder(out detCol);

                if (res.IsSuccess && detCol != null)
                {
                    foreach (IApplicationDetail det in detCol as ICollection)
                    {
                        // Only details shown in the start application and having a non-empty class
                        // name are collected. Each class name and its detail are added at the same
                        // position in the two lists.
                        if (det.ApplicationDetailType.IsShownInStartApplication && 
                            det.ApplicationDetailType.ClassName.Length > 0)
                        {
                            vTypeCodeDetCol.Add(det.ApplicationDetailType.ClassName);
                            vComp.Add(det);
                            fetchRequests = true;
                        }
                    }
                    if (fetchRequests)
                    {
                        // One page extension is requested per collected class name.
                        res = ServerApplication.GetPageExtensionCollection(vTypeCodeDetCol, out pageRequests);
                        if (pageRequests != null && res.IsSuccess)
                        {
                            int idx = 0;
                            // Each extension is paired with a detail by position, which relies on
                            // the returned collection matching the request in order and count. For
                            // example, details A (class X), B (not shown) and C (class Y) give
                            // class names [X, Y] and details [A, C], so the first extension gets A
                            // and the second gets C.
                            foreach (AgencyPageExtension tmpReq in pageRequests)
                            {
                                tmpReq.ParentComponent = (IComponent)vComp[idx++];
                            }
                            CmdSwapAgencyView swapCmd;
                            // The extensions are swapped into the uccDetailSwap control, and the
                            // swap result is combined into res.
                            res += ServerControlUtils.SwapPageExtension(pageRequests, base.VContext,
                                GetDecoratedName("uccDetailSwap"), out swapCmd);
                        }
                    }
                }
            }
            else
                res = new Result(this, (long)6, ResultSeverity.Retry,
                    "Project application missing from component list");

            // A missing application yields a Retry-severity result with code 6 instead of success.
            return res;
        }
    }
}
