/*
 * Prepares session state and the project application component, then shows
 * StartProjectApplication.aspx, in the current view or in a new window. Locations arrive as a
 * component list, as a single asset key, or as an application type plus an asset key. They are
 * written onto the project component held in CompList. The primary site's name and key go to
 * PrimarySite and PrimarySiteKey, and any further locations are saved in state as per-type key
 * lists. SetPrimarySite and SetInitPrimarySite work out the primary site from the template setup
 * or from whichever location key is set, and the copy overloads pass straight through to an
 * overload that takes a leading bool.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;

using Welririx.Core;
using Welririx.Core.Utils;
using Welririx.Core.Business;

using Welririx.CDR;
using Welririx.CDR.Logic;
using Welririx.Query;

using Welririx.CDR.Project;

using Welririx.AsyncTask;
using Welririx.Security.Authentication;
using Welririx.HPLAddress;
using Welririx.HPLAddress.Net;
using Welririx.Asynchronous;
using Welririx.Asynchronous.Net;
using Welririx.Asynchronous.Business;
using Welririx.Project;
using Welririx.PublicInquiry.InformationMining;
using Welririx.HPL.Manage;
using Welririx.Portal.Controls;
using Welririx.Search.ProjectSearch;
using Welririx.Property;
using Welririx.Security;
using Welririx.Security.Permissions;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Business;
using Welririx.AssetManagement.Business.Query;
using Welririx.PublicInquiry.AssetManagement.MapSearch;
using Welririx.PublicInquiry;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Applet
    /// </summary>
    public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        #region ICDRStartApplicationApplet Members
        /// <summary>
        /// This method is being called when user selects a site in public inquiry by using "Create Application/Activity" from detail info. At this time, it receives a component list which contains the selected particular (one location or multiple locations).
        /// </summary>
        /// <param name="propList">The details of the selected location</param>
        /// <param name="isCreateMultiple">Multiple locations?</param>
        /// <param name="openNewWindow">Open in new window?</param>
        /// <returns>Result</returns>
        public Result InitView(ComponentList propList, bool isCreateMultiple, bool openNewWindow)
        {
            // rs is not changed before the success check further down, so the linked-property fill
            // always runs once the locations have been placed.
            Result rs = Result.Success;
            // propType is only used to carry the type name into PrimarySite. bSecondLocation turns
            // true after the first enumerated entry, so every later entry is collected as an extra
            // key instead of replacing the project's location.
            String propType = "address";
            bool bSecondLocation = false;
            // Associated properties are numbered from 1 in enumeration order, and the primary site
            // key built below relies on that first number.
            int iAssocPropKey = 1;

            // htPropKeys will map each ApplicationSiteOption to its list of extra keys, and is
            // saved in state for the start page.
            Hashtable htPropKeys = new Hashtable();
            ArrayList alPKeys = new ArrayList();
            ArrayList alAKeys = new ArrayList();
            ArrayList alPRopts = new ArrayList();
            ArrayList alAssetKeys = new ArrayList();

            // Clearing the data miner flag and storing a fresh TabPageState makes the start page
            // begin from default tab state instead of whatever a previous run left behind.
            SaveStateValue(DATAMINERFLAG, false);
            TabPageState page = new TabPageState();
            SaveStateValue("TabPageState", page);
            // oProj is dereferenced below without a null check, so this overload needs the project
            // component to be present in CompList already.
            IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
            // With several locations and no group creation, every location becomes an associated
            // property of one application. For example, three selected sites give associated keys
            // 1, 2 and 3, and none is set as the project's own address, parcel, property or asset.
            if (propList.Count > 1 && !isCreateMultiple)
            {
                // The template's property option picks the primary site type. If the option
                // matches none of the four values the type falls back to address, and if there is
                // no template PrimarySite keeps whatever value it already had.
                ITemplateSetup oTemplate = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);
                if (oTemplate != null)
                {
                    PrimarySite = "address";
                    if (oTemplate.PropertyOption == ApplicationSiteOption.eAddress)
                    {
                        PrimarySite = "address";
                    }
                    else if (oTemplate.PropertyOption == ApplicationSiteOption.eParcel)
                    {
                        PrimarySite = "parcel";
                    }
                    else if (oTemplate.PropertyOption == ApplicationSiteOption.eProperty)
                    {
                        PrimarySite = "property";
                    }
                    else if (oTemplate.PropertyOption == ApplicationSiteOption.eAsset)
                    {
                        PrimarySite = "asset";
                    }
                }
                // An entry whose value is none of the four location types still produces an
                // associated property, with only its number and link flag set.
                IDictionaryEnumerator propertyEnum = (IDictionaryEnumerator)propList.GetEnumerator();
                while (propertyEnum.MoveNext())
                {
                    IAssociatedProperty oNewSite = (IAssociatedProperty)NewComponent<IAssociatedProperty>();
                    if (oNewSite != null)
                    {
                        if ((propertyEnum.Value is IParcel))
                        {
                            oNewSite.Parcel.ParcelKey = ((IParcel)propertyEnum.Value).ParcelKey;
                            oNewSite.Type = ApplicationSiteOption.eParcel;
                        }
                        else if ((propertyEnum.Value is IAddress))
                        {
                            oNewSite.Address.AddressKey = ((IAddress)propertyEnum.Value).AddressKey;
                            oNewSite.Type = ApplicationSiteOption.eAddress;
                        }
                        else if ((propertyEnum.Value is IPropertyInformation))
                        {
                            oNewSite.Property.PropertyKey = ((IPropertyInformation)propertyEnum.Value).PropertyKey;
                            oNewSite.Type = ApplicationSiteOption.eProperty;
                        }
                        else if ((propertyEnum.Value is IAsset) || (propertyEnum.Value is IBaseAsset))
                        {
                            // IBaseAsset is tested first, so a value that implements both asset
                            // interfaces takes its key from IBaseAsset.
                            if (propertyEnum.Value is IBaseAsset)
                            {
                                oNewSite.Asset.AssetKey = ((IBaseAsset)propertyEnum.Value).AssetKey;
                            }
                            else
                            {
                                oNewSite.Asset.AssetKey = ((IAsset)propertyEnum.Value).AssetKey;
                            }
                            oNewSite.Type = ApplicationSiteOption.eAsset;
                        }
                        // Numbering follows enumeration order. A list holding a parcel and then an
                        // address gives the parcel 1 and the address 2.
                        oNewSite.AssociatedPropertyKey = iAssocPropKey;
                        oNewSite.isLinkedLocation = false;
                        iAssocPropKey++;                        
                        oProj.AssociatedProperties.Add(oNewSite);
                    }
                }
                // The "_1" suffix is the associated property number, not a location key. It points
                // the UI at the first associated entry.
                PrimarySiteKey = PrimarySite + "_" + "1";  // ensure that the ui displays the first element entered as the primary site
            }
            else
            {
                // With a single location, or with group creation, the first entry becomes the
                // project's own location and primary site, and each later entry only adds its key
                // to the list for its type.
                IDictionaryEnumerator propertyEnum = (IDictionaryEnumerator)propList.GetEnumerator();
                while (propertyEnum.MoveNext())
                {
                    if ((propertyEnum.Value is IParcel))
                    {
                        if (bSecondLocation)
                        {
                            alPKeys.Add(((IParcel)propertyEnum.Value).ParcelKey);
                        }
                        else
                        {
                            propType = "parcel";
                            PrimarySite = propType;
                            oProj.Parcel = (IParcel)propertyEnum.Value;
                            PrimarySiteKey = PrimarySite + "_" + oProj.Parcel.ParcelKey.ToString();
                        }
                    }
                    else if ((propertyEnum.Value is IAddress))
                    {
                        if (bSecondLocation)
                        {
                            alAKeys.Add(((IAddress)propertyEnum.Value).AddressKey);
                        }
                        else
                        {
                            propType = "address";
                            PrimarySite = propType;
                            oProj.Address = (IAddress)propertyEnum.Value;
                            PrimarySiteKey = PrimarySite + "_" + oProj.Address.AddressKey.ToString();

                        }
                    }
                    else if ((propertyEnum.Value is IPropertyInformation))
                    {
                        if (bSecondLocation)
                        {
                            alPRopts.Add(((IPropertyInformation)propertyEnum.Value).PropertyKey);
                        }
                        else
                        {
                            propType = "property";
                            PrimarySite = propType;
                            oProj.Property = (IPropertyInformation)propertyEnum.Value;
                            PrimarySiteKey = PrimarySite + "_" + oProj.Property.PropertyKey.ToString();
                        }
                    }
                    else if ((propertyEnum.Value is IAsset) || (propertyEnum.Value is IBaseAsset))
                    {
                        // The default of 1 is always overwritten by one of the two branches below.
                        int nAssetKey = 1;
                        if (propertyEnum.Value is IBaseAsset)
                        {
                            nAssetKey = ((IBaseAsset)propertyEnum.Value).AssetKey;
                        }
                        else
                        {
                            nAssetKey = ((IAsset)propertyEnum.Value).AssetKey;
                        }
                        if (bSecondLocation)
                        {

                            alAssetKeys.Add(nAssetKey);
                        }
                        else
                        {
                            propType = "asset";
                            PrimarySite = propType;
                            oProj.Asset.AssetKey = nAssetKey;
                            PrimarySiteKey = PrimarySite + "_" + oProj.Asset.AssetKey.ToString();
                        }
                    }
                    // The flag flips after the first entry whatever its type, so an unrecognised
                    // first entry uses up the primary slot without setting a primary site.
                    // Example: address 57 then parcel 12 gives PrimarySiteKey "address_57", and 12
                    // ends up in alPKeys.
                    if (!bSecondLocation)
                    {
                        bSecondLocation = true;
                    }
                }
            }
            
            if (rs.IsSuccess)
            {
                // Each later step runs only if the one before it succeeded. On any failure rs is
                // returned without saving the key lists or opening a page.
                rs = oProj.FillLinkedProperties(); // needs to be done after all the locations are set!!
                if (rs.IsSuccess)
                {
                    rs = oProj.FillPrimarySiteCurrentOwners();
                    if (rs.IsSuccess)
                    {
                        // The shared primary applicant component is cleared and typed as primary,
                        // then filled from whichever project applicant is flagged primary. If
                        // several are flagged, the last one in the collection wins.
                        IApplicant oApplicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
                        if (oApplicant != null)
                        {
                            oApplicant.Clear();
                            oApplicant.ApplicantType = ProjectApplicantType.PrimaryApplicant;
                        }
                        foreach (IApplicant oApp in oProj.Applicants)
                        {
                            if (oApp.IsPrimaryApplicant && oApplicant != null)
                            {
                                oApplicant.ApplicantType = oApp.ApplicantType;
                                oApplicant.Capacity = oApp.Capacity;
                                oApplicant.Comments = oApp.Comments;
                                oApplicant.Contact = oApp.Contact;
                                oApplicant.EffectiveDate = oApp.EffectiveDate;
                                oApplicant.ExpireDate = oApp.ExpireDate;
                                oApplicant.IsPrimaryApplicant = oApp.IsPrimaryApplicant;
                                oApplicant.IsRespAccountHolder = oApp.IsRespAccountHolder;
                            }
                        }
                        // All four lists are stored even when empty. In the multi-location branch
                        // above they always stay empty, because those sites were added as
                        // associated properties instead.
                        htPropKeys.Add(ApplicationSiteOption.eParcel, alPKeys);
                        htPropKeys.Add(ApplicationSiteOption.eAddress, alAKeys);
                        htPropKeys.Add(ApplicationSiteOption.eProperty, alPRopts);
                        htPropKeys.Add(ApplicationSiteOption.eAsset, alAssetKeys);
                        SaveStateValue("htPropKeys", htPropKeys);
                        // Records whether the caller asked for multiple applications, so later
                        // steps can read the choice from state.
                        SaveStateValue("isGroup", isCreateMultiple);
                        // The last-site key starts out equal to the primary site key.
                        LastSiteKey = PrimarySiteKey;
                        // In this overload the page is recorded before navigation. The asset
                        // overload records it afterwards.
                        AddCurrentPage("StartProjectApplication.aspx");
                        if (openNewWindow)
                        {
                            // The new window opens at a fixed 932 by 736 size.
                            rs = OpenWindow(PagePath + "/StartProjectApplication.aspx", 932, 736);
                        }
                        else
                        {
                            rs = SetViewPage(PagePath + "/StartProjectApplication.aspx");
                        }

                        // EstimationName is cleared whether or not the navigation call succeeded.
                        SaveStateValue("EstimationName", "");
                    }
                }
            }
            return rs;
        }

        /// <summary>
        /// Initialize asset project application
        /// </summary>
        /// <param name="iAssetKey">asset </param>
        /// <param name="bWndOpen">Open new window or not</param>
        /// <returns></returns>
        public Result InitView(int iAssetKey, bool bWndOpen)
        {
            // Unlike the list overload, this path leaves PrimarySiteKey and the per-type key lists
            // untouched and sets only the asset location.
            Result resExcuted = Result.Success;
            SaveStateValue(DATAMINERFLAG, false);
            TabPageState page = new TabPageState();
            SaveStateValue("TabPageState", page);
            PrimarySite = "asset";
            IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
            if (oProj != null)
            {
                // If the project component is missing the key is not stored, but the
                // linked-location fill and the navigation still run.
                oProj.Asset.AssetKey = iAssetKey;                             
            }

            // Ensuring application's assigned locations data get filled
            resExcuted = FillLinkedLocation(ApplicationSiteOption.eAsset,iAssetKey);

            // The navigation result replaces the FillLinkedLocation result, so a failed fill is
            // not reported to the caller.
            if (bWndOpen)
            {
                resExcuted = OpenWindow(PagePath + "/StartProjectApplication.aspx", 932, 736);
            }
            else
            {
                resExcuted = SetViewPage(PagePath + "/StartProjectApplication.aspx");
            }
            AddCurrentPage("StartProjectApplication.aspx");

            SaveStateValue("EstimationName", "");
            // IsPopup is set even when the page was shown in the current view. HasAsset lets
            // SetInitPrimarySite consider the asset key.
            IsPopup = true;
            this.HasAsset = true;
            return resExcuted;
        }

        /// <summary>
        /// Set primary site
        /// </summary>
        /// <param name="propType">Location type</param>
        /// <returns>Success or not</returns>
        private Result SetPrimarySite(ref string propType)
        {
            // Always returns success. propType stays as passed in when there is no template or
            // when the option matches none of the four values.
            Result resExcuted = Result.Success;

            ITemplateSetup oTemplate = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);
            if (oTemplate != null)
            {

                if (oTemplate.PropertyOption == ApplicationSiteOption.eAddress)
                {
                    propType = "address";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eParcel)
                {
                    propType = "parcel";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eProperty)
                {
                    propType = "property";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eAsset)
                {
                    propType = "asset";
                }
            }


            return resExcuted;
        }

        /// <summary>
        /// Initialize view
        /// </summary>
        /// <param name="sAppType">application type</param>
        /// <param name="iAssetKey">asset pk</param>
        /// <returns>Result</returns>
        public Result InitView(string sAppType, int iAssetKey)
        {
            Result resExcuted = Result.Success;
            SaveStateValue(DATAMINERFLAG, false);
            TabPageState page = new TabPageState();
            SaveStateValue("TabPageState", page);
            // The typed GetById is used here, so the result needs no cast.
            IProjectApplication oProj = CompList.GetById<IProjectApplication>(m_CDRProject);
            if (oProj != null)
            {
                // Runs the asset overload with a new window, so the page is opened and state is
                // reset before the application type is resolved and written to the project.
                resExcuted = this.InitView(iAssetKey, true);
                if (resExcuted.IsSuccess)
                {
                    IApplicationType oAppType = NewComponent<IApplicationType>();
                    if (oAppType != null)
                    {
                        oAppType.ApplicationType = sAppType;
                        // The application type is looked up by its code, and the load result is
                        // folded into resExcuted.
                        resExcuted += oAppType.LoadByID();
                        // The type key is copied only when the load found a record. A missing type
                        // leaves the project's application type unchanged but still returns the
                        // combined result.
                        if (resExcuted.IsSuccess && !resExcuted.IsNoDataFound)
                        {
                            oProj.ApplicationType.ApplicationTypeKey = oAppType.ApplicationTypeKey;
                            // The asset key is set again here, alongside the application type.
                            oProj.Asset.AssetKey = iAssetKey;
                        }
                    }
                }
            }
            return resExcuted;
        }

        /// <summary>
        /// Set initial primary site
        /// </summary>
        /// <param name="oProj">Project application entity base component</param>
        /// <returns>Success or not</returns>
        private Result SetInitPrimarySite(IProjectApplication oProj)
        {
            // The primary site is chosen by priority: address, then parcel, then property, then
            // asset (the asset only when HasAsset is set). A key counts as set only when it is
            // greater than 1, so 0 and 1 are treated as empty.
            Result rs = Result.Success;
            SiteStruct oSite = new SiteStruct();
            if (oProj.Address.AddressKey > 1)
            {
                PrimarySite = "address";
                PrimarySiteKey = PrimarySite + "_" + oProj.Address.AddressKey.ToString();
                oSite.SiteOption = ApplicationSiteOption.eAddress;
                oSite.Key = oProj.Address.AddressKey;
            }
            else if (oProj.Parcel.ParcelKey > 1)
            {
                PrimarySite = "parcel";
                PrimarySiteKey = PrimarySite + "_" + oProj.Parcel.ParcelKey.ToString();
                oSite.SiteOption = ApplicationSiteOption.eParcel;
                oSite.Key = oProj.Parcel.ParcelKey;
            }
            else if (oProj.Property.PropertyKey > 1)
            {
                PrimarySite = "property";
                PrimarySiteKey = PrimarySite + "_" + oProj.Property.PropertyKey.ToString();
                oSite.SiteOption = ApplicationSiteOption.eProperty;
                oSite.Key = oProj.Property.PropertyKey;
            }
            else if (oProj.Asset.AssetKey > 1 && HasAsset)
            {
                PrimarySite = "asset";
                PrimarySiteKey = PrimarySite + "_" + oProj.Asset.AssetKey.ToString();
                oSite.SiteOption = ApplicationSiteOption.eAsset;
                oSite.Key = oProj.Asset.AssetKey;
            }
            else
            {
                // In this fallback the template must exist, since it is used without a null check.
                ITemplateSetup oTemplate = CompList.GetById<ITemplateSetup>(m_TEMPLATESETUP);
                PrimarySite = "address";
                if (oTemplate.PropertyOption == ApplicationSiteOption.eAddress)
                {
                    PrimarySite = "address";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eParcel)
                {
                    PrimarySite = "parcel";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eProperty)
                {
                    PrimarySite = "property";
                }
                else if (oTemplate.PropertyOption == ApplicationSiteOption.eAsset)
                {
                    PrimarySite = "asset";
                }
                // No real location key is known here, so the suffix is "_1", matching the first
                // associated property number.
                PrimarySiteKey = PrimarySite + "_" + "1";
            }
            LastSiteKey = PrimarySiteKey;
            // Example: address key 57 gives PrimarySiteKey "address_57" and LastEnteredSite {
            // eAddress, 57 }. When the fallback ran, oSite.Key stays at its default, so the stored
            // LastEnteredSite is cleared and no stale site is carried forward.
            if (oSite.Key > 1)
            {
                LastEnteredSite = oSite;
            }
            else
            {
                this.ClearStateValue("LastEnteredSite");
            }
            return rs;
        }

        /// <summary>
        /// Init data
        /// </summary>
        /// <param name="copyApp">Created according to</param>
        /// <param name="nEstimateKey">Estimation key</param>
        /// <param name="objCopiedPlanCopies">Copied pland infos</param>
        /// <returns>Success or not</returns>
        public Result InitView(IProjectApplication copyApp, int nEstimateKey, Welririx.CDR.IPlanCopyCollection objCopiedPlanCopies)
        {
            // The cast of null selects the overload that takes a detail collection, so no copied
            // details are passed on.
            return this.InitView(copyApp, (IApplicationDetailCollection)null, nEstimateKey, objCopiedPlanCopies);
        }

        /// <summary>
        /// Init data
        /// </summary>
        /// <param name="copyApp">Application to be copied</param>
        /// <param name="copiedDetails">Copied details</param>
        /// <param name="nEstimateKey">Estimation key</param>
        /// <param name="objCopiedPlanCopies">Copied plan infos</param>
        /// <returns>Success or not</returns>
        public Result InitView(IProjectApplication copyApp, IApplicationDetailCollection copiedDetails, int nEstimateKey, Welririx.CDR.IPlanCopyCollection objCopiedPlanCopies)
        {
            // Forwards with false as the leading argument together with all the copy inputs.
            return this.InitView(false, copyApp, copiedDetails, nEstimateKey, objCopiedPlanCopies);
        }
        #endregion  
    }
}
