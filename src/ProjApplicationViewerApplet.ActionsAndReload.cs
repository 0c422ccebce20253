/*
 * Handles the project application viewer's user actions, reloads and screen refreshes. Every
 * handler looks up the current project application in CompList under m_APPL and does nothing when
 * it is missing. Most actions open a child applet and pass OnApplicationReload as its callback
 * delegate. That reload refreshes the loaded application and then calls DisplayInfo, which checks
 * view rights and swaps in the matching header and tab views. Grids are found by matching keys in
 * VContext.ControlValues and refreshed in place, and titles and button states are sent to the page
 * as queued commands.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;

//Import Welririx Libraries
using Welririx.Core;
using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Security;

using Welririx.Property;
using Welririx.Logging;
using Welririx.CDR;
using Welririx.Fee;
using Welririx.Condition;
using Welririx.Network;
using Welririx.DataViews;

using Welririx.Resources;
using Welririx.Address;
using Welririx.ApplicantType;

namespace Welririx.CDR.Project
{
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        #region Process user input
        /// <summary>
        /// Returns the highest PaymentKey among the application's fee payments, and sets the two
        /// flags from the status of that payment alone. The flags are rewritten each time a new
        /// maximum is found, so earlier payments do not count. For payments keyed 3 (Void), 7
        /// (other) and 5 (Void), the result is 7 with bVoid false, because 5 is never examined
        /// after 7. Equal keys do not replace the current one. With no payments, or a null
        /// application, it returns 0 and both flags are false.
        /// </summary>
        private int GetLastPayment(IProjectApplication projAppl, out bool bReverse, out bool bVoid)
        {
            int nLastPaymentKey = 0;

            bReverse = false;
            bVoid = false;

            if (projAppl != null && projAppl.Application.FeePayments != null)
            {
                foreach (IFeePayment feePayment in projAppl.Application.FeePayments)
                {
                    if (nLastPaymentKey < feePayment.PaymentKey)
                    {
                        nLastPaymentKey = feePayment.PaymentKey;

                        if (feePayment.PaymentStatus == PaymentStatus.Void)
                        {
                            bVoid = true;
                        }
                        else
                        {
                            bVoid = false;
                        }

                        if (feePayment.PaymentStatus == PaymentStatus.Reversed)
                        {
                            bReverse = true;
                        }
                        else
                        {
                            bReverse = false;
                        }

                    }
                }
            }

            return nLastPaymentKey;
        }

        /// <summary>
        /// Voids the latest payment only when its status is already Void. Otherwise it shows the
        /// localized "VoidAwaitingStatusPaymentOnly" message. Applications or payments keyed 1 or
        /// less are skipped silently and the method returns Success.
        /// </summary>
        public Result OnVoidLastPayment()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                if (projAppl.ProjectApplicationKey > 1)
                {
                    bool bReverse;
                    bool bVoid;
                    // bReverse is filled in by the call but is not used in this method.
                    int nLastPaymentKey = GetLastPayment(projAppl, out bReverse, out bVoid);

                    if (nLastPaymentKey > 1)
                    {
                        if (bVoid)
                        {
                            lastResult = VoidLastPayment(projAppl, nLastPaymentKey);
                        }
                        else
                        {
                            lastResult = DisplayMessage("VoidAwaitingStatusPaymentOnly");
                        }
                    }
                }
            }

            return lastResult;
        }

        /// <summary>
        /// Builds a new fee payment component and sets only its PaymentKey, which is enough for
        /// projAppl.VoidPayment to identify the payment to void. Fees are updated only after a
        /// successful void. If component creation returns null, the method returns Success without
        /// doing anything.
        /// </summary>
        private Result VoidLastPayment(IProjectApplication projAppl, int nLastPaymentKey)
        {
            Result lastResult = Result.Success;

            IFeePayment feePayment
                = (IFeePayment)ServerApplication.NewComponent("Welririx.CDR.FeePayment", null, this.CurrentUser);

            if (projAppl != null && feePayment != null)
            {
                feePayment.PaymentKey = nLastPaymentKey;

                // The key is read back from the component after being assigned, so the check
                // applies to the value the component actually holds.
                if (feePayment.PaymentKey > 1)
                {
                    lastResult = projAppl.VoidPayment(feePayment);

                    if (lastResult.IsSuccess)
                    {
                        UpdateFees(true);
                    }
                }
            }

            return lastResult;
        }

        /// <summary>
        /// Opens the applicant-information change applet for this application key. When that applet
        /// calls back, OnApplicationReload runs.
        /// </summary>
        public void OnChangeAPInfo()
        {
            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                // The key is passed as an int, so OnApplicationReload takes its int branch: it
                // reprocesses the state and reloads the whole application.
                CallChildApplet("Welririx.CDR.Project.ProjChangeAPInfoApplet", new EventDelegate(OnApplicationReload), projAppl.ProjectApplicationKey);
            }
        }

        public void OnChangeSitePropertyInfo()
        {
            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                CallChildApplet("Welririx.CDR.Project.ProjChangeSitePropertyApplet", new EventDelegate(OnApplicationReload), projAppl.ProjectApplicationKey);
            }
        }

        public void OnChangeApplicants()
        {
            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                // Unlike its sibling handlers, this one passes an extra "PROJAPPLICATIONVIEWER"
                // argument after the key.
                CallChildApplet("Welririx.CDR.Project.ProjChangeApplicantsApplet", new EventDelegate(OnApplicationReload), projAppl.ProjectApplicationKey, "PROJAPPLICATIONVIEWER");
            }
        }

        public void OnChangeStatusState()
        {
            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                CallChildApplet("Welririx.CDR.Project.ProjChangeStatusStateApplet", new EventDelegate(OnApplicationReload), projAppl.ProjectApplicationKey);
            }
        }

        public void OnChangeContractorLicense()
        {
            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                CallChildApplet("Welririx.CDR.Project.ProjChangeContractorLicenseApplet", new EventDelegate(OnApplicationReload), projAppl.ProjectApplicationKey);
            }
        }

        /// <summary>
        /// Passes the application number, not the key, to the review applet. The result of
        /// CallChildApplet is discarded, so this method always returns Success.
        /// </summary>
        public Result OnCreateReview()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                CallChildApplet("Welririx.CDR.Project.CreateProjReviewApplet", new EventDelegate(OnApplicationReload), projAppl.ApplicationNumber);
            }

            return lastResult;
        }

        /// <summary>
        /// Same pattern as OnCreateReview: the application number is passed and the result of the
        /// applet call is ignored.
        /// </summary>
        public Result OnCreateInspection()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                CallChildApplet("Welririx.CDR.Project.CreateProjInspectionApplet", new EventDelegate(OnApplicationReload), projAppl.ApplicationNumber);
            }

            return lastResult;
        }

        public Result OnCheckStatus()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null && projAppl.ProjectApplicationKey > 1)
            {
                // A leading true comes before the key here. This handler, unlike the create
                // handlers, returns the result of the applet call.
                lastResult = CallChildApplet("Welririx.CDR.Project.ProjCheckApplicationStatusApplet", new EventDelegate(OnApplicationReload), true, projAppl.ProjectApplicationKey);
            }

            return lastResult;
        }
        #endregion

        #region Reload application

        /// <summary>
        /// Callback from child applets, and the reload step used after changes. keys[0] picks the
        /// extra work. A bool false reloads the associated properties. An int becomes the new
        /// application key, the next state is processed, and the full application is reloaded. A
        /// bool true, a null value or no keys skips straight to the common reload. In every
        /// successful case the application is then cleared and reloaded by key, and DisplayInfo
        /// redraws the screen.
        /// </summary>
        public override Result OnApplicationReload(params object[] keys)
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (keys != null && keys.Length > 0 && projAppl != null && keys[0] != null)
            {
                if (keys[0] is bool && (bool)keys[0] == false)
                {
                    // The associated-property list is cleared and its ProjectApplication link is
                    // set again before Load, so the load runs against the current application key.
                    lastResult += projAppl.AssociatedProperties.Clear();

                    projAppl.AssociatedProperties.ProjectApplication = projAppl.ProjectApplicationKey;

                    lastResult += projAppl.AssociatedProperties.Load();
                }

                if (keys[0] is int)
                {
                    projAppl.ProjectApplicationKey = (int)keys[0];

                    // This assignment replaces any earlier result. If ProcessNextState fails,
                    // ReloadApplication is skipped and so are the later reload steps.
                    lastResult = projAppl.ProcessNextState();

                    if (lastResult.IsSuccess)
                    {
                        lastResult += ReloadApplication();
                    }
                }
            }

            if (lastResult.IsSuccess && projAppl != null)
            {
                // The key is saved before Clear and written back afterwards, so LoadByKey reloads
                // the same record. In the int branch the application has already been loaded once
                // inside ReloadApplication, and this loads it again.
                int nProjKey = projAppl.ProjectApplicationKey;

                lastResult = projAppl.Clear();

                if (lastResult.IsSuccess)
                {
                    projAppl.ProjectApplicationKey = nProjKey;
                    lastResult += projAppl.LoadByKey();
                }
            }

            if (lastResult.IsSuccess)
            {
                lastResult = DisplayInfo();
            }

            return lastResult;
        }

        /// <summary>
        /// Makes sure the primary applicant component is set, then tells each child applet whose
        /// moniker is the contact info applet to load that applicant's contact key. If
        /// SetPrimaryApplicant fails, or no primary applicant component exists, no child applet is
        /// called.
        /// </summary>
        private Result ReloadApplicantsApplets()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                lastResult = SetPrimaryApplicant();
                
                if (lastResult.IsSuccess)
                {
                    IContact primApp = (IContact)this.CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);

                    if (primApp != null)
                    {
                        foreach (VisualDelegate childApplet in this.ChildDelegates)
                        {
                            if (childApplet.Moniker == "Welririx.Resources.ContactInfoApplet")
                            {
                                lastResult += CallChildApplet(childApplet, "LoadPrimaryKey", primApp.ContactKey);
                            }
                        }
                    }
                }
            }

            return lastResult;
        }

        #endregion

        #region Properties, Addresses, and Parcels

        /// <summary>
        /// Opens the property viewer for the application's property. If the application is not yet
        /// loaded it is loaded first, and the result of that load is ignored. Property keys of 1 or
        /// less are treated as not set and nothing opens.
        /// </summary>
        public Result OnPropertyInfoViewer()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl == null)
            {
                return lastResult;
            }

            if (!projAppl.IsLoaded)
            {
                projAppl.LoadByKey();
            }
            

            // PropertyKey is kept as an object and converted only for the range check; the viewer
            // receives the original value.
            object nPropKey = projAppl.Property.PropertyKey;

            if (ProjApplicationViewerApplet.ParseKey(nPropKey) <= 1)
            {
                return lastResult;
            }

            // The current SourceID is stored in session under SessionPopupSource before the popup
            // viewer opens. The viewer passes no callback, so no reload follows when it closes.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            lastResult =
                this.CallChildApplet("Welririx.Property.PropertyViewerApplet", null, nPropKey);

            return lastResult;
        }

        /// <summary>
        /// Same flow as OnPropertyInfoViewer, but for the application's parcel and the parcel
        /// viewer.
        /// </summary>
        public Result OnParcelInfoViewer()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl == null)
            {
                return lastResult;
            }

            if (!projAppl.IsLoaded)
            {
                projAppl.LoadByKey();
            }


            object nParcelKey = projAppl.Parcel.ParcelKey;

            if (ProjApplicationViewerApplet.ParseKey(nParcelKey) <= 1)
            {
                return lastResult;
            }

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            lastResult =
                this.CallChildApplet("Welririx.Property.ParcelViewerApplet", null, nParcelKey);

            return lastResult;
        }

        /// <summary>
        /// Same flow as the property and parcel viewers, except that AddressKey is already an int,
        /// so ParseKey is not needed. A trailing true is also passed to the address viewer.
        /// </summary>
        public Result OnAddressInfoViewer()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl == null)
            {
                return lastResult;
            }

            if (!projAppl.IsLoaded)
            {
                projAppl.LoadByKey();
            }

            int nAddressKey = projAppl.Address.AddressKey;
            if (nAddressKey <= 1)
            {
                return lastResult;
            }

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            lastResult =
                CallChildApplet("Welririx.Property.AddressViewerApplet", null, nAddressKey, true);

            return lastResult;
        }
        #endregion

        #region Application wide functions
        


        /// <summary>
        /// Converts a key held as an object into an int. A string is parsed with Int32.Parse, so
        /// "42" gives 42 and non-numeric text throws FormatException. A boxed int is unboxed. Any
        /// other boxed type, such as a long, throws InvalidCastException on the unboxing cast, and
        /// a null key throws when GetType is called.
        /// </summary>
        private static int ParseKey(object key)
        {
            int nKey;

            if (key.GetType() == typeof(string))
            {
                nKey = Int32.Parse((string)key);
            }
            else if (key.GetType() == typeof(int))
            {
                nKey = (int)key;
            }
            else
            {
                nKey = (int)key;
            }

            return nKey;
        }

        /// <summary>
        /// Queues commands that set the disabled state of both the Previous and Next buttons to the
        /// same value.
        /// </summary>
        private Result DisableNextAndPreviousButton(bool Disable)
        {
            Result lastResult = Result.Success;

            lastResult += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_CTRLID_Previous, Disable));
            lastResult += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_CTRLID_Next, Disable));

            return lastResult;
        }

        /// <summary>
        /// When bFromSwap is false, the title is sent as a client command addressed by the stored
        /// GBInformationID. When it is true, the server-side GroupBox title is set directly and its
        /// ClientID is recorded. That recorded ID is what later command-based calls depend on, so
        /// the swap path has to run first.
        /// </summary>
        private Result SetBlankGBTitle(string sInfoText, bool bFromSwap)
        {
            Result lastResult = Result.Success;

            if (!bFromSwap)
            {
                CmdSetGroupTitle cmdGBTitle = new CmdSetGroupTitle(GBInformationID, sInfoText);
                this.Page.AddCommand(cmdGBTitle);
            }
            else
            {
                GroupBox gBox = (GroupBox)this.FindControl("GBInformation");

                if (gBox != null)
                {
                    gBox.GroupBoxTitle = sInfoText;
                    GBInformationID = gBox.ClientID;
                }
            }

            return lastResult;
        }

        /// <summary>
        /// Formats the localized "NumRecsFound" text with count and sends it as the GBSearch title.
        /// If the text is null or empty, it is sent unformatted.
        /// </summary>
        private Result SetSearchText(int count)
        {
            Result lastResult = Result.Success;
            string sLocalString = null;
            
            //Get localize string for this method
            lastResult += this.LoadLocalString(ref sLocalString, "NumRecsFound");
            if (sLocalString != null && sLocalString.Length > 0)
            {
                sLocalString = string.Format (sLocalString, count);
            }

            CmdSetGroupTitle cmdSetGBTitle = new CmdSetGroupTitle("GBSearch", sLocalString);
            lastResult += this.Page.AddCommand(cmdSetGBTitle);

            return lastResult;
        }


        /// <summary>
        /// Builds the information box title from the localized "GBInfoTitle" format and the
        /// application number. On initial load, the control is set directly and its ClientID is
        /// captured. Later calls send a command to the ID formed by uccHeaderDecoratedID plus
        /// "GBInformation".
        /// </summary>
        private Result SetViewerTitle(bool bFromInitialLoad)
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (projAppl != null)
            {
                string infoTitle = null;
                lastResult += this.LoadLocalString(ref infoTitle, "GBInfoTitle");
                if (infoTitle != null && infoTitle.Length > 0)
                {
                    infoTitle = string.Format (infoTitle, projAppl.ApplicationNumber);
                }

                if (bFromInitialLoad)
                {
                    GroupBox gBox = (GroupBox)this.FindControl("GBInformation");

                    if (gBox != null)
                    {
                        gBox.GroupBoxTitle = infoTitle;
                        GBInformationID = gBox.ClientID;
                    }
                }
                else
                {
                    lastResult += this.Page.AddCommand(new CmdSetGroupTitle(uccHeaderDecoratedID + "GBInformation", infoTitle));
                }
            }

            return lastResult;
        }


        #region Refreshing linked locations
        /// <summary>
        /// This method is used to refresh the linked locations once a change has been made in
        /// the viewer.
        /// </summary>
        /// <returns></returns>
        public Result OnReviewLinkedLocations()
        {
            Result lastResult = Result.Success;

            //Reload Linked Site grid and setup
            lastResult = RefreshLinkedLocations();

            //Reload Associated Sites grid and setup
            lastResult += RefreshAssociatedLocations();

            return lastResult;
        }

        /// <summary>
        /// Looks up the associated-sites grid state by the "grAssocProp" name fragment and forces a
        /// refresh. It returns Success whether or not the grid is found.
        /// </summary>
        private Result RefreshAssociatedLocations()
        {
            Result lastResult = Result.Success;
            GridState gAssocSite = (GridState)GetControlValueContaining("grAssocProp");

            if (gAssocSite != null)
            {
                gAssocSite.Refresh(true);
            }
            return lastResult;
        }

        /// <summary>
        /// Same as RefreshAssociatedLocations, but for the grid found by "grLinkSite".
        /// </summary>
        private Result RefreshLinkedLocations()
        {
            Result lastResult = Result.Success;
            GridState gLinkSite = (GridState)GetControlValueContaining("grLinkSite");

            if (gLinkSite != null)
            {
                gLinkSite.Refresh(true);
            }
            return lastResult;
        }
        #endregion

        #region Project Applicant Functions
        public Result OpenSOP()
        {
            Result lastResult = Result.Success;

            // Opens the ProjApplViewerSOP.aspx page under PagePath in a new window, passing 600
            // and 436 to OpenWindow.
            lastResult = this.OpenWindow(this.PagePath + "/ProjApplViewerSOP.aspx", 600, 436);

            return lastResult;
        }
        #endregion

        /// <summary>
        /// Disables the Reports button when the user lacks view access. It reads HasViewAccess,
        /// which DisplayInfo recomputes for each application shown.
        /// </summary>
        private Result SetReportButton()
        {
            return this.Page.AddCommand(new CmdSetInternalButtonDisabled("btReports", !this.HasViewAccess));
        }

        /// <summary>
        /// Same rule as SetReportButton, applied to the Check Status button.
        /// </summary>
        private Result SetCheckStatusButton()
        {
            return this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnCheckStatus", !this.HasViewAccess));
        }

        /// <summary>
        /// The information button stays disabled without view access, and also when the application
        /// type has a blank or missing standard operating procedure URL. The local flag is passed
        /// as the disabled state: a non-blank URL sets it to false, which enables the button.
        /// </summary>
        private Result SetSOPButton()
        {
            Result lastResult = Result.Success;

            if (!this.HasViewAccess)
            {
                return this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", true));
            }

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                bool enable = true;
                string url = projAppl.ApplicationType.StandardOperatingProcedure;
                if (url != null && url.Trim() != "") 
                {
                        enable = false;
                }

                lastResult += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", enable));
            
            }
            else
            {
                // A missing application is reported as a Critical result with code 1 instead of
                // changing the button.
                lastResult = new Result(this, 1, ResultSeverity.Critical, "Project Application is null in IntialLoad.");
            }

            return lastResult;
        }

        #region Grid presentation and refresh functions

        /// <summary>
        /// Reads one cell value from a grid's pending rows. The grid is found through GetGridName
        /// by key suffix. An nActionFlag of 1 reads AddedRows and any other value reads
        /// UpdatedRows. A value is returned only when exactly one such row exists, and it comes
        /// from the first cell whose column Bind equals sBind. In all other cases the result is an
        /// empty string.
        /// </summary>
        private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
        {
            string sValue = "";
            string sEnumKey = "";

            if (sGridName != null &&
                sGridName.Length > 0 &&
                sGridName != null)
            {
                sEnumKey = GetGridName(sGridName);

                if (sEnumKey.Length > 0)
                {
                    GridState gridControl = this.GetControlValue(sEnumKey) as GridState;

                    if (gridControl != null)
                    {

                        GridState.GridRowCollection collection = null;

                        if (nActionFlag == 1)
                        {
                            collection = gridControl.AddedRows;
                        }
                        else
                        {
                            collection = gridControl.UpdatedRows;
                        }

                        if (collection.Count == 1)
                        {
                            foreach (GridState.GridCell col in collection[0].Cells)
                            {
                                if (col.Column.ID != null &&
                                        (col.Column.Bind.CompareTo(sBind) == 0))
                                {
                                    sValue = col.Value.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return sValue;
        }

        /// <summary>
        /// Returns the first ControlValues key, in enumerator order, that ends with sName; for
        /// example, a key ending in "_gApplicants" matches "gApplicants". If several keys share the
        /// suffix, the enumerator's order decides which one is returned. If none match, the result
        /// is an empty string.
        /// </summary>
        private string GetGridName(string sName)
        {
            string sResult = "";
            string strEnum = "";
            IDictionaryEnumerator enumGrid = this.VContext.ControlValues.GetEnumerator();

            if (enumGrid != null)
            {
                while (enumGrid.MoveNext())
                {
                    strEnum = (System.String)enumGrid.Key.ToString();

                    if (strEnum.EndsWith(sName))
                    {
                        sResult = strEnum;
                        break;
                    }
                }
            }
            return sResult;
        }

        /// <summary>
        /// Refreshes each known grid found by name suffix, plus the fee grids through
        /// RefreshFeeGrids, and skips any grid not present on the page. Every refresh result is
        /// ignored, so the method returns Success.
        /// </summary>
        private Result SetBoundDataUpdateForGrids()
        {
            Result lastResult = Result.Success;

            //find name of grid control
            string gridName = GetGridName("grProjects");
            GridState grProject = (GridState)GetControlValue(gridName);
            if (grProject != null)
            {
                grProject.Refresh(true);
            }

            gridName = GetGridName("gApplicants");
            GridState grApplicant = (GridState)GetControlValue(gridName);
            if (grApplicant != null)
            {
                grApplicant.Refresh(true);
            }

            gridName = GetGridName("gInspections");
            GridState grInspection = (GridState)GetControlValue(gridName);
            if (grInspection != null)
            {
                grInspection.Refresh(true);
            }

            gridName = GetGridName("gReviews");
            GridState grReview = (GridState)GetControlValue(gridName);
            if (grReview != null)
            {
                grReview.Refresh(true);
            }

            gridName = GetGridName("gConditions");
            GridState grConditions = (GridState)GetControlValue(gridName);
            if (grConditions != null)
            {
                grConditions.Refresh(true);
            }

            gridName = GetGridName("gAddressesGrid");
            GridState gAddress = (GridState)GetControlValue(gridName);
            if (gAddress != null)
            {
                gAddress.Refresh(true);
            }

            gridName = GetGridName("gParcelsGrid");
            GridState gParcel = (GridState)GetControlValue(gridName);
            if (gParcel != null)
            {
                gParcel.Refresh(true);
            }

            gridName = GetGridName("gStatus");
            GridState gStates = (GridState)GetControlValue(gridName);
            if (gStates != null)
            {
                gStates.Refresh(true);
            }

            RefreshFeeGrids();

            //find name of grid control for Contractor Licenses
            gridName = GetGridName("gContractorLicenses");
            GridState grLicense = (GridState)GetControlValue(gridName);
            if (grLicense != null)
            {
                grLicense.Refresh(true);
            }

            //find name of grid control for Required Licenses
            gridName = GetGridName("gRequiredLicenses");
            GridState grReqLicense = (GridState)GetControlValue(gridName);
            if (grReqLicense != null)
            {
                grReqLicense.Refresh(true);
            }

            return lastResult;
        }

        #endregion

        /// <summary>
        /// Loads the localized text for sMsgID, but only when ServerApplication.Strings exists. A
        /// message box opens only if that load succeeded and the text is non-empty. The load result
        /// is returned either way.
        /// </summary>
        private Result DisplayMessage(string sMsgID)
        {
            Result lastResult = Result.Success;
            string sDispMsg = null;

            //Get localize string for this method
            if (ServerApplication.Strings != null)
            {
                lastResult = this.LoadLocalString(ref sDispMsg, sMsgID);
            }

            //open message box for user to show out warning message
            if (((lastResult.IsSuccess == true) && (sDispMsg != null) && (sDispMsg.Length > 0)))
            {
                this.OpenMessageBox(sDispMsg);
            }

            return lastResult;
        }

        /// <summary>
        /// Pushes the application's current AddressKey to every child applet that is the read-only
        /// primary address applet, so those applets show the address currently held by the
        /// application.
        /// </summary>
        private Result ReloadAddressApplets()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                foreach (VisualDelegate childApplet in this.ChildDelegates)
                {
                    if (childApplet.Moniker == "Welririx.Property.AddressPrimaryReadOnlyApplet")
                    {

                        lastResult += CallChildApplet(childApplet, "LoadPrimaryKey", projAppl.Address.AddressKey);

                    }
                }
            }
            return lastResult;
        }



        #region Reload application
        /// <summary>
        /// This function iterates over all the grids and refreshes them within the current application.
        /// </summary>
        private Result ReloadAllGrids()
        {
            Result lastResult = Result.Success;

            foreach (object ctrl in this.VContext.ControlValues.Values)
            {
                if (ctrl is GridState)
                {
                    GridState grid = (GridState)ctrl;
                    grid.Refresh(true);
                }
            }


            return lastResult;
        }

        /// <summary>
        /// Reloads the application and every dependent view. First it records the active fees
        /// subtab in CurrentFeesSubtab. Then it resets the header text and refreshes the named
        /// grids, and only after that reloads the application by key. Once the load succeeds, all
        /// grids are refreshed again against the new data. Child applets are notified last, and
        /// their result replaces the accumulated one.
        /// </summary>
        public Result ReloadApplication()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                string controlId = GetDecoratedName("tpApplicationFees");

                if (controlId != null)
                {
                    // The decorated name is looked up a second time here, instead of reusing
                    // controlId.
                    this.CurrentFeesSubtab = GetControlValContaining<string>(GetDecoratedName("tpApplicationFees"));
                }

                lastResult = SetHeaderAreaText();
                lastResult += SetBoundDataUpdateForGrids();

                //STEP 2 :LOAD APPLICATION

                lastResult += projAppl.LoadByKey();
                //Set application information
                if (lastResult.IsSuccess)
                {
                    lastResult += this.ReloadAllGrids();
                }

                if (lastResult.IsSuccess)
                {
                    lastResult = ToChildApplets();
                }
            }


            return lastResult;
        }
        #endregion

        /// <summary>
        /// Finds a grid state whose ControlValues key equals sGridID, or contains "_" followed by
        /// sGridID. The type test compares the exact full type name, so instances of types derived
        /// from GridState are not matched. Returns null when nothing matches.
        /// </summary>
        private GridState FindGridState(string sGridID)
        {
            //iterate this.control value till find grid
            string sKey = "_" + sGridID;

            IDictionaryEnumerator enumGridState = this.VContext.ControlValues.GetEnumerator();
            while (enumGridState.MoveNext())
            {
                if ((enumGridState.Key.ToString() == sGridID) ||
                    (enumGridState.Key.ToString().IndexOf(sKey) != -1))
                {
                    if (enumGridState.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                    {
                        return (GridState)enumGridState.Value;
                    }
                }
            }
            return null;
        }

        #region Methods Added for Next and Previous Button
        /// <summary>
        /// This method updates screen information after the application has been reloaded
        /// or the next or previous button has been clicked.
        /// </summary>
        /// <returns></returns>
        private Result DisplayInfo()
        {
            Result lastResult = Result.Success;

            IProjectApplication projAppl = (IProjectApplication)this.CompList.GetByID(m_APPL);

            if (projAppl != null)
            {
                //Check whether user has view rights on this project application
                this.HasViewAccess = this.CurrentUser.HaveAccRight(
                        "CDR/Project/Application Types/" +
                            projAppl.ApplicationType.ApplicationType +
                        "/Application/View Application/View Application",
                        "CDR/Project/Status Codes/Application/View Application/View/Status/" +
                            projAppl.ProjectApplicationStatus.Code);

                //SET Header Viewer Title i.e. Application Identifier
                lastResult += SetViewerTitle(false);

                // Assert is called on the navigation-bar result instead of adding that result to
                // lastResult.
                this.SetNavBarButtonAccess().Assert();

                if (this.HasViewAccess)
                {
                    // Parent and child grid titles are set only when the "BoolOnParentTab" state
                    // value exists and is true.
                    if (GetStateValue("BoolOnParentTab") != null && (bool)GetStateValue("BoolOnParentTab"))
                    {
                        lastResult += SetParentChildGridTitles();
                    }

                    lastResult += SetPrimaryApplicant();

                    // With access, the full header and tab-page controls are swapped in. Header
                    // text is set only after the swaps succeed, so it is written into the new
                    // controls.
                    lastResult += SwapView("uccHeader", this.PagePath + "/ProjApplicationViewerHeader.ascx");
                    lastResult += SwapView("uccTabPages", this.PagePath + "/ProjApplicationViewerTabPages.ascx");

                    if (lastResult.IsSuccess)
                    {
                        lastResult += SetHeaderAreaText();
                    }

                    this.WasLastShown = true;
                }
                else
                {
                    // Without access, a restricted header and a blank tab page replace the full
                    // views, and WasLastShown records which layout is on screen.
                    lastResult += SwapView("uccHeader", this.PagePath + "/ProjApplicationViewerHeaderNo.ascx");
                    lastResult += SwapView("uccTabPages", this.PagePath + "/ProjApplicationBlank.ascx");

                    this.WasLastShown = false;
                }
            }


            return lastResult;
        }

        /// <summary>
        /// After the base implementation runs, DisplayInfo redraws access, title and views for
        /// whichever application CompList now holds. Previous works the same way.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result lastResult = Result.Success;

            lastResult = base.InfoNextButtonClicked(val, windowClosed);

            lastResult += DisplayInfo();

            return lastResult;
        }

        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result lastResult = Result.Success;

            lastResult = base.InfoPreviousButtonClicked(val, windowClosed);

            lastResult += DisplayInfo();

            return lastResult;
        }

        #endregion

        #endregion

        #region Methods for dynamic link delete confirmation

        /// <summary>
        /// Method to delete linked records depend on Link Type
        /// </summary>
        /// <returns></returns>
        public Result OnLinkDeleteConfirmOK()
        {
            Result lastResult = Result.Success;

            // The link type stored in state selects which delete view to close. An unrecognised or
            // missing type closes nothing and returns Success.
            string linkType = (string)GetStateValue(m_STATE_LINKDELETETYPE);

            if (linkType == m_LINKDELETETYPE_Planning)
            {
                lastResult = this.CloseModalView("DeleteProjPlanLink");
            }
            else if (linkType == m_LINKDELETETYPE_Building)
            {
                lastResult = this.CloseModalView("DeleteProjBldgLink");
            }
            else if (linkType == m_LINKDELETETYPE_Parent)
            {
                lastResult = this.CloseModalView("DeleteParentProjLink");
            }
            else if (linkType == m_LINKDELETETYPE_Child)
            {
                lastResult = this.CloseModalView("DeleteChildProjLink");
            }

            return lastResult;
        }
        /// <summary>
        /// Method to cancel the confirmation
        /// </summary>
        /// <returns></returns>
        public Result OnLinkDeleteConfirmCancel()
        {
            Result lastResult = Result.Success;

            // Cancelling closes the matching update view instead; parent and child links share the
            // "UpdateParentChildren" view.
            string linkType = (string)GetStateValue(m_STATE_LINKDELETETYPE);

            if (linkType == m_LINKDELETETYPE_Planning)
            {
                lastResult = this.CloseModalView("UpdatePlanning");
            }
            else if (linkType == m_LINKDELETETYPE_Building)
            {
                lastResult = this.CloseModalView("UpdateBuilding");
            }
            else if (linkType == m_LINKDELETETYPE_Parent)
            {
                lastResult = this.CloseModalView("UpdateParentChildren");
            }
            else if (linkType == m_LINKDELETETYPE_Child)
            {
                lastResult = this.CloseModalView("UpdateParentChildren");
            }

            return lastResult;
        }
        #endregion
    }
}
