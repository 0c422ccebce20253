/*
 * Creates many new Project or Building applications in one pass, all copied from a single source
 * Project application. InitView loads the source into CompList, records its primary site as a
 * copyable property and opens the page. The user then picks a product family, an application type,
 * a site rule and a set of check-box options, which are kept in a PageValues object in state, and
 * may also collect sites through popups or the map drawer. OnCreateApplicationGroup may first
 * detour through a modal applicant page, then works out the copy count and calls OnCreateProject
 * or OnCreateBuilding, which save one application per loop pass. Shared data lives in page state
 * and in CompList under the ID constants, and CleanUpStateSettings clears it.
 */
using System;
using System.Collections;
using Welririx.CDR;
using Welririx.CDR.Building;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.Billing;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Globalization;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using System.Collections.Generic;

namespace Welririx.CDR.Project
{
  public class ProjBulkAddApplet: BaseApplicationGroupAddApplet
  {
    #region Constants

    /// <summary>
    /// License name passed to HasPurchasedServerLicense by HasAsset and HasAssetInBuilding; asset
    /// sites count as allowed only when the user holds it.
    /// </summary>
    private const string m_Asset = "Asset Management";
    /// <summary>
    /// CompList ID of the source project application. InitView loads it, and InitialLoad, SetAccess
    /// and OnCreateApplicationGroup read it back from CompList.
    /// </summary>
    private const string m_APPROJ = "ProjectApplication";
    /// <summary>
    /// CompList ID of the sites the user enters. In EnterPrimarySites mode each entry becomes the
    /// primary site of one new application, and their count is the copy count.
    /// </summary>
    private const string m_NEWPROPS = "NewSiteProperties";
    /// <summary>
    /// CompList ID of the collection that AddSourceProperty fills with at most one entry: the
    /// source application's own primary site.
    /// </summary>
    private const string m_COPYPROP = "CopySiteProperties";
    /// <summary>
    /// State key of the PageValues option flags. SetDefaultValues creates the object and
    /// SetCheckBoxValue changes its fields.
    /// </summary>
    private const string m_PAGEVALUES = "PageValues";
    /// <summary>
    /// State key naming the page in use: "ProjBulkAdd.aspx" for the main page or
    /// "ProjApplicantEdit.aspx" for the applicant modal. InitialLoad branches on it.
    /// </summary>
    private const string m_CurrPage = "CurrentPage";
    /// <summary>
    /// CompList ID of the applicant component. OnSelectCreate replaces it with a Building or
    /// Project applicant, and it becomes the default applicant of every copy.
    /// </summary>
    private const string m_Applicant = "Applicant";
    /// <summary>
    /// CompList ID of the application type component. OnSelectCreate swaps its concrete type
    /// between Building and Project, and the other handlers reach it through
    /// ICommonApplicationType.
    /// </summary>
    private const string AppTypeCompCompListId = "ApplicationTypeComponent";
    /// <summary>
    /// State key, not a CompList ID, that holds the chosen application type name as a string.
    /// OnApTypeChanged and InitialLoad write it, and the create loops read it for the default
    /// applicant.
    /// </summary>
    private const string AppTypeCompListId = "AppType";

    #endregion

    /// <summary>
    /// Option flags for the whole bulk add. SetDefaultValues stores a new PageValues,
    /// SetCheckBoxValue changes single fields on it, and the create and copy methods only read it.
    /// </summary>
    private PageValues GroupAddSettings
    {
      get { return (PageValues)GetStateValue(m_PAGEVALUES); }
      set { SaveStateValue(m_PAGEVALUES, value); }
    }

    /// <summary>
    /// Number of sites entered so far, shown in ebNumberToCreate. The (int) cast needs a stored
    /// value, and SetDefaultValues supplies 0 before any handler reads it.
    /// </summary>
    private int PropertiesCount
    {
      get { return (int)GetStateValue("PropertiesCount"); }
      set { SaveStateValue("PropertiesCount", value); }
    }

    
    /// <summary>
    /// Page that InitialLoad should build next. InitView, OnCreateApplicationGroup,
    /// OnApplicantModalClose and OnProjApplicantEditSave set it.
    /// </summary>
    private string CurrentPage 
    {
      get { return (string)GetStateValue(m_CurrPage); }
      set { SaveStateValue(m_CurrPage, value); } 
    }
    private bool bIsDefaultApplicantSelected
    {
      get
      {
        // A missing state value and a stored false both read as false. The flag therefore stays
        // off until OnProjApplicantEditSave sets it, and OnCreateApplicationGroup clears it after
        // each create attempt.
        if (GetStateValue("bIsDefaultApplicantSelected") == null || !(bool)GetStateValue("bIsDefaultApplicantSelected"))
          return false;
        else
          return true;
      }
      set
      {
        SaveStateValue("bIsDefaultApplicantSelected", value);
      }
    }

    private string BulkAddProductFamily
    {
      // Falls back to "Project" until OnSelectCreate stores "Building" or "Project". InitialLoad
      // uses it to choose which applicant interface to cast to.
      get {  return (GetStateValue("BulkAddProductFamily") != null)? (string)GetStateValue("BulkAddProductFamily"):"Project"; }
      set { SaveStateValue("BulkAddProductFamily",value); }
    }

    /// <summary>
    /// Reading this property changes state. Each read returns the next key and stores it, so the
    /// first read returns 0 and later reads return 1, 2, 3 and so on. OnSitePopupClosed uses it to
    /// give each site a distinct AssociatedPropertyKey, so any extra read skips a number.
    /// </summary>
    private int NextKey
    {
      get
      {
        // The nullable read tells "never set" apart from a stored 0, so the sequence starts at 0
        // and does not start again at 1.
        if (GetStateValue<int?>("NextKey") != null)
        {
          int result = GetStateValue<int>("NextKey") + 1;
          SaveStateValue("NextKey", result);
          return result;
        }
        else
        {
          SaveStateValue("NextKey", 0);
          return 0;
        }
      }
    }


    protected bool HasAsset
    {
      get
      {
        // Works out the value once and caches it in state. It is true only when the Project
        // template setup has ShowAsset on and the user has the Asset Management license. Until
        // CleanUpStateSettings runs, later reads return the cached value.
        if (GetStateValue("HasAsset") == null)
        {
          Result result = Result.Success;

          ITemplateSetup ts = NewComponent<ITemplateSetup>();
          ts.CDRProductFamily = CDRProductFamily.Project;
          ts.LoadByKey();

          bool bTemp = ts.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);
          SaveStateValue("HasAsset", bTemp);
          return bTemp;
        }
        else
          return (bool)GetStateValue("HasAsset");
      }
      set { SaveStateValue("HasAsset", value); }
    }

    protected bool HasAssetInBuilding
    {
      get
      {
        // Same cached check as HasAsset but against the Building template setup. ValidateAsset and
        // CopyBuildingAddressData use it when the copies are Building applications.
        if (GetStateValue("HasAssetInBuilding") == null)
        {
          Result result = Result.Success;

          ITemplateSetup ts = NewComponent<ITemplateSetup>();
          ts.CDRProductFamily = CDRProductFamily.Building;
          ts.LoadByKey();

          bool bTemp = ts.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);
          SaveStateValue("HasAssetInBuilding", bTemp);
          return bTemp;
        }
        else
          return (bool)GetStateValue("HasAssetInBuilding");
      }
      set { SaveStateValue("HasAssetInBuilding", value); }
    }

    /// <summary>
    /// Initialize the page
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override Result InitView(object key)
    {
      // The key must be a boxed int project application key, or the cast below throws. The method
      // loads the source from CompList, records its type and site, and then opens the bulk-add
      // window.
      Result result = Result.Success;
      // Stored under this key for OnCreateApplicationGroup, which reads it back as the source key
      // for every copy.
      SaveStateValue("SourceBldgKey", key);
      IProjectApplication oSrcProjApp = (IProjectApplication)CompList.GetByID(m_APPROJ);
      oSrcProjApp.ProjectApplicationKey = (int)key;
      oSrcProjApp.LoadByKey();

      // OnApTypeChanged compares the chosen type against this name to decide whether the Details
      // option may stay enabled.
      SaveStateValue("SourceAppType", oSrcProjApp.ApplicationType.ApplicationType);
      if (oSrcProjApp != null)
      {
        // Places the source's single primary site into the copy collection used for the read-only
        // CopyPrimarySite view.
        AddSourceProperty(oSrcProjApp);
      }

      string sTitle = "Project Application";
      result += LoadLocalString(ref sTitle, "BulkAddTitle");

      // Set before the window opens so that InitialLoad takes the main-page branch and not the
      // applicant-edit branch.
      CurrentPage = "ProjBulkAdd.aspx";

      // The window opens only when loading the title string and the earlier steps succeeded.
      if (result.IsSuccess)
        result = OpenWindow(PagePath + "/ProjBulkAdd.aspx", 800, 636);

      return result;
    }

    #region InitView(int, Hashtable, bool)
    /// <summary>
    /// Initialize the page
    /// </summary>
    /// <param name="projKey"></param>
    /// <returns></returns>
    public Result InitView(int projKey, Hashtable htPropKeys, bool isGroup)
    {
      // Group entry point. htPropKeys maps each ApplicationSiteOption to an ArrayList of int keys,
      // so each group's keys enter the new-sites list with one type. The object overload then
      // opens the page.
      Result result = Result.Success;

      // Project Group Add
      if (isGroup && htPropKeys != null)
      {
        IDictionaryEnumerator idnRef = htPropKeys.GetEnumerator();
        while (idnRef.MoveNext())
        {
          // Each call overwrites result, so after the loop it holds the outcome of the last group
          // only.
          result = AddNewProperties((ArrayList)idnRef.Value, (ApplicationSiteOption)idnRef.Key);
        }
      }

      // The cast to object selects the override above and avoids a call back into this overload.
      result += InitView((object)projKey);

      return result;
    }
    #endregion

    private Result SetAccess()
    {
      // Enables the map drawer button only when a source application is loaded (key above 1) and
      // the user has both the application-type access path and the status-code access path for
      // Group Add > View Map.
      Result result = Result.Success;
      bool bEnabled = false;
      IProjectApplication oSource = (IProjectApplication)CompList.GetByID(m_APPROJ);

      if (oSource != null && oSource.ProjectApplicationKey > 1)
      {
        bEnabled = CurrentUser.HasAccess("CDR", "Project", "Application Types", oSource.ApplicationType.ApplicationType, "Application", "View Application", "Action Menu", "Group Add", "View Map") &&
                   CurrentUser.HasAccess("CDR", "Project", "Status Codes", "Application", "View Application", "Action Menu",
                                                  "Group Add", "View Map", "View", "Status", oSource.ProjectApplicationStatus.Code);
      }

      // The command takes a "disabled" flag, so the access result is inverted before it is sent.
      result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnMapDrawer", !bEnabled));

      return result;
    }

    private Result AddNewProperties(ArrayList alKeys, ApplicationSiteOption  pType)
    {
      // Adds one site per key in alKeys, all of the given type. Keys are numbered Count + 1, so
      // with 2 sites already present the next one gets key 3.
      Result result = Result.Success;

      IAssociatedPropertyCollection propList = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
      IAssociatedProperty prop;
      foreach (int i in alKeys)
      {
        prop = (IAssociatedProperty)NewComponent("Welririx.CDR.Project.AssociatedProperty");
        prop.AssociatedPropertyKey = propList.Count + 1;
        // A type other than Parcel, SiteAddress or PropertyInventory leaves the new entry without
        // a type or key, but it is still added below.
        switch (pType)
        {
          case ApplicationSiteOption.Parcel:
            prop.Parcel.ParcelKey = i;
            prop.Type = ApplicationSiteOption.Parcel;
            break;
          case ApplicationSiteOption.SiteAddress:
            prop.Address.AddressKey = i;
            prop.Type = ApplicationSiteOption.SiteAddress;
            break;
          case ApplicationSiteOption.PropertyInventory:
            prop.Property.PropertyKey = i;
            prop.Type = ApplicationSiteOption.PropertyInventory;
            break;
        }

        // PropertiesCount goes up only for adds that succeed. result is overwritten on each pass,
        // so the last add decides the returned value.
        result = propList.Add(prop);
        if (result.IsSuccess)
          PropertiesCount += 1;
      }

      return result;
    }

    private Result AddSourceProperty(IProjectApplication SourceApp)
    {
      // Copies at most one site from the source, checking in this order: address, parcel,
      // property, asset. Only the first key above 1 is used. Keys of 1 or less mean no record, so
      // a source with no site leaves the collection empty.
      Result result = Result.Success;

      IAssociatedPropertyCollection propList = (IAssociatedPropertyCollection)CompList.GetByID(m_COPYPROP);
      IAssociatedProperty prop = (IAssociatedProperty)NewComponent("Welririx.CDR.Project.AssociatedProperty");

      if (SourceApp.Address.AddressKey > 1)
      {
        prop.Type = ApplicationSiteOption.SiteAddress;
        prop.Address.AddressKey = SourceApp.Address.AddressKey;
        result = propList.Add(prop);
      }
      else if (SourceApp.Parcel.ParcelKey > 1)
      {
        prop.Type = ApplicationSiteOption.Parcel;
        prop.Parcel.ParcelKey = SourceApp.Parcel.ParcelKey;
        result = propList.Add(prop);
      }
      else if (SourceApp.Property.PropertyKey > 1)
      {
        prop.Type = ApplicationSiteOption.PropertyInventory;
        prop.Property.PropertyKey = SourceApp.Property.PropertyKey;
        result = propList.Add(prop);
      }
      else if (SourceApp.Asset.AssetKey > 1)
      {
        // Asset sites also carry floor, room and linear from/to positions. isPropADuplicate
        // compares the same fields.
        prop.Type = ApplicationSiteOption.Asset;
        prop.Asset.AssetKey = SourceApp.Asset.AssetKey;
        prop.BuildingFloor.FloorDetailKey = SourceApp.BuildingFloor.FloorDetailKey;
        prop.BuildingRoom.RoomDetailKey = SourceApp.BuildingRoom.RoomDetailKey;
        prop.LinearFromFeet = SourceApp.LinearFromFeet;
        prop.LinearFromMeters = SourceApp.LinearFromMeters;
        prop.LinearToFeet = SourceApp.LinearToFeet;
        prop.LinearToMeters = SourceApp.LinearToMeters;
        result = propList.Add(prop);
      }

      return result;
    }

    protected override Result InitialLoad()
    {
      // Builds either the applicant-edit modal or the main page, depending on CurrentPage. The
      // base InitialLoad always runs first.
      Result result = Result.Success;
      bool bIsApplicantSelected = false, bCreateLink = true;
      result += base.InitialLoad();

      if (CurrentPage == "ProjApplicantEdit.aspx")
      { 
        // Applicant-edit branch: load the application type so that the primary-applicant check box
        // follows its RespAccountHolder setting.
        ICommonApplicationType oApptType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
        if (oApptType != null)
        {
          // If no type name is in state yet and the family is Project, the source's type is used
          // and saved. Otherwise the saved name is used, which may be empty for Building when no
          // type was chosen.
          if (string.IsNullOrEmpty(GetStateValue<string>(AppTypeCompListId)) && BulkAddProductFamily == "Project")
          {
            IProjectApplication oSourceApp = CompList.GetById<IProjectApplication>(m_APPROJ);
            if (oSourceApp != null)
            {
              oApptType.ApplicationType = oSourceApp.ApplicationType.ApplicationType;
              SaveStateValue(AppTypeCompListId, oApptType.ApplicationType);
            }            
          }
          else
          {
            oApptType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
          }
          result += oApptType.LoadByID();
          // The base helper may change bCreateLink. That value decides below whether the default
          // applicant is primary.
          result += GetSetPrimaryApplicantCheckBoxProperties(oApptType.RespAccountHolder, "PrimaryApplCheckBox", ref bIsApplicantSelected, ref bCreateLink);
        }
        if (BulkAddProductFamily == "Project")
        {
          IApplicant oApplicant = (IApplicant)CompList.GetByID(m_Applicant);
          oApplicant.ApplicantType = ProjectApplicantType.Contractor;
          // With the billing license the primary flag follows the check box. Without it the
          // default applicant is always marked primary.
          oApplicant.IsPrimaryApplicant = HasCDRBillingLicense ? bCreateLink : true;
        }
        else
        {
          Welririx.CDR.Building.IApplicant oApplicant = (Welririx.CDR.Building.IApplicant)CompList.GetByID(m_Applicant);
          oApplicant.ApplicantType = BuildingApplicantType.Contractor;
          oApplicant.IsPrimaryApplicant = HasCDRBillingLicense ? bCreateLink : true;
        }

        //Add the cantact applet
        string ctrlId = "Welririx.Resources.ContactControlApplet";
        string sControlName = "Applicant.Contact.ContactKey";
        // Puts the contact control into uccApplicantSwap, bound to Applicant.Contact.ContactKey,
        // so the chosen contact lands on the CompList applicant.
        result = this.AddChildAppletEx(null, ctrlId, "uccApplicantSwap", sControlName, new object[] { true, false });
        // Removes the "---" placeholder so that the modal's applicant type dropdown always holds a
        // real type.
        result += Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---"));
      }
      else
      {    
        // Main-page branch: load the application type of the source so later steps work with its
        // settings.
        ICommonApplicationType oApptType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
        ICommonApplication oApp = CompList.GetById<ICommonApplication>(m_APPROJ);
        if (oApptType != null && oApp != null)
        {
          oApptType.PrimaryKey = oApp.CommonApplicationType.PrimaryKey;
          result = oApptType.LoadByKey();
        }

        DropDownBox ddbDefProdFam = (DropDownBox)FindControl("ddbApplicantType");

        // Each product license the user lacks hides the matching related-link check box. For
        // Building permits, the Building choice is also removed from the product family dropdown.
        if (CurrentUser.HasLicense("CDR Building Permits") == false)
        {
          CheckBox oBldg = (CheckBox)FindControl(GetDecoratedName("cbBuilding"));
          if (oBldg != null)
            oBldg.Visible = false;

          DropDownItem oDDI = (DropDownItem)FindControl(GetDecoratedName("ddBuilding"));
          if (oDDI != null && ddbDefProdFam != null)
            ddbDefProdFam.Items.Remove(oDDI);
        }

        if (CurrentUser.HasLicense("CDR Planning") == false)
        {
          CheckBox oPlan = (CheckBox)FindControl(GetDecoratedName("cbPlanning"));
          if (oPlan != null)
            oPlan.Visible = false;
        }

        if (CurrentUser.HasLicense("CDR Licensing") == false)
        {
          CheckBox oLicense = (CheckBox)FindControl(GetDecoratedName("cbLicense"));
          if (oLicense != null)
            oLicense.Visible = false;
        }

        if (CurrentUser.HasLicense("CDR Use") == false)
        {
          CheckBox oUse = (CheckBox)FindControl(GetDecoratedName("cbUse"));
          if (oUse != null)
            oUse.Visible = false;
        }

        if (CurrentUser.HasLicense("CDR Code Enforcement") == false)
        {
          CheckBox oAction = (CheckBox)FindControl(GetDecoratedName("cbCase"));
          if (oAction != null)
            oAction.Visible = false;
        }

        if (CurrentUser.HasLicense("CDR Trade License") == false)
        {
          CheckBox oTrade = (CheckBox)FindControl(GetDecoratedName("cbTradeLicense"));
          if (oTrade != null)
            oTrade.Visible = false;
        }

        // Sites may already be present, for example from the group InitView overload. In that case
        // the site rule starts on EnterPrimarySites so the grid and count show them.
        IAssociatedPropertyCollection propList = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
        if (propList.Count > 0)
          SetControlValue(GetDecoratedName("ddbSite"), "EnterPrimarySites");

        // Applies the current site rule to swap in the matching site view. SetAccess runs only if
        // that succeeded.
        result += OnSelectSiteRule();
        if (result.IsSuccess)
          result = SetAccess();
      }


      return result;
    }

    protected override void CleanUpStateSettings()
    {
      // Removes every state key this class writes, including the cached HasAsset and
      // HasAssetInBuilding values, so a new session checks licenses and templates again.
      base.CleanUpStateSettings();
      ClearStateValue("SourceBldgKey");
      ClearStateValue("ApTypeKey");
      ClearStateValue("ApGroupKey");
      ClearStateValue("DDValue");
      ClearStateValue("PropertiesCount");
      ClearStateValue("DuplicateProperty");
      ClearStateValue("SourceAppType");
      ClearStateValue(m_PAGEVALUES);
      ClearStateValue("CurrentSwap");
      ClearStateValue(m_CurrPage);
      ClearStateValue("bIsDefaultApplicantSelected");
      ClearStateValue("BulkAddProductFamily");
      ClearStateValue("NextKey");
      ClearStateValue("HasAsset");
      ClearStateValue("HasAssetInBuilding");
      ClearStateValue(AppTypeCompCompListId);
      ClearStateValue(AppTypeCompListId);
    }

    protected override Result SetDefaultValues()
    {
      Result result = Result.Success;
      // Seeds the state and CompList entries that the other handlers cast without null checks.
      // This includes PropertiesCount, which must exist before its getter runs.
      result = base.SetDefaultValues();

      if (result.IsSuccess)
      {
        PropertiesCount = 0;
        if (CompList != null)
        {
          CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_APPROJ);
          CompList.Add(NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection", Context.CurrentUser), m_NEWPROPS);
          CompList.Add(NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection", Context.CurrentUser), m_COPYPROP);
          // This first Applicant is only tested for null. When it is not null, the applicant view
          // is set to ProjContractor.ascx and a second new Applicant is what goes into CompList.
          IApplicant oApplicant = (IApplicant)NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser);
          if (oApplicant != null)
          {
            SaveStateValue("CurrentSwap", "ProjContractor.ascx");
            CompList.Add(NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser), m_Applicant);
          }
          // Starts with a Project application type. OnSelectCreate replaces it with a Building
          // type when the user picks Building.
          CompList.Add(NewComponent<IApplicationType>(), AppTypeCompCompListId);
        }
      }

      // The option flags are stored even if the base defaults failed, so SetCheckBoxValue and the
      // create methods always find a PageValues object.
      PageValues sPageValue = new PageValues();
      GroupAddSettings = sPageValue;

      return result;
    }

    /// <summary>
    /// Called when the building is selected
    /// </summary>
    /// <returns></returns>
    public Result OnCreateBuilding(int iSourceKey, int iCopy, string sGroupName, string sAppType, string site, IAssociatedPropertyCollection newSiteProps)
    {
      // Creates iCopy Building applications from the source project. One new-application object is
      // reused and cleared after each save. alKeys starts with the marker "Building", and the key
      // of each saved application is appended for CloseView.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;
      ICommonApplicationType oApptType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
      int count = 0;
      ArrayList alKeys = new ArrayList();
      alKeys.Add("Building");

      IProjectApplication oSourceProjApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser);
      oSourceProjApp.ProjectApplicationKey = iSourceKey;
      result += oSourceProjApp.LoadByKey();

      if (result.IsSuccess == true && oApptType != null)
      {
        Welririx.CDR.Building.IBuildingApplication oNewBldgApp = (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication", Context.CurrentUser);

        // An empty type name stops creation with the localized NoAppType message. Unlike the
        // project path, there is no default to the source's type here.
        if (sAppType == "")
        {
          string errMsg = null;
          result += ServerApplication.Strings.LoadLocalString(ref errMsg, this, "NoAppType");
          OpenMessageBox(errMsg);
          return result;
        }
        if (!DoesBuildingApplicationTypeExist(sAppType))
        {
          Page.AddCommand(new CmdSetValidationMsg("APTypeEditBox", "Invalid Application Type"));
          return result;
        }
        else if(!ValidateAsset(oSourceProjApp, sAppType, site, newSiteProps, CDRProductFamily.Building))
        {
          return result;
        }
        else if (result.IsSuccess && sPageValues.bCreateAsGroup)
        {
          result = CreateGroup(oSourceProjApp, sGroupName);
        }

        // Stops at the first failing step. count runs from 1 inside the loop, so
        // newSiteProps[count - 1] pairs copy 1 with site index 0, copy 2 with index 1, and so on.
        while (count != iCopy && result.IsSuccess)
        {
          count++;
          oNewBldgApp.ProcessCollectionsRecursively = true;
          oNewBldgApp.Application.ProcessCollectionsRecursively = true;
          oNewBldgApp.ApplicationType.ApplicationType = sAppType;
          oNewBldgApp.ApplicationType.Load();
          if (sPageValues.bApplicants)
          {
            result += CopyBuildingApplicants(ref oNewBldgApp, oSourceProjApp);
          }

          // Bill applicant is flipped so now we need to create a new contact record that is comprised of the location billing account

          if (bIsDefaultApplicantSelected)
          {
            Welririx.CDR.Building.IApplicant Applicant = (Welririx.CDR.Building.IApplicant)CompList.GetByID(m_Applicant);
            Welririx.CDR.Building.IApplicant oNewApplicant = (Welririx.CDR.Building.IApplicant)NewComponent("Welririx.CDR.Building.Applicant", CurrentUser);
            oNewApplicant.CopyFrom(Applicant);
            oNewApplicant.BuildingApplication.ApplicationType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
            oNewApplicant.BuildingApplication.ApplicationType.LoadByID();
            oNewApplicant.IsRespAccountHolder = true;
            result = CDRUtils.SetRespAccountHolder(oNewBldgApp, oNewApplicant, (short)oApptType.RespAccountHolder);
            if (result.IsSuccess)
              result = oNewBldgApp.Applicants.Add(oNewApplicant);
          }
          if (result.IsSuccess)
          {
            // EnterPrimarySites gives each copy its own site and then fills that site's current
            // owners.
            if (site == "EnterPrimarySites")
            {
              result = CopyBuildingAddressData(ref oNewBldgApp, newSiteProps[count - 1], oSourceProjApp);
              result += oNewBldgApp.FillPrimarySiteCurrentOwners();
            }
            else if (site == "CopyPrimarySite")
            {
              // With billing and a PrimarySiteRequired type, copying the source's primary site
              // needs an address, parcel or property key above 1. Returning here skips the success
              // message and CloseView, while copies saved in earlier passes stay saved.
              if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
              {
                if (oNewBldgApp.ApplicationType.AccountTypeConfiguration == Welririx.CDR.Building.CDRAccountTypeConfiguration.PrimarySiteRequired)
                {
                  if (oSourceProjApp.Address.AddressKey <= 1 &&
                    oSourceProjApp.Parcel.ParcelKey <= 1 &&
                    oSourceProjApp.Property.PropertyKey <= 1)
                  {
                    DisplayMessage("CopyPrimarySiteEmpty");
                    return result;
                  }
                }
              }
              result = CopyBuildingAddressData(ref oNewBldgApp, oSourceProjApp, false);
            }
            else
            {
              // Any other rule copies only the associated sites, if that option is on. A
              // PrimarySiteRequired type under billing then stops creation, because the copy has
              // no primary site.
              if (sPageValues.bCopySites)
              {
                result = CopyBuildingAddressData(ref oNewBldgApp, oSourceProjApp, true);
              }
              if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
              {
                if (oNewBldgApp.ApplicationType.AccountTypeConfiguration == Welririx.CDR.Building.CDRAccountTypeConfiguration.PrimarySiteRequired)
                {
                  DisplayMessage("NonePrimarySiteRequired");
                  return result;
                }
              }
            }
          }
          if (sPageValues.bValuations)
          {
            result += CopyBuildingValuations(ref oNewBldgApp, oSourceProjApp);
          }
          if (result.IsSuccess)
          {
            result = CopyStartDetails<Welririx.CDR.Building.IApplicationDetailTypeCollection>(oNewBldgApp.ApplicationDetails, oSourceProjApp.Details, sPageValues.bDetails);
          }

          if (result.IsSuccess)
          {
            // Account 1 stands for no billing account, matching the rule that keys above 1 are
            // real records.
            oNewBldgApp.Application.Account = 1;

            if (result.IsSuccess)
            {
              if (sPageValues.bAttachments)
              {
                result += oNewBldgApp.Application.GroupAddAttachments(oSourceProjApp.Application);
              }
              if (sPageValues.bBonds)
              {
                result += oNewBldgApp.Application.GroupAddBonds(oSourceProjApp.Application);
              }
            }

            // Saves the new application. The links and group membership that follow need its
            // generated keys.
            result += oNewBldgApp.AddApplication();
            if (result.IsSuccess)
            {
              if (sPageValues.bLinkToSource)
              {
                result += CreateBuildingProjectLink(oNewBldgApp.BuildingApplicationKey, oSourceProjApp.ProjectApplicationKey);
              }
              if (result.IsSuccess)
              {
                IApplicationRelatedLinkCollection appLinkColl = (IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");
                if (appLinkColl != null)
                {
                  DBOperativeCollection dboc = new DBOperativeCollection();
                  DBOperativeCollection dboc2 = new DBOperativeCollection();
                  // Finds every related link in which the source appears on either side,
                  // Application1 or Application2, by nesting the second condition with OR.
                  dboc.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application1", ComparisonOperator.Equal, oSourceProjApp.Application.ApplicationKey));
                  dboc2.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application2", ComparisonOperator.Equal, oSourceProjApp.Application.ApplicationKey));

                  dboc.Add(new IDOpNestCollection(dboc2, Concatinator.OR, Concatinator.OR));
                  result = appLinkColl.Load(dboc);
                  if (result.IsSuccess & !result.IsNoDataFound)
                  {
                    foreach (IApplicationRelatedLink app in appLinkColl)
                    {
                      IApplicationRelatedLink appLink = (IApplicationRelatedLink)NewComponent("Welririx.CDR.ApplicationRelatedLink");
                      if (appLink != null)
                      {
                        appLink.Application1.ApplicationKey = oNewBldgApp.Application.ApplicationKey;
                        // Takes the partner at the other end of the link. If the source is
                        // Application1 the partner is Application2, otherwise it is Application1.
                        if (app.Application1.ApplicationKey == oSourceProjApp.Application.ApplicationKey)
                          appLink.Application2.ApplicationKey = app.Application2.ApplicationKey;
                        else
                          appLink.Application2.ApplicationKey = app.Application1.ApplicationKey;

                        // Copies the link only when the option for the partner's product family is
                        // checked. Building partners are skipped on this path, and continue moves
                        // on to the next link.
                        switch (appLink.Application2.CDRProductFamily)
                        {
                          case CDRProductFamily.Building:
                            continue;
                          case CDRProductFamily.Planning:
                            if (sPageValues.bPlanning)
                              result += appLink.AddLink();
                            continue;
                          case CDRProductFamily.Case:
                            if (sPageValues.bCase)
                              result += appLink.AddLink();
                            continue;
                          case CDRProductFamily.Use:
                            if (sPageValues.bUse)
                              result += appLink.AddLink();
                            continue;
                          case CDRProductFamily.Licensing:
                            if (sPageValues.bLicense)
                              result += appLink.AddLink();
                            continue;
                          case CDRProductFamily.TradeLicense:
                            if (sPageValues.bTradeLicense)
                              result += appLink.AddLink();
                            continue;
                        }
                      }
                    }
                  }
                }
              }
            }
            if (result.IsSuccess && sPageValues.bCreateAsGroup)
            {
              result += CreateGroupBuilding(oNewBldgApp, sGroupName);
            }
          }
          // Moves the saved application to its next workflow state. Only then is its key recorded
          // and the object cleared for the next pass.
          if (result.IsSuccess)
            result = oNewBldgApp.ProcessNextState();

          if (result.IsSuccess)
          {
            alKeys.Add(oNewBldgApp.BuildingApplicationKey);
            result = oNewBldgApp.Clear();
          }
        }

        if (result.IsSuccess)
        {
          // The message reports iCopy. It is reached only when every pass succeeded, so that
          // number matches the count created.
          OpenMessageBox("Successfully created " + iCopy.ToString() + " " + sAppType + " application(s).");
          result += CloseView(alKeys.ToArray());
        }
      }
      return result;

    }

    /// <summary>
    /// Called when the project is selected
    /// </summary>
    /// <returns></returns>
    public Result OnCreateProject(int iSourceKey, int iCopy, string sGroupName, string sAppType, string site, IAssociatedPropertyCollection newSiteProps)
    {
      // Creates iCopy Project applications from the source. It follows the same per-copy pattern
      // as OnCreateBuilding, and adds application data, agency data, planning conditions, model
      // homes, plan copies and parent/child relationships.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;
      ICommonApplicationType oApptType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);

      int count = 0;
      ArrayList alKeys = new ArrayList();
      alKeys.Add("Project");

      IProjectApplication oSourceProjApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser);
      oSourceProjApp.ProjectApplicationKey = iSourceKey;
      result = oSourceProjApp.LoadByKey();

      if (result.IsSuccess == true && sPageValues != null && oApptType != null)
      {
        IProjectApplication oNewProjApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser);
        // An empty type name falls back to the source's own type, so the copies keep the source
        // type.
        if (sAppType == "")
        {
          sAppType = oSourceProjApp.ApplicationType.ApplicationType;
          oNewProjApp.ApplicationType.ApplicationType = sAppType;
          oNewProjApp.ApplicationType.Load();
        }
        else
        {
          if (!DoesProjectApplicationTypeExist(sAppType))
          {
            Page.AddCommand(new CmdSetValidationMsg("APTypeEditBox", "Invalid Application Type"));
            return result;
          }
          else
          {
            oNewProjApp.ApplicationType.ApplicationType = sAppType;
            oNewProjApp.ApplicationType.Load();
          }
        }
        if (!ValidateAsset(oSourceProjApp, sAppType, site, newSiteProps, CDRProductFamily.Project))
        {
          return result;
        }
        if (result.IsSuccess && sPageValues.bCreateAsGroup)
        {
          result = CreateGroup(oSourceProjApp, sGroupName);
        }
        ArrayList childKeys = new ArrayList();
        // The source's child and parent keys are gathered once before the loop, so each copy can
        // get the same parent/child relationships.
        foreach (IParentChildRelationship p in oSourceProjApp.ChildrenRelationships)
        {
          childKeys.Add(p.ChildApplication.ProjectApplicationKey);
        }

        ArrayList parentKeys = new ArrayList();
        foreach (IParentChildRelationship p in oSourceProjApp.ParentRelationships)
        {
          parentKeys.Add(p.ParentApplication.ProjectApplicationKey);
        }
        while (count != iCopy && result.IsSuccess)
        {
          count++;
          oNewProjApp.ProcessCollectionsRecursively = true;
          oNewProjApp.Application.ProcessCollectionsRecursively = true;
          if (sPageValues.bApplicationData && result.IsSuccess)
          {
            result = CopyProjectApplicationData(ref oNewProjApp, oSourceProjApp, sAppType);
          }
          if (result.IsSuccess)
          {
            // Agency data runs on every pass. The bApplicationData flag is passed in instead of
            // skipping the call.
            result += CreateAgencyApplicationData(oNewProjApp, oSourceProjApp, sPageValues.bApplicationData);
          }
          if (result.IsSuccess)
          {
            if (sPageValues.bApplicants)
            {
              result = oNewProjApp.Applicants.CopyFrom(oSourceProjApp.Applicants, false);
            }
            // Flag the billing account as the applicant
            if (bIsDefaultApplicantSelected)
            {
              IApplicant Applicant = (IApplicant)CompList.GetByID(m_Applicant);
              IApplicant oNewApplicant = (IApplicant)NewComponent("Welririx.CDR.Project.Applicant", CurrentUser);
              oNewApplicant.CopyFrom(Applicant);
              oNewApplicant.ProjectApplication.ApplicationType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
              oNewApplicant.ProjectApplication.ApplicationType.LoadByID();
              oNewApplicant.IsRespAccountHolder = true;
              result = CDRUtils.SetRespAccountHolder(oNewProjApp, oNewApplicant, (short)oApptType.RespAccountHolder);
              if (result.IsSuccess)
                result = oNewProjApp.Applicants.Add(oNewApplicant);
            }

          }

          if (result.IsSuccess)
          {
            if (site == "EnterPrimarySites")
            {
              // After this call the shared source object keeps the blanked primary-site fields set
              // inside CopyProjectAddressData, for the later steps and passes.
              result = CopyProjectAddressData(ref oNewProjApp, newSiteProps[count - 1], oSourceProjApp);

              result += oNewProjApp.FillPrimarySiteCurrentOwners();
            }
            else if (site == "CopyPrimarySite")
            {

              if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
              {
                if (oNewProjApp.ApplicationType.AccountTypeConfiguration == CDRAccountTypeConfiguration.PrimarySiteRequired)
                {
                  if (oSourceProjApp.Address.AddressKey <= 1 &&
                    oSourceProjApp.Parcel.ParcelKey <= 1 &&
                    oSourceProjApp.Property.PropertyKey <= 1)
                  {
                    DisplayMessage("CopyPrimarySiteEmpty");
                    return result;
                  }
                }
              }
              result = CopyProjectAddressData(ref oNewProjApp, oSourceProjApp, false);
            }
            else
            {
              if (sPageValues.bCopySites)
              {
                result = CopyProjectAddressData(ref oNewProjApp, oSourceProjApp, true);
              }
              if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
              {
                if (oNewProjApp.ApplicationType.AccountTypeConfiguration == CDRAccountTypeConfiguration.PrimarySiteRequired)
                {
                  DisplayMessage("NonePrimarySiteRequired");
                  return result;
                }
              }
            }
          }

          if (sPageValues.bValuations && result.IsSuccess)
          {
            result = CopyProjectValuations(ref oNewProjApp, oSourceProjApp);
          }

          if (sPageValues.bPlanningConditions && result.IsSuccess)
          {
            result += oNewProjApp.GroupAppPlanningConditions(oSourceProjApp);
          }
          if (sPageValues.bModelHomes && result.IsSuccess)
          {
            result += oNewProjApp.GroupAddModelHomes(oSourceProjApp);
          }
          if (result.IsSuccess)
          {
            // The type is set and loaded again here because the copy steps above may have changed
            // it. CopyStartDetails needs the final type.
            oNewProjApp.ApplicationType.ApplicationType = sAppType;
            result = oNewProjApp.ApplicationType.Load();

            if (result.IsSuccess)
            {
              result = CopyStartDetails<IApplicationDetailTypeCollection>(oNewProjApp.Details, oSourceProjApp.Details, sPageValues.bDetails);
            }
            oNewProjApp.Application.Account = 1;

            if (result.IsSuccess)
            {
              if (sPageValues.bAttachments)
              {
                result += oNewProjApp.Application.GroupAddAttachments(oSourceProjApp.Application);
              }
              if (sPageValues.bBonds)
              {
                result += oNewProjApp.Application.GroupAddBonds(oSourceProjApp.Application);
              }

              if (sPageValues.bPlanCopies)
              {
                result += oNewProjApp.GroupAddPlanCopies(oSourceProjApp);
              }
            }

            if (result.IsSuccess)
            {
              result += oNewProjApp.AddApplication();
            }

            // Only copy Details as generic if the two app types are the same
            if (result.IsSuccess && sPageValues.bDetails && oNewProjApp.ApplicationType.ApplicationTypeKey == oSourceProjApp.ApplicationType.ApplicationTypeKey)
            {
              result = CopyDetails(oNewProjApp.Details, oSourceProjApp.Details);
            }
            // Makes the source the parent and the new copy the child, using the capacity entered
            // in ebCapacity.
            if (sPageValues.bLinkToSource && result.IsSuccess)
            {
              result = CopyProjectParentChildLink(ref oNewProjApp, oSourceProjApp);
            }
            if (sPageValues.bParentChild && result.IsSuccess)
            {
              result = oNewProjApp.GroupAddParentChildLinks(parentKeys, childKeys);
            }

            if (result.IsSuccess)
            {
              IApplicationRelatedLinkCollection appLinkColl = (IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");
              if (appLinkColl != null)
              {
                DBOperativeCollection dboc = new DBOperativeCollection();
                DBOperativeCollection dboc2 = new DBOperativeCollection();
                dboc.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application1", ComparisonOperator.Equal, oSourceProjApp.Application.ApplicationKey));
                dboc2.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application2", ComparisonOperator.Equal, oSourceProjApp.Application.ApplicationKey));

                dboc.Add(new IDOpNestCollection(dboc2, Concatinator.OR, Concatinator.OR));
                result = appLinkColl.Load(dboc);
                if (result.IsSuccess & !result.IsNoDataFound)
                {
                  foreach (IApplicationRelatedLink app in appLinkColl)
                  {
                    IApplicationRelatedLink appLink = (IApplicationRelatedLink)NewComponent("Welririx.CDR.ApplicationRelatedLink");
                    if (appLink != null)
                    {
                      appLink.Application1.ApplicationKey = oNewProjApp.Application.ApplicationKey;
                      if (app.Application1.ApplicationKey == oSourceProjApp.Application.ApplicationKey)
                        appLink.Application2.ApplicationKey = app.Application2.ApplicationKey;
                      else
                        appLink.Application2.ApplicationKey = app.Application1.ApplicationKey;

                      // Unlike the building path, Building partners are copied here when bBuilding
                      // is set.
                      switch (appLink.Application2.CDRProductFamily)
                      {
                        case CDRProductFamily.Building:
                          if (sPageValues.bBuilding)
                            result += appLink.AddLink();
                          continue;
                        case CDRProductFamily.Case:
                          if (sPageValues.bCase)
                            result += appLink.AddLink();
                          continue;
                        case CDRProductFamily.Planning:
                          if (sPageValues.bPlanning)
                            result += appLink.AddLink();
                          continue;
                        case CDRProductFamily.Use:
                          if (sPageValues.bUse)
                            result += appLink.AddLink();
                          continue;
                        case CDRProductFamily.Licensing:
                          if (sPageValues.bLicense)
                            result += appLink.AddLink();
                          continue;
                        case CDRProductFamily.TradeLicense:
                          if (sPageValues.bTradeLicense)
                            result += appLink.AddLink();
                          continue;
                      }
                    }
                  }
                }
              }
            }
            if (sPageValues.bCreateAsGroup && result.IsSuccess)
            {
              result = CreateGroupProject(oNewProjApp, sGroupName);
            }

          }
          if (result.IsSuccess)
            result = oNewProjApp.ProcessNextState();

          if (result.IsSuccess)
          {
            alKeys.Add(oNewProjApp.ProjectApplicationKey);
            // Clear and ClearAgencyChildren reset the reused object, so the next pass does not
            // carry over keys or agency children from this copy.
            result = oNewProjApp.Clear();
            if (result.IsSuccess)
            {
              result += oNewProjApp.ClearAgencyChildren();
            }
          }
        }
        if (result.IsSuccess)
        {
          OpenMessageBox("Successfully created " + iCopy.ToString() + " " + sAppType + " application(s).");
          result += CloseView(alKeys.ToArray());
        }
      }
      return result;

    }

    private bool ValidateAsset(IProjectApplication source, string childAppType, string copySiteMethod, IAssociatedPropertyCollection siteList, CDRProductFamily childProdFam)
    {
      // Returns false and shows SiteNotAllowed only when three things hold: the child type
      // requires assets, a site in play has an asset key above 1, and asset support is off for the
      // child family. Example: a Building type needing assets, with an entered asset site and
      // HasAssetInBuilding false, fails.
      bool ret = true;
      Result result = Result.Success;
      bool bConstrained = false;
      bool bHasAsset = true;
      IApplicationType appType;
      Welririx.CDR.Building.IApplicationType bldgAppType;
      
      // Any product family other than Project or Building leaves bConstrained false, so the check
      // passes.
      switch (childProdFam)
      {
        case CDRProductFamily.Project:
          appType = NewComponent<IApplicationType>();
          appType.ApplicationType = childAppType;
          appType.LoadByID();
          if (appType.GetConstraintSetting(CDRConstraintControlEnum.Asset) == CDRConstraintsEnum.Required)
          {
            bConstrained = true;
            bHasAsset = HasAsset;
          }
          break;

        case CDRProductFamily.Building:
          bldgAppType = NewComponent<Welririx.CDR.Building.IApplicationType>();
          bldgAppType.ApplicationType = childAppType;
          bldgAppType.LoadByID();
          if (bldgAppType.GetConstraintSetting(Welririx.CDR.Building.CDRConstraintControlEnum.Asset) == Welririx.CDR.Building.CDRConstraintsEnum.Required)
          {
            bConstrained = true;
            bHasAsset = HasAssetInBuilding;
          }
          break;
      }

      if (bConstrained)
      {
        bool bHasSourceAsset = false;
        // With entered sites, any one asset among them counts. Under "None", no site is copied, so
        // the source's asset is ignored. Other rules look at the source's asset.
        if (copySiteMethod == "EnterPrimarySites")
        {
          foreach (IAssociatedProperty siteItem in siteList)
          {
            if (siteItem.Asset.AssetKey > 1)
            {
              bHasSourceAsset = true;
              break;
            }
          }
        }
        else if (copySiteMethod != "None")
        {
          if (source.Asset.AssetKey > 1)
            bHasSourceAsset = true;
        }

        if (bHasSourceAsset && !bHasAsset)
        {
          ret = false;
          OpenMessageBox(LoadLocalString("SiteNotAllowed"));
        }
      }

      return ret;
    }

    public override Result OnCreateApplicationGroup()
    {
      // Main create handler. It may first redirect to the applicant modal, then works out the copy
      // count, checks the group name and sends the work to the product-family create method.
      Result result = Result.Success;
      int iSourceKey = (int)GetStateValue("SourceBldgKey");
      int iCopy = 0;
      string sAppType = (string)GetControlValue("APTypeEditBox");
      string sGroupName = (string)GetControlValue("ebApGroupName");
      string sProdFam = (string)GetControlValue("ddbApplicantType");
      bool bGroupSuccess = true;
      int iAppGroupKey = 1;
      PageValues sPageValues = GroupAddSettings;
      ICommonApplication oSourceProjApp = CompList.GetById<ICommonApplication>(m_APPROJ);
      ICommonApplicationType oApptType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);

      if (CurrentUser.HasPurchasedServerLicense("CDR Billing") == true)
      {
        // With billing, a default applicant is needed when applicants are not copied or when
        // NeedPrimaryApplicant returns that specific code. The modal later calls this handler
        // again through CloseModalView, with bIsDefaultApplicantSelected set.
        if (sPageValues.bApplicants == false ||
          NeedPrimaryApplicant(oSourceProjApp, oApptType).Code == 2290980)
        {
          if (bIsDefaultApplicantSelected == false)
          {
            //swap to CreateAccount applet
            CurrentPage = "ProjApplicantEdit.aspx";
            result = OpenModalWindow(PagePath + "/ProjApplicantEdit.aspx", 800, 636, GetEditApplicantWindowTitle());
            return result;
          }
        }
      }

      IAssociatedPropertyCollection propList = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
      string eSiteType = (string)GetControlValue("ddbSite");
      // In EnterPrimarySites mode the copy count is the number of entered sites. For example,
      // three sites create three applications, one per site. Other modes read the number box.
      if (eSiteType == "EnterPrimarySites")
      {
        iCopy = propList.Count;
      }
      else
      {
        iCopy = (int)GetControlValue("ebNumberToCreate");
      }

      // A count below 1 stops here with AddressParcelRequired. Nothing is created.
      if (iCopy < 1)
      {
        DisplayMessage("AddressParcelRequired");
      }
      else
      {
        // Only an existing group name for the chosen family passes ValidateGroupName. A new group
        // is not created here.
        if (sPageValues.bCreateAsGroup && !ValidateGroupName(sGroupName, out iAppGroupKey))
        {
          Page.AddCommand(new CmdSetValidationMsg("ebApGroupName", "Invalid Application Group Name"));
          bGroupSuccess = false;
        }

        if (bGroupSuccess)
        {
          // Product families other than Project or Building create nothing.
          if (sProdFam == "Project")
          {
            result = OnCreateProject(iSourceKey, iCopy, sGroupName, sAppType, eSiteType, propList);
          }
          else if (sProdFam == "Building")
          {
            result = OnCreateBuilding(iSourceKey, iCopy, sGroupName, sAppType, eSiteType, propList);
          }
        }
      }
      result = HandleUserErrors(result);
      // The default applicant is cleared and the flag reset after every attempt, so the next
      // create asks for an applicant again.
      if (this.HasCDRBillingLicense)
      {
        ICommonApplicant oApplicant = CompList.GetById<ICommonApplicant>(m_Applicant);
        oApplicant.Clear();
        bIsDefaultApplicantSelected = false;
      }

      return result;
    }

    public Result OnSelectCreate()
    {
      // Runs when the product family dropdown changes. It clears the type box when the family
      // differs from the last one seen, sets which option check boxes are enabled, and swaps the
      // applicant and application type components to match the family.
      Result result = Result.Success;
      string sTemp = (string)GetControlValue("ddbApplicantType");
      string sOldValue = (string)GetStateValue("DDValue");
      if (sTemp != null)
      {
        // The first selection always clears the type box. Later selections clear it only when the
        // value actually changes.
        if (sOldValue != null)
        {
          if (sOldValue != sTemp)
          {
            SetControlValue("APTypeEditBox", "");
            SaveStateValue("DDValue", sTemp);
          }
        }
        else
        {
          SaveStateValue("DDValue", sTemp);
          SetControlValue("APTypeEditBox", "");
        }

        switch (sTemp)
        {
          case "Building":
            {
              // For Building this turns off application data, parent/child, details, planning
              // conditions, building links, plan copies and model homes. The other options stay
              // enabled.
              HandleCheckBox(false, true, true, false, false, true, false, false, true, true, false, false);
              BulkAddProductFamily = "Building";
              // The old entry is removed first so that the ID points only to the new family's
              // component.
              if (CompList.GetByID(m_Applicant) != null)
              {
                CompList.RemoveByID(m_Applicant);
              }
              CompList.Add(NewComponent("Welririx.CDR.Building.Applicant", Context.CurrentUser), m_Applicant);
              if (CompList.GetByID(AppTypeCompCompListId) != null)
              {
                CompList.RemoveByID(AppTypeCompCompListId);
              }
              CompList.Add(NewComponent<Welririx.CDR.Building.IApplicationType>(), AppTypeCompCompListId);
            }
            break;
          case "Project":
            {
              HandleCheckBox(true, true, true, true, true, true, true, true, true, true, true, true);
              BulkAddProductFamily = "Project";
              if (CompList.GetByID(m_Applicant) != null)
              {
                CompList.RemoveByID(m_Applicant);
              }
              CompList.Add(NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser), m_Applicant);
              if (CompList.GetByID(AppTypeCompCompListId) != null)
              {
                CompList.RemoveByID(AppTypeCompCompListId);
              }
              CompList.Add(NewComponent<IApplicationType>(), AppTypeCompCompListId);
            }
            break;
        }
      }

      return result;
    }

    private void HandleCheckBox(bool bApplication, bool bAddress, bool bApplicants, bool bParentChild, bool bDetails,
                              bool bValuations, bool bPlanningConditions, bool bBldgLinks, bool bPlanLinks, bool bCaseLinks, bool bPlanCopies, bool bModelHomes)
    {
      // Each argument maps by position to one check box, so the order of the parameters must match
      // the order of these commands.
      Page.AddCommand(new CmdSetControlAttribute("cbApData", "enabled", bApplication));
      Page.AddCommand(new CmdSetControlAttribute("cbAddressData", "enabled", bAddress));
      Page.AddCommand(new CmdSetControlAttribute("cbApplicants", "enabled", bApplicants));
      Page.AddCommand(new CmdSetControlAttribute("cbParentChild", "enabled", bParentChild));
      Page.AddCommand(new CmdSetControlAttribute("cbDetails", "enabled", bDetails));
      Page.AddCommand(new CmdSetControlAttribute("cbValuations", "enabled", bValuations));
      Page.AddCommand(new CmdSetControlAttribute("cbPlanCond", "enabled", bPlanningConditions));
      Page.AddCommand(new CmdSetControlAttribute("cbBuilding", "enabled", bBldgLinks));
      Page.AddCommand(new CmdSetControlAttribute("cbPlanning", "enabled", bPlanLinks));
      Page.AddCommand(new CmdSetControlAttribute("cbCase", "enabled", bCaseLinks));
      Page.AddCommand(new CmdSetControlAttribute("cbPlanCopies", "enabled", bPlanCopies));
      Page.AddCommand(new CmdSetControlAttribute("cbModelHomes", "enabled", bModelHomes));
    }

    public Result OnSelectSiteRule()
    {
      // Sets up the site area for the chosen rule. EnterPrimarySites shows the site count (blank
      // when 0) in a disabled, optional number box and shows the editable site grid.
      // CopyPrimarySite shows the source site read-only with a required count. Any other rule
      // shows a blank view with a required count.
      Result result = Result.Success;
      string sService = (string)GetControlValue("ddbSite");
      Welririx.UI.Web.Controls.CmdSwapView refreshControl;

      if (sService == "EnterPrimarySites")
      {
        if (PropertiesCount == 0)
          result = SetControlValue(GetDecoratedName("ebNumberToCreate"), "");
        else
          result = SetControlValue(GetDecoratedName("ebNumberToCreate"), PropertiesCount.ToString());

        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "Required", "false"));
        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "enabled", false));

        result += SwapView("uccAddressParcel", PagePath + "/ProjBulkAddAddressParcel.ascx", out refreshControl);
      }
      else if (sService == "CopyPrimarySite")
      {
        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "Required", "true"));
        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "enabled", true));

        result += SwapView("uccAddressParcel", PagePath + "/ProjBulkAddAddressParcelReadOnly.ascx");
      }
      else
      {
        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "Required", "true"));
        result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNumberToCreate"), "enabled", true));
        result += SwapView("uccAddressParcel", PagePath + "/ProjApplicationBlank.ascx");
      }

      return result;
    }

    public Result OnSitePropDelete()
    {
      // Removes each row key the grid marks as deleted, updates the count and the number box, then
      // refreshes the grid. The grid is refreshed even when a message was shown.
      Result result = Result.Success;
      IAssociatedPropertyCollection alTemp = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);

      if (alTemp != null)
      {
        GridState ctlr = (GridState)GetControlValueContaining("grAddressProperties");
        if (ctlr != null)
        {
          foreach (int iId in ctlr.DeletedKeys)
          {
            alTemp.RemoveByKey(iId);
          }
          PropertiesCount = alTemp.Count;
          SetControlValue(GetDecoratedName("ebNumberToCreate"),PropertiesCount);
        }
        else
          OpenMessageBox("Could not get GridState.");
      }
      else
        OpenMessageBox("Could not get associated properties collection from CompList.");
      
      result = RefreshAddressPropGrid();

      return result;
    }

    public Result OnSelectApplicantType()
    {
      // Tells the contact child applet to work in licensed mode only when the applicant type is
      // ResponsibleParty.
      Result result = Result.Success;
      bool bLicensed = false;
      IApplicant applicant = (IApplicant)CompList.GetByID(m_Applicant);

      VisualDelegate delegated = FindChild("Welririx.Resources.ContactControlApplet");
      if (delegated != null && applicant != null)
      {
        if (applicant.ApplicantType == ProjectApplicantType.ResponsibleParty)
          bLicensed = true;

        SetDelegateProperty(delegated, "IsLicensed", bLicensed);
      }

      return result;
    }

    public Result OnSitePropAdd()
    {
      // Opens the site-select popup for the chosen family. The dropdown text is trimmed and
      // compared case-insensitively, and anything other than BUILDING uses Project.
      Result result = Result.Success;

      CDRProductFamily oFam = CDRProductFamily.Project;
      //If App Prod Fam = Buiding then we need to flip FF to Bldg for Associated Property Applet
      string sTempFam = (string)GetControlValue("ddbApplicantType");
      switch (sTempFam.ToUpper().Trim())
      {
        case "BUILDING":
          oFam = CDRProductFamily.Building;
          break;
      }

      result = CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnSitePopupClosed), true, oFam);

      return result;
    }

    public Result AddDuplicateProp(params object[] obj)
    {
      // Callback from the duplicate-site message box. The stored duplicate is added only when
      // obj[0] is "Ok", and the count and grid are then updated.
      Result result = Result.Success;

      string sButton = (string)obj[0];

      if (sButton == "Ok")
      {
        IAssociatedPropertyCollection assocPropList = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
        if (assocPropList != null)
        {
          result = assocPropList.Add((IAssociatedProperty)GetStateValue("DuplicateProperty"));

          PropertiesCount = assocPropList.Count;
          SetControlValue(GetDecoratedName("ebNumberToCreate"), PropertiesCount);

          result += RefreshAddressPropGrid();
        }
      }

      return result;
    }

    public Result OnSitePopupClosed(params object[] obj)
    {
      // Accepts a site from the popup, or from the map drawer through OnGroupSelectFromMapDrawer.
      // Each accepted site gets the next NextKey value. It is used only when the key for its own
      // type is above 1, so an address entry with only a parcel key set is dropped.
      Result result = Result.Success;

      if (obj.Length > 0)
      {
        IAssociatedProperty oProp = (IAssociatedProperty)obj[0];
        if (oProp != null)
        {
          oProp.AutoLoad = false;
          oProp.AssociatedPropertyKey = NextKey;
          IAssociatedPropertyCollection assocPropList = CompList.GetById<IAssociatedPropertyCollection>(m_NEWPROPS);
          if ((oProp.Type == ApplicationSiteOption.SiteAddress && oProp.Address.AddressKey > 1)
              || (oProp.Type == ApplicationSiteOption.Asset && oProp.Asset.AssetKey > 1)
              || (oProp.Type == ApplicationSiteOption.Parcel && oProp.Parcel.ParcelKey > 1)
              || (oProp.Type == ApplicationSiteOption.PropertyInventory && oProp.Property.PropertyKey > 1))
          {
            // If not found then we want to add it to the propList
            if (isPropADuplicate(oProp, assocPropList).IsNoDataFound == true)
              assocPropList.Add(oProp);
            else
            {
              SaveStateValue("DuplicateProperty", oProp);
              result = OpenMessageBox(LoadLocalString("DuplicateSiteContinue"), CmdShowMessageBox.MessageBoxType.Message, new EventDelegate(AddDuplicateProp), CmdShowMessageBox.MessageBoxButton.Yes, CmdShowMessageBox.MessageBoxButton.No);
            }

            // The count is updated even while confirmation is pending, so it leaves out the
            // duplicate until AddDuplicateProp adds it.
            PropertiesCount = assocPropList.Count;
            SetControlValue(GetDecoratedName("ebNumberToCreate"), PropertiesCount);
            result = RefreshAddressPropGrid();
          }
        }
      }
      return result;
    }

    public Result isPropADuplicate(IAssociatedProperty oProp, IAssociatedPropertyCollection siteProps)
    {
      // Returns Success when a matching site already exists and NoDataFound when none does.
      // Callers test IsNoDataFound to mean "not a duplicate".
      Result bFound = Result.NoDataFound;

      foreach (IAssociatedProperty prop in siteProps)
      {
        if (prop.Type == oProp.Type)
        {
          switch (oProp.Type)
          {
            case ApplicationSiteOption.SiteAddress:
              if (oProp.Address.AddressKey == prop.Address.AddressKey)
              {
                return Result.Success;
              }
              break;
            case ApplicationSiteOption.Parcel:
              if (oProp.Parcel.ParcelKey == prop.Parcel.ParcelKey)
              {
                return Result.Success;
              }
              break;
            case ApplicationSiteOption.PropertyInventory:
              if (oProp.Property.PropertyKey == prop.Property.PropertyKey)
              {
                return Result.Success;
              }
              break;
            case ApplicationSiteOption.Asset:
              // Asset sites match only when every field matches. Linear values are rounded to 4
              // decimals first, so 10.00001 and 10.00004 both become 10.0000 and count as equal.
              if (oProp.Asset.AssetKey == prop.Asset.AssetKey
                && oProp.BuildingFloor.FloorDetailKey == prop.BuildingFloor.FloorDetailKey
                && oProp.BuildingRoom.RoomDetailKey == prop.BuildingRoom.RoomDetailKey
                && Math.Round(oProp.LinearFromFeet, 4) == Math.Round(prop.LinearFromFeet, 4)
                && Math.Round(oProp.LinearFromMeters, 4) == Math.Round(prop.LinearFromMeters, 4)
                && Math.Round(oProp.LinearToFeet, 4) == Math.Round(prop.LinearToFeet, 4)
                && Math.Round(oProp.LinearToMeters, 4) == Math.Round(prop.LinearToMeters, 4))
              {
                return Result.Success;
              }
              break;
          }
        }
      }

      return bFound;
    }

    public Result RefreshAddressPropGrid()
    {
      // Returns NoDataFound when no grid state is found. Otherwise the grid is refreshed and
      // Success is returned.
      Result result = Result.NoDataFound;

      object oControlValue = GetControlValueContaining("grAddressProperties");
      if (oControlValue is GridState)
      {
        ((GridState)oControlValue).Refresh(true);
        result = Result.Success;
      }

      return result;
    }
    public Result APTypePopupSearch()
    {
      // Opens the application-type popup for the chosen family. With any other value, or none
      // chosen, the localized SelectProduct validation message appears on the dropdown.
      Result result = Result.Success;

      string sTemp = (string)GetControlValue("ddbApplicantType");
      if (sTemp != null)
      {
        switch (sTemp)
        {
          case "Building":
            result = CallChildApplet("Welririx.CDR.Building.BldgApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true);
            break;
          case "Planning":
            result = CallChildApplet("Welririx.CDR.Planning.PlanApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true);
            break;
          case "Project":
            result = CallChildApplet("Welririx.CDR.Project.ProjApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true);
            break;
          default:
            string errMessage = NullDefault.StringDefault;
            result += LoadLocalString(ref errMessage, "SelectProduct");
            if (result.IsSuccess)
            {
              result += Page.AddCommand(new CmdSetValidationMsg("ddbApplicantType", errMessage));
            }
            break;
        }
      }

      return result;
    }

    public Result APTypePopupClosed(params object[] val)
    {
      // The selected grid key becomes the application type name on the CompList type, and
      // OnApTypeChanged then loads it. Any exception becomes a -1 error Result and is not
      // rethrown.
      Result result = Result.Success;
      try
      {
        if (val != null && val.Length > 0 && val[0] is GridState)
        {
          GridState grid = val[0] as GridState;
          ICommonApplicationType cat = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
          cat.ApplicationType = Converter.CastToString(grid.SelectedKey);
          result = OnApTypeChanged();
        }
      }
      catch (Exception e)
      {
        result = new Result(-1, ResultSeverity.Error, e);
      }
      return result;
    }

    /// <summary>
    /// Fires On on change of the ApType dropdownbox
    /// </summary>
    /// <returns></returns>
    public Result OnApTypeChanged()
    {
      // Loads the chosen type and decides whether the Details option stays available. The type
      // name goes into state only when it differs from the source's. When it is the same,
      // InitialLoad later fills the name from the source.
      Result result = Result.Success;

      if (ValidatePageControls())
      {
        string mSourceProduct = (string)GetControlValue("ddbApplicantType");
        ICommonApplicationType oAppType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
        if (oAppType != null)
        {
          result = oAppType.LoadByID();
          if (result.IsSuccess && !result.IsNoDataFound)
          {
            // A type different from the source's forces Details off, because details are copied
            // only between matching types.
            if (oAppType.ApplicationType != (string)GetStateValue("SourceAppType"))
            {
              SaveStateValue(AppTypeCompListId, oAppType.ApplicationType);
              result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbDetails"), "checked", false));
              result = EnableControl("cbDetails", false);
            }
            else
            {
              // With the same type, Details stays available for Project copies but not for
              // Building copies.
              if (mSourceProduct == "Project")
              {
                result = EnableControl("cbDetails", true);
              }
              else
              {
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbDetails"), "checked", false));
                result = EnableControl("cbDetails", false);
              }

            }
          }
        }
      }
      return result;
    }

    public Result OnGroupNamePopup()
    {
      // Opens the group-name popup for the chosen family, passing the current name as a filter. A
      // single space counts as an empty filter. Any other family gets a validation message on the
      // group name box.
      Result result = Result.Success;

      string sTemp = (string)GetControlValue("ddbApplicantType");
      if (sTemp != null)
      {
        string sTemp2 = "";
        if (sTemp2 != null)
        {
          sTemp2 = GetControlValue("ebApGroupName").ToString();
          if (sTemp2.CompareTo(" ") == 0)
            sTemp2 = "";
        }

        switch (sTemp)
        {
          case "Building":
            result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, CDRProductFamily.Building, sTemp2);
            break;
          case "Planning":
            result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, CDRProductFamily.Planning, sTemp2);
            break;
          case "Project":
            result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, CDRProductFamily.Project, sTemp2);
            break;
          default:
            SetValidationMessage(GetDecoratedName("ebApGroupName"), "Must select application type first");
            break;
        }
      }

      return result;
    }

    public Result OnGroupNamePopupClose(params object[] val)
    {
      // Reads the selected rows of the group popup. The cell bound to the group key is stored as
      // ApGroupKey only when above 1, and the cell bound to the name fills ebApGroupName.
      Result result = Result.Success;

      if (val != null && val.Length > 0 && val[0] is GridState)
      {
        GridState grid = val[0] as GridState;
        if (grid != null)
        {
          if (grid.SelectedRows.Count > 0)
          {
            foreach (GridState.GridRow gr in grid.SelectedRows)
            {
              foreach (GridState.GridCell gc in gr.Cells)
              {
                if (gc.Column.ID != null)
                {
                  if (gc.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                  {
                    int iID = int.Parse(gc.Value.ToString());
                    if (iID > 1)
                      SaveStateValue("ApGroupKey", iID);
                  }
                  else if (gc.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                  {
                    SetControlValue("ebApGroupName", gc.Value.ToString());
                  }
                }
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Validates if the application type is valid
    /// </summary>
    /// <param name="sAppType"></param>
    /// <returns></returns>
    private bool ValidateApplicationType(string sAppType)
    {
      // Checks the name against Building application types. It returns false only when the load
      // reports NoDataFound, so other results count as valid.
      bool bSuccess = false;
      Result result = Result.Success;
      string sProdFam = (string)GetControlValue("ddbApplicantType");

      Welririx.CDR.Building.IApplicationType oAppType = (Welririx.CDR.Building.IApplicationType)NewComponent("Welririx.CDR.Building.ApplicationType", CurrentUser);
      if (oAppType != null)
      {
        oAppType.ApplicationType = sAppType;
        result = oAppType.Load();
        if (result.IsNoDataFound)
        {
          bSuccess = false;
        }
        else
        {
          bSuccess = true;
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Validates if group name is valid
    /// </summary>
    /// <param name="sGroupName"></param>
    /// <param name="iAppGroupKey"></param>
    /// <returns></returns>
    private bool ValidateGroupName(string sGroupName, out int iAppGroupKey)
    {
      // Looks up an existing group by name and product family. iAppGroupKey is 0 when none is
      // found and the group's key when one is. Families other than Building or Project leave the
      // group's family unset.
      bool bSuccess = false;
      Result result = Result.Success;
      string sProdFam = (string)GetControlValue("ddbApplicantType");
      IApplicationGroup oAppGrpType = (IApplicationGroup)NewComponent("Welririx.CDR.ApplicationGroup", Context.CurrentUser);
      iAppGroupKey = 0;

      if (oAppGrpType != null)
      {
        oAppGrpType.ApplicationGroupName = sGroupName;

        switch (sProdFam)
        {
          case "Building":
            oAppGrpType.CDRProductFamily = CDRProductFamily.Building;
            break;

          case "Project":
            oAppGrpType.CDRProductFamily = CDRProductFamily.Project;
            break;
        }

        result = oAppGrpType.Load();
        if (result.IsNoDataFound)
        {
          bSuccess = false;
        }
        else
        {
          iAppGroupKey = oAppGrpType.ApplicationGroupKey;
          bSuccess = true;
        }
      }

      return bSuccess;
    }

    /// <summary>
    /// Validates if the Building Application Type is valid
    /// </summary>
    /// <param name="sAppType"></param>
    /// <returns></returns>
    private bool DoesBuildingApplicationTypeExist(string sAppType)
    {
      // True only when the Building type loads with data. Any failure or NoDataFound gives false,
      // and so does failing to create the component.
      bool bSuccess = false;
      Result result = Result.Success;
      Welririx.CDR.Building.IApplicationType oAppType = (Welririx.CDR.Building.IApplicationType)NewComponent("Welririx.CDR.Building.ApplicationType", CurrentUser);

      if (oAppType != null)
      {
        oAppType.ApplicationType = sAppType;
        result = oAppType.Load();
        if (result.IsSuccess && !result.IsNoDataFound)
        {
          bSuccess = true;
        }
        else
        {
          bSuccess = false;
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Validates if the Project Application Type is valid
    /// </summary>
    /// <param name="sAppType"></param>
    /// <returns></returns>
    private bool DoesProjectApplicationTypeExist(string sAppType)
    {
      // Same existence check as the Building version, against Project application types.
      bool bSuccess = false;
      Result result = Result.Success;
      IApplicationType oPAppType = (IApplicationType)NewComponent("Welririx.CDR.Project.ApplicationType", CurrentUser);

      if (oPAppType != null)
      {
        oPAppType.ApplicationType = sAppType;
        result = oPAppType.Load();
        if (result.IsSuccess && !result.IsNoDataFound)
        {
          bSuccess = true;
        }
        else
        {
          bSuccess = false;
        }
      }

      return bSuccess;
    }

    #region CopyBuildingData

    /// <summary>
    /// Copies the project application data
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyProjectApplicationData(ref IProjectApplication NewApp, IProjectApplication SourceApp, string sAppType)
    {
      // Copies the general project fields from source to copy. Work type is copied only if the new
      // type allows it through the filter codes.
      Result result = Result.Success;
      NewApp.NumberOfPages = SourceApp.NumberOfPages;
      NewApp.BuildingArea = SourceApp.BuildingArea;

      NewApp.Priority.Code = SourceApp.Priority.Code;
      //Work Type and Occupancy Type need to be copied with considiration - where the rules apply
      if (SourceApp.WorkType.Code.Trim() != "")
      {
        if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.ApplicationTypeWorkType, NewApp.ApplicationType.ApplicationType, SourceApp.WorkType.Code, CurrentUser))
        {
          NewApp.WorkType.Code = SourceApp.WorkType.Code;
        }
      }

      // Occupancy type is checked against whatever is known. With a work type and a type name, all
      // three are checked together. With a work type but no type name, only the work type is
      // checked. Without a work type, only the application type is checked.
      if (SourceApp.OccupancyType.Code.Trim() != "")
      {
        if (NewApp.WorkType.Code.Trim() != "")
        {
          if (NewApp.ApplicationType.ApplicationType.Trim() != "")
          {
            if (CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Project, NewApp.ApplicationType.ApplicationType, NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
            {
              NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
          }
          else
          {
            if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.WorkType, NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
            {
              NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
          }
        }
        else
        {
          if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.ApplicationTypeOccupancyType, NewApp.ApplicationType.ApplicationType, SourceApp.OccupancyType.Code, CurrentUser))
          {
            NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
          }
        }
      }
      NewApp.Comments = SourceApp.Comments;
      NewApp.NumberOfProjects = SourceApp.NumberOfProjects;
      NewApp.ProjectPhaseName = SourceApp.ProjectPhaseName;
      NewApp.PhaseNumber = SourceApp.PhaseNumber;
      NewApp.AreaSizeUnitOfMeasure = SourceApp.AreaSizeUnitOfMeasure;
      NewApp.ProjectSizeDescription = SourceApp.ProjectSizeDescription;
      NewApp.ProposedStartDate = SourceApp.ProposedStartDate;
      NewApp.ProposedStopDate = SourceApp.ProposedStopDate;
      NewApp.SubDivision = SourceApp.SubDivision;
      // The type is set and loaded after the fields, so the returned Result is the outcome of that
      // load.
      NewApp.ApplicationType.ApplicationType = sAppType;
      result = NewApp.ApplicationType.Load();

      // Resets the application, certificate-of-occupancy and finalized dates, so a copy does not
      // inherit the source's milestones.
      NewApp.ApplicationDateTime = DateTime.MinValue;
      NewApp.COOIssuedDateTime = DateTime.MinValue;
      NewApp.FinalizedDateTime = DateTime.MinValue;

      return result;
    }

    /// <summary>
    /// Copies the Project Address Data
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyProjectAddressData(ref IProjectApplication NewApp, IProjectApplication SourceApp, bool bAssociatedPropertiesOnly)
    {
      // Copies the source location, then lets the source copy its sites onto the new application.
      // Callers pass false for CopyPrimarySite and true for the "None" rule, where only associated
      // sites are wanted.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;
      NewApp.Location = SourceApp.Location;

      result = SourceApp.CopySites(NewApp, CDRProductFamily.Project, sPageValues.bCopySites, bAssociatedPropertiesOnly);

      return result;
    }
    private Result CopyProjectAddressData(ref IProjectApplication NewApp, IAssociatedProperty siteProp, IProjectApplication oSourceApp)
    {
      // Sets one entered site as the copy's primary site. Before that, the shared source object's
      // primary-site fields are blanked in memory: keys to 1, floor and room cleared, and linear
      // values to 0.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;

      oSourceApp.Address.AddressKey = 1;
      oSourceApp.Property.PropertyKey = 1;
      oSourceApp.Parcel.ParcelKey = 1;
      oSourceApp.Asset.AssetKey = 1;

      oSourceApp.BuildingFloor.Clear();
      oSourceApp.BuildingRoom.Clear();
      oSourceApp.LinearFromFeet = 0.0;
      oSourceApp.LinearFromMeters = 0.0;
      oSourceApp.LinearToFeet = 0.0;
      oSourceApp.LinearToMeters = 0.0;

            switch (siteProp.Type)
            {
              case ApplicationSiteOption.SiteAddress:
                NewApp.Address.AddressKey = siteProp.Address.AddressKey;
                break;

              case ApplicationSiteOption.PropertyInventory:
                NewApp.Property.PropertyKey = siteProp.Property.PropertyKey;
                break;

              case ApplicationSiteOption.Parcel:
                NewApp.Parcel.ParcelKey = siteProp.Parcel.ParcelKey;
                break;

              // An asset site is applied only when HasAsset is true. Otherwise the copy gets no
              // primary site from it.
              case ApplicationSiteOption.Asset:
                if (HasAsset == true)
                {
                    NewApp.Asset.AssetKey = siteProp.Asset.AssetKey;
                    NewApp.BuildingFloor.FloorDetailKey = siteProp.BuildingFloor.FloorDetailKey;
                    NewApp.BuildingRoom.RoomDetailKey = siteProp.BuildingRoom.RoomDetailKey;
                    NewApp.LinearFromFeet = siteProp.LinearFromFeet;
                    NewApp.LinearFromMeters = siteProp.LinearFromMeters;
                    NewApp.LinearToFeet = siteProp.LinearToFeet;
                    NewApp.LinearToMeters = siteProp.LinearToMeters;
                }
                break;
            }


      NewApp.Location = oSourceApp.Location;
      // This call has no associated-only argument, unlike the overload above.
      result = oSourceApp.CopySites(NewApp, CDRProductFamily.Project, sPageValues.bCopySites);

      return result;
    }

    /// <summary>
    /// Copies the Project application applicants
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyProjectApplicants(ref IProjectApplication NewApp, IProjectApplication SourceApp)
    {
      // Adds a copy of each source applicant unless the new application already has one with the
      // same contact key and capacity.
      Result result = Result.Success;

      if (result.IsSuccess)
      {
        foreach (IApplicant Applicant in SourceApp.Applicants)
        {
          IApplicant oNewApplicant = (IApplicant)NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser);
          if (oNewApplicant != null)
          {
            oNewApplicant.CopyFrom(Applicant, false);
            bool found = false;
            foreach (IApplicant app in NewApp.Applicants)
            {
              if (app.Contact.ContactKey == oNewApplicant.Contact.ContactKey
                && app.Capacity == oNewApplicant.Capacity)
              {
                found = true;
                break;
              }
            }
            if (!found)
              NewApp.Applicants.Add(oNewApplicant);
          }
        }
      }
      return result;
    }

    private Result CopyProjectParentChildLink(ref IProjectApplication NewApp, IProjectApplication SourceApp)
    {
      // Links the source as parent and the new copy as child. The capacity code comes from
      // ebCapacity, which the cbCreateLink check box enables.
      Result result = Result.Success;

      IParentChildRelationship parentChildRel = (IParentChildRelationship)NewComponent("Welririx.CDR.Project.ParentChildRelationship");
      if (parentChildRel != null)
      {
        parentChildRel.ParentApplication.ProjectApplicationKey = SourceApp.ProjectApplicationKey;
        parentChildRel.ChildApplication.ProjectApplicationKey = NewApp.ProjectApplicationKey;
        parentChildRel.Capacity.Code = (string)GetControlValue("ebCapacity");
        parentChildRel.Capacity.Load();
        result = parentChildRel.AddParentChildRelationship();
      }

      return result;
    }

    /// <summary>
    /// Copies the valuations
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyProjectValuations(ref IProjectApplication NewApp, IProjectApplication SourceApp)
    {
      // Copies each valuation line, then the valuation totals and building area.
      Result result = Result.Success;

      foreach (IValuation Valuation in SourceApp.Valuations)
      {
        IValuation oNewVal = (IValuation)NewComponent("Welririx.CDR.Project.Valuation", Context.CurrentUser);
        if (oNewVal != null)
        {
          oNewVal.CopyFrom(Valuation, false);
          NewApp.Valuations.Add(oNewVal);
        }
      }

      NewApp.CalculatedValuation = SourceApp.CalculatedValuation;
      NewApp.DeclaredValuation = SourceApp.DeclaredValuation;
      NewApp.BuildingArea = SourceApp.BuildingArea;
      NewApp.ActualValuation = SourceApp.ActualValuation;

      return result;
    }

    /// <summary>
    /// Copies the building application data
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyBuildingAppliationData(ref Welririx.CDR.Building.IBuildingApplication NewApp, IProjectApplication SourceApp, string sAppType)
    {
      // Building version of CopyProjectApplicationData. The filter codes are checked with the
      // Building product family, and the project-only fields are not copied.
      Result result = Result.Success;
      NewApp.NumberOfPages = SourceApp.NumberOfPages;
      NewApp.BuildingArea = SourceApp.BuildingArea;
      NewApp.Priority.Code = SourceApp.Priority.Code;
      //Work Type and Occupancy Type need to be copied with considiration - where the rules apply
      if (SourceApp.WorkType.Code.Trim() != "")
      {
        if (CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.ApplicationTypeWorkType, NewApp.ApplicationType.ApplicationType, SourceApp.WorkType.Code, CurrentUser))
        {
          NewApp.WorkType.Code = SourceApp.WorkType.Code;
        }
      }

      if (SourceApp.OccupancyType.Code.Trim() != "")
      {
        if (NewApp.WorkType.Code.Trim() != "")
        {
          if (NewApp.ApplicationType.ApplicationType.Trim() != "")
          {
            if (CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Building, NewApp.ApplicationType.ApplicationType, NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
            {
              NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
          }
          else
          {
            if (CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.WorkType, NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
            {
              NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
          }
        }
        else
        {
          if (CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.ApplicationTypeOccupancyType, NewApp.ApplicationType.ApplicationType, SourceApp.OccupancyType.Code, CurrentUser))
          {
            NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
          }
        }
      }

      NewApp.ApplicationType.ApplicationType = sAppType;
      result = NewApp.ApplicationType.Load();

      NewApp.ApplicationDateTime = DateTime.MinValue;
      NewApp.COOIssuedDateTime = DateTime.MinValue;
      NewApp.FinalizedDateTime = DateTime.MinValue;

      return result;
    }


    /// <summary>
    /// Copies the Project Address Data
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyBuildingAddressData(ref Welririx.CDR.Building.IBuildingApplication NewApp, IProjectApplication SourceApp, bool bAssociatedPropertiesOnly)
    {
      // Building version of the site copy. Location is copied, then the source's sites are copied
      // with the associated-only flag.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;
      NewApp.Location = SourceApp.Location;
      result = SourceApp.CopySites(NewApp, CDRProductFamily.Building, sPageValues.bCopySites, bAssociatedPropertiesOnly);

      return result;
    }


    private Result CopyBuildingAddressData(ref Welririx.CDR.Building.IBuildingApplication NewApp, IAssociatedProperty siteProp, IProjectApplication oSourceApp)
    {
      // Building version of the single-site copy. It blanks the same source fields, and asset
      // sites depend on HasAssetInBuilding.
      Result result = Result.Success;
      PageValues sPageValues = GroupAddSettings;

      oSourceApp.Address.AddressKey = 1;
      oSourceApp.Property.PropertyKey = 1;
      oSourceApp.Parcel.ParcelKey = 1;
      oSourceApp.Asset.AssetKey = 1;

      oSourceApp.BuildingFloor.Clear();
      oSourceApp.BuildingRoom.Clear();
      oSourceApp.LinearFromFeet = 0.0;
      oSourceApp.LinearFromMeters = 0.0;
      oSourceApp.LinearToFeet = 0.0;
      oSourceApp.LinearToMeters = 0.0;

      switch (siteProp.Type)
      {
        case ApplicationSiteOption.SiteAddress:
          NewApp.Address.AddressKey = siteProp.Address.AddressKey;
          break;

        case ApplicationSiteOption.PropertyInventory:
          NewApp.Property.PropertyKey = siteProp.Property.PropertyKey;
          break;

        case ApplicationSiteOption.Parcel:
          NewApp.Parcel.ParcelKey = siteProp.Parcel.ParcelKey;
          break;

        case ApplicationSiteOption.Asset:
          if (HasAssetInBuilding)
          {
            NewApp.Asset.AssetKey = siteProp.Asset.AssetKey;
            NewApp.BuildingFloor.FloorDetailKey = siteProp.BuildingFloor.FloorDetailKey;
            NewApp.BuildingRoom.RoomDetailKey = siteProp.BuildingRoom.RoomDetailKey;
            NewApp.LinearFromFeet = siteProp.LinearFromFeet;
            NewApp.LinearFromMeters = siteProp.LinearFromMeters;
            NewApp.LinearToFeet = siteProp.LinearToFeet;
            NewApp.LinearToMeters = siteProp.LinearToMeters;
          }
          break;
      }

      NewApp.Location = oSourceApp.Location;
      result = oSourceApp.CopySites(NewApp, CDRProductFamily.Building, sPageValues.bCopySites);

      return result;
    }

    /// <summary>        
    /// Copies the Building application applicants
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyBuildingApplicants(ref Welririx.CDR.Building.IBuildingApplication NewApp, IProjectApplication SourceApp)
    {
      // Copies each project applicant onto a new Building applicant with the same primary and
      // account-holder flags and contact. Types are mapped Builder, Contractor and
      // ResponsibleParty to the matching Building types, and other types are left at the default.
      Result result = Result.Success;

      if (result.IsSuccess)
      {
        foreach (IApplicant Applicant in SourceApp.Applicants)
        {
          Welririx.CDR.Building.IApplicant oNewApplicant = (Welririx.CDR.Building.IApplicant)NewComponent("Welririx.CDR.Building.Applicant", Context.CurrentUser);

          if (oNewApplicant != null)
          {
            oNewApplicant.IsPrimaryApplicant = Applicant.IsPrimaryApplicant;
            oNewApplicant.IsRespAccountHolder = Applicant.IsRespAccountHolder;
            oNewApplicant.Contact.CopyFrom(Applicant.Contact);
            if (Applicant.ApplicantType == ProjectApplicantType.Builder)
            {
              oNewApplicant.ApplicantType = BuildingApplicantType.Builder;
            }
            else if (Applicant.ApplicantType == ProjectApplicantType.Contractor)
            {
              oNewApplicant.ApplicantType = BuildingApplicantType.Contractor;
            }
            else if (Applicant.ApplicantType == ProjectApplicantType.ResponsibleParty)
            {
              oNewApplicant.ApplicantType = BuildingApplicantType.ResponsibleParty;
            }
            // Skips an applicant when the new application already has one with the same contact
            // key and capacity.
            bool found = false;
            foreach (Welririx.CDR.Building.IApplicant app in NewApp.Applicants)
            {
              if (app.Contact.ContactKey == oNewApplicant.Contact.ContactKey
                && app.Capacity == oNewApplicant.Capacity)
              {
                found = true;
                break;
              }
            }
            if (!found)
              NewApp.Applicants.Add(oNewApplicant);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Copy Application Details from Source Application to the new Application.
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyBuildingDetails(ref Welririx.CDR.Building.IBuildingApplication NewApp, IProjectApplication SourceApp)
    {
      Result result = Result.Success;

      // Copies the details key only when both applications have the same application type key.
      if (NewApp.ApplicationType.ApplicationTypeKey == SourceApp.ApplicationType.ApplicationTypeKey)
        NewApp.ApplicationDetails.ApplicationDetailKey = SourceApp.Details.ApplicationDetailKey;

      return result;
    }
    /// <summary>
    /// Copies the valuations
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="SourceApp"></param>
    /// <returns></returns>
    private Result CopyBuildingValuations(ref Welririx.CDR.Building.IBuildingApplication NewApp, IProjectApplication SourceApp)
    {
      Result result = Result.Success;

      // Copies each valuation's setup, area and calculated value. The totals are assigned inside
      // the loop, so a source with no valuations leaves the new totals unchanged.
      foreach (IValuation Valuation in SourceApp.Valuations)
      {
        Welririx.CDR.Building.IValuation oNewVal = (Welririx.CDR.Building.IValuation)NewComponent("Welririx.CDR.Building.Valuation", Context.CurrentUser);
        if (oNewVal != null)
        {
          oNewVal.ValuationSetup = Valuation.ValuationSetup;
          oNewVal.BuildingArea = Valuation.BuildingArea;
          oNewVal.CalculatedValuation = Valuation.CalculatedValuation;
          NewApp.Valuations.Add(oNewVal);
        }
        NewApp.CalculatedValuation = SourceApp.CalculatedValuation;
        NewApp.DeclaredValuation = SourceApp.DeclaredValuation;
        NewApp.BuildingArea = SourceApp.BuildingArea;
        NewApp.ActualValuation = SourceApp.ActualValuation;
      }
      return result;
    }    

    #endregion

    #region Group Related
    /// <summary>
    /// Creates a group
    /// </summary>
    /// <param name="iApplicationKey"></param>
    /// <param name="sGroupName"></param>
    /// <returns></returns>
    private Result CreateGroup(int iApplicationKey, string sGroupName)
    {
      // Links the given application key to an existing group found by name. It adds the link only
      // when the name resolves and CheckForDuplicate reports no existing link.
      Result result = Result.Success;
      int iAppGroupKey = 1;

      if (ValidateGroupName(sGroupName, out iAppGroupKey))
      {
        IApplicationGroupLink oAppGroupLink = (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
        if (oAppGroupLink != null)
        {
          oAppGroupLink.Application.ApplicationKey = iApplicationKey;
          oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
          if (!oAppGroupLink.CheckForDuplicate())
          {
            result = oAppGroupLink.AddApplicationGroupLink();
          }
        }
      }
      return result;
    }

	  /// <summary>
    /// Creates a group
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="sGroupName"></param>
    /// <returns></returns>
    private Result CreateGroup(IProjectApplication NewApp, string sGroupName)
    {
      // Same as above, using the application's Application key. The create methods pass the source
      // application here.
      Result result = Result.Success;
      int iAppGroupKey = 1;

      if (ValidateGroupName(sGroupName, out iAppGroupKey))
      {
        IApplicationGroupLink oAppGroupLink = (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
        if (oAppGroupLink != null)
        {
          oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
          oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
          if (!oAppGroupLink.CheckForDuplicate())
          {
            result += oAppGroupLink.AddApplicationGroupLink();
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Creates a link from the project having created the building to the source building application
    /// </summary>
    /// <param name="iBuildingKey"></param>
    /// <param name="iProjectKey"></param>
    /// <returns></returns>
    public Result CreateBuildingProjectLink(int iBuildingKey, int iProjectKey)
    {
      // Links a building application to a project. A copy of the link is loaded first, and the
      // link is added only on NoDataFound. After adding, the project moves to its next workflow
      // state.
      Result result = Result.Success;
      IProjectBuildingApplication oProjBldg = (IProjectBuildingApplication)NewComponent("Welririx.CDR.Project.ProjectBuildingApplication");
      IProjectApplication oProjApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication");
      Welririx.CDR.Building.IBuildingApplication oBldgApp = (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication", Context.CurrentUser);

      if (oProjApp != null && oBldgApp != null && oProjBldg != null)
      {
        //Set ProjApp.ProjApplicationKey = iProjectKey and load by key
        oProjApp.ProjectApplicationKey = iProjectKey;
        result = oProjApp.LoadByKey();
        if (result.IsSuccess)
        {
          //Set ProjBldgApp.ProjAppKey = ProjApp.ProjAppkey
          oProjBldg.ProjectApplication.ProjectApplicationKey = oProjApp.ProjectApplicationKey;
          //Set ProjBldgApp.BldgAppKey = iBuildingKey
          oProjBldg.BuildingApplication.BuildingApplicationKey = iBuildingKey;
        }
        //Check if the link exists between the source and new project
        IProjectBuildingApplication oProjLinkCheck = (IProjectBuildingApplication)NewComponent("Welririx.CDR.Project.ProjectBuildingApplication");
        if (oProjLinkCheck != null)
        {
          oProjLinkCheck.CopyFrom(oProjBldg);
          result = oProjLinkCheck.LoadByKey();

          //Add the link if one doesnt exist
          if (result.IsNoDataFound)
		  {
            result = oProjBldg.AddProjectBuilding();
			if (result.IsSuccess)
			{
			  result = oProjApp.ProcessNextState();
			}
          }
        }
      }

      return result;
    }

	/// <summary>
    /// Creates a group
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="sGroupName"></param>
    /// <returns></returns>
    private Result CreateGroupBuilding(Welririx.CDR.Building.IBuildingApplication NewApp, string sGroupName)
    {
      // Adds a new Building copy to the named group, unless the name is unknown or the link
      // already exists.
      Result result = Result.Success;
      int iAppGroupKey = 1;

      if (ValidateGroupName(sGroupName, out iAppGroupKey))
      {
        IApplicationGroupLink oAppGroupLink = (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
        if (oAppGroupLink != null)
        {
          oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
          oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
          if (!oAppGroupLink.CheckForDuplicate())
          {
            result = oAppGroupLink.AddApplicationGroupLink();
          }
        }
      }
      return result;
    }

	  /// <summary>
	  /// Creates a group
    /// </summary>
    /// <param name="NewApp"></param>
    /// <param name="sGroupName"></param>
    /// <returns></returns>
    private Result CreateGroupProject(IProjectApplication NewApp, string sGroupName)
    {
      // Adds a new Project copy to the named group, unless the name is unknown or the link already
      // exists.
      Result result = Result.Success;
      int iAppGroupKey = 1;

      if (ValidateGroupName(sGroupName, out iAppGroupKey))
      {
        IApplicationGroupLink oAppGroupLink = (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
        if (oAppGroupLink != null)
        {
          oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
          oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
          if (!oAppGroupLink.CheckForDuplicate())
          {
            result = oAppGroupLink.AddApplicationGroupLink();
          }
        }
      }
      return result;
    }
	#endregion

    #region Button Events
    /// <summary>
    /// Method called froma popup
    /// </summary>
    /// <returns></returns>
    public Result OnClose()
    {
      // Closes the view with true and no payload.
      Result result = Result.Success;
      result = CloseView(true, null);
      return result;
    }
	/// <summary>
	/// Method to diaply a message
	/// </summary>
	/// <param name="sMsgID"></param>
	/// <returns></returns>
    private Result DisplayMessage(string sMsgID)
    {
      // Shows a localized message only when the string table exists and a non-empty text loads.
      // Otherwise nothing is shown and the load's Result is returned.
      Result result = Result.Success;
      string sMsg = null;
      if (ServerApplication.Strings != null)
      {
        result = LoadLocalString(ref sMsg, sMsgID);
      }
      if (result.IsSuccess && sMsg != null && sMsg.Length > 0)
      {
        OpenMessageBox(sMsg);
      }
      return result;
    }
    #endregion

    #region Section For handling addition of Navigate to Search, select from grid, right click and specialized components

    /// <summary>
    /// Called when the user selects a site property from the grid, that has been chosen via the Navigate to Search applet.
    /// </summary>
    /// <param name="complist"></param>
    /// <returns></returns>
    public Result OnGroupSelectFromMapDrawer(ComponentList complist)
    {
      // Turns each map selection into a typed site by its runtime type: address, parcel, property
      // or asset. It then passes the site to OnSitePopupClosed, which numbers it, removes
      // duplicates and adds it. Components of other types are passed on with no type set.
      Result result = Result.Success;

      IDictionaryEnumerator idnRef = (IDictionaryEnumerator)complist.GetEnumerator();
      if (idnRef != null)
      {
        while (idnRef.MoveNext())
        {
          object[] args = new object[1];
          IComponent component = idnRef.Value as IComponent;
          IAssociatedProperty ap = NewComponent<IAssociatedProperty>();
          if (component != null)
          {
            if (component is IAddress)
            {
              ap.Address.AddressKey = ((IAddress)component).AddressKey;
              ap.Type = ApplicationSiteOption.SiteAddress;
            }
            else if (component is IParcel)
            {
              ap.Parcel.ParcelKey = ((IParcel)component).ParcelKey;
              ap.Type = ApplicationSiteOption.Parcel;
            }
            else if (component is IPropertyInformation)
            {
              ap.Property.PropertyKey = ((IPropertyInformation)component).PropertyKey;
              ap.Type = ApplicationSiteOption.PropertyInventory;
            }
            else if (component is IBaseAsset)
            {
              ap.Asset.AssetKey = ((IBaseAsset)component).AssetKey;
              ap.Type = ApplicationSiteOption.Asset;
            }
            args[0] = ap;
            // A selection from the map switches the page to EnterPrimarySites if needed, so the
            // selected sites become the entered list.
            if (complist.Count > 0)
            {
              //set site control to enter site
              string siteCtrl = GetControlValContaining<string>(GetDecoratedName("ddbSite"));
              if (siteCtrl != "EnterPrimarySites")
              {
                result += SetControlValue(GetDecoratedName("ddbSite"), "EnterPrimarySites");
                result += OnSelectSiteRule();
              }
            }
            OnSitePopupClosed(args);
          }
          else
          {
            OpenMessageBox("Unable to get Component from the CompList.");
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Called when items in the Geo Spatial Applet is clicked.
    /// </summary>
    /// <param name="complist"></param>
    /// <returns></returns>
    public Result OnGroupRemoveFromMapDrawer(ComponentList complist)
    {
      // Removes entered sites that match the map selections by type and key. Asset entries match
      // on AssetKey alone, so every floor, room or linear variant of that asset is removed.
      Result result = Result.Success;
      IAssociatedPropertyCollection propList = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);

      IDictionaryEnumerator idnRef = (IDictionaryEnumerator)complist.GetEnumerator();
      IAssociatedPropertyCollection removeList = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection");
      if (idnRef != null)
      {
        while (idnRef.MoveNext())
        {
          IComponent component = idnRef.Value as IComponent;

          if (component != null)
          {
            foreach (IAssociatedProperty prop in propList)
            {
              switch (prop.Type)
              {
                case ApplicationSiteOption.SiteAddress:
                  if (component is IAddress && prop.Address.AddressKey == ((IAddress)component).AddressKey)
                  {
                    removeList.Add(prop);
                  }
                  break;
                case ApplicationSiteOption.Parcel:
                  if (component is IParcel && prop.Parcel.ParcelKey == ((IParcel)component).ParcelKey)
                  {
                    removeList.Add(prop);
                  }
                  break;
                case ApplicationSiteOption.PropertyInventory:
                  if (component is IPropertyInformation && prop.Property.PropertyKey == ((IPropertyInformation)component).PropertyKey)
                  {
                    removeList.Add(prop);
                  }
                  break;
                case ApplicationSiteOption.Asset:
                  if (component is IBaseAsset && prop.Asset.AssetKey == ((IBaseAsset)component).AssetKey)
                  {
                    removeList.Add(prop);
                  }
                  break;
              }
            }
          }
          else
          {
            OpenMessageBox("Unable to get Project Application from the CompList.");
          }
          foreach (IAssociatedProperty prop in removeList)
          {
            //remove it from the list
            propList.Remove(prop);
          }
          result = RefreshAddressPropGrid();
        }
      }

      return result;
    }

    #endregion


    #region ContactSection
    /// <summary>
    /// Gets the current owners of an address, falling back to the owners of its parcels
    /// </summary>
    /// <param name="iAddressKey"></param>
    /// <param name="alContacts"></param>
    /// <param name="nPrimaryOwner"></param>
    /// <returns></returns>
    private Result GetAddressContactList(int iAddressKey, out ArrayList alContacts, out int nPrimaryOwner)
    {
      // Gets an address's current owners. When it has none, it falls back to the owners of each
      // linked parcel with a key above 1. The primary owner is the lowest primary key the parcels
      // report: parcels reporting 57 and 12 give 12. When the address itself has owners,
      // nPrimaryOwner stays 0.
      Result result = Result.Success;
      int iPrimaryOwnerTemp = 0;
      ArrayList alTemp = new ArrayList();
      alContacts = new ArrayList();
      Welririx.Property.IAddressContactLinkCollection oContactOwners = (Welririx.Property.IAddressContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.AddressContactLinkCollection", null, CurrentUser.UserInfo);
      if (oContactOwners != null)
      {
        oContactOwners.GetCurrentOwners(alContacts, iAddressKey);
      }

      if (alContacts.Count == 0)
      {
        Welririx.Property.IAddress Location = (Welririx.Property.IAddress)ServerApplication.NewComponent("Welririx.Property.Address", null, CurrentUser.UserInfo);
        Location.AddressKey = iAddressKey;
        Location.LoadByKey();
        foreach (Welririx.Property.IAddressParcelLink oAddressParcel in Location.AddressParcelLinks)
        {
          if (oAddressParcel.Parcel.ParcelKey > 1)
          {
            Welririx.Property.IParcelContactLinkCollection oContactParcel = (Welririx.Property.IParcelContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.ParcelContactLinkCollection", null, CurrentUser.UserInfo);
            if (oContactParcel != null)
            {
              iPrimaryOwnerTemp = 0;
              oContactParcel.GetCurrentOwners(alContacts, oAddressParcel.Parcel.ParcelKey, ref iPrimaryOwnerTemp);
              if (iPrimaryOwnerTemp > 1)
              {
                alTemp.Add(iPrimaryOwnerTemp);
              }
            }
          }
        }
      }
      nPrimaryOwner = 0;
      if (alTemp.Count > 0)
      {
        alTemp.Sort();
        nPrimaryOwner = (int)alTemp[0];
      }

      return result;
    }

    /// <summary>
    /// Reverse of the address lookup. It uses the parcel's owners, or else the owners of each
    /// linked address with a key above 1. Only the parcel query can set nPrimaryOwner.
    /// </summary>
    private Result GetParcelContactList(int iParcelKey, out ArrayList alContacts, out int nPrimaryOwner)
    {
      Result result = Result.Success;
      alContacts = new ArrayList();
      nPrimaryOwner = 0;

      Welririx.Property.IParcelContactLinkCollection oContactParcel = (Welririx.Property.IParcelContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.ParcelContactLinkCollection", null, CurrentUser.UserInfo);
      if (oContactParcel != null)
      {
        oContactParcel.GetCurrentOwners(alContacts, iParcelKey, ref nPrimaryOwner);
      }
      if (alContacts.Count == 0)
      {
        Welririx.Property.IParcel oParcel = (Welririx.Property.IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, CurrentUser.UserInfo);
        oParcel.ParcelKey = iParcelKey;
        oParcel.LoadByKey();
        foreach (Welririx.Property.IAddressParcelLink oElm in oParcel.AddressParcelLinks)
        {
          if (oElm.Address.AddressKey > 1)
          {
            Welririx.Property.IAddressContactLinkCollection oContactAddress = (Welririx.Property.IAddressContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.AddressContactLinkCollection", null, CurrentUser.UserInfo);
            if (oContactAddress != null)
            {
              oContactAddress.GetCurrentOwners(alContacts, oElm.Address.AddressKey);
            }
          }
        }
      }
      return result;
    }

    private Result GetPropertyContactList(int iProperyKey, out ArrayList alContacts, out int nPrimaryOwner)
    {
      // Gets a property's current owners and primary owner. There is no fallback to other sites.
      Result result = Result.Success;
      alContacts = new ArrayList();
      nPrimaryOwner = 0;
      Welririx.Property.IPropertyInformationContactCollection oContactProperty = (Welririx.Property.IPropertyInformationContactCollection)ServerApplication.NewComponent("Welririx.Property.PropertyInformationContactCollection", null, CurrentUser.UserInfo);
      if (oContactProperty != null)
      {
        oContactProperty.GetCurrentOwners(alContacts, iProperyKey, ref nPrimaryOwner);
      }
      return result;
    }

    #endregion

    #region Section For Create Billing when app is flagged for that

    private Result SetAccount(Welririx.CDR.Building.IBuildingApplication oNewBldgApp, IProjectApplication oSourceProjApp)
    {
      // Picks a billing account for a new Building application. When applicants are copied or a
      // default applicant is chosen, the source's account is used if it has an identity key above
      // 1. Otherwise the owners of the new site are added as Contractor applicants.
      Result result = Result.Success;
      int iAccountKey = 1;

      PageValues sPageValues = GroupAddSettings;

      // If the user selected copy applicants- we need a billing account for either the source primary site
      // or the newbldg primary site
      if (sPageValues.bApplicants || (bIsDefaultApplicantSelected == true))
      {
        Welririx.Billing.IAccount oAcct = (Welririx.Billing.IAccount)ServerApplication.NewComponent("Welririx.Billing.Account", null, CurrentUser.UserInfo);
        oAcct.AccountKey = oSourceProjApp.Application.Account;
        result += oAcct.LoadByKey();

        if (result.IsSuccess)
        {
          // If we have a billing account on the source we need to put that account onto the new bldg app
          if (oAcct.Identity.IdentityKey > 1)
          {
            iAccountKey = oAcct.AccountKey;
          }
          else
          {
            result += CreateLocationAccount(oNewBldgApp, out iAccountKey);
          }
        }
      }
      else
      {
        //There is no billing account, no applicants copied- so locate contatcts on the new app
        //- primary site- add them as applicants as billing widget will filter out the actual account holder
        ArrayList alContacts;
        int iPrimaryOwner = 0;
        result += GetContactList(oNewBldgApp, out alContacts, out iPrimaryOwner);

        if (alContacts != null && alContacts.Count > 0)
        {
          bool bPrimaryApplicant = true;
          // Sorting puts repeated contact keys next to each other, so comparing with iLastContact
          // adds each contact once. Example: [5,3,5,9] with primary 9 becomes [3,5,5,9]. It adds 3
          // and 5 as non-primary, skips the second 5, and adds 9 as primary.
          alContacts.Sort();
          int iLastContact = 0;
          // With no known primary owner, the first contact added becomes primary. With one known,
          // only that contact is marked primary.
          if (iPrimaryOwner > 1)
          {
            bPrimaryApplicant = false;
          }
          foreach (int iCntKey in alContacts)
          {
            Welririx.CDR.Building.IApplicant oApp = (Welririx.CDR.Building.IApplicant)ServerApplication.NewComponent("Welririx.CDR.Building.Applicant", null, CurrentUser.UserInfo);

            if (iCntKey != iLastContact)
            {
              if (iPrimaryOwner > 1 && iPrimaryOwner == iCntKey)
              {
                bPrimaryApplicant = true;
              }

              Welririx.Resources.IContact oCnt = (Welririx.Resources.IContact)ServerApplication.NewComponent("Welririx.Resources.Contact", null, CurrentUser.UserInfo);
              if (oCnt != null && oApp != null)
              {
                oCnt.ContactKey = iCntKey;
                result += oCnt.LoadByKey();

                if (!result.IsNoDataFound)
                {
                  oApp.Contact.ContactKey = oCnt.ContactKey;
                  oApp.ApplicantType = BuildingApplicantType.Contractor;
                  oApp.EffectiveDate = Welririx.Core.ServerApplication.GetDateToday();
                  oApp.IsPrimaryApplicant = bPrimaryApplicant;
                }
              }

              if (result.IsSuccess)
              {
                oNewBldgApp.Applicants.Add(oApp);
                bPrimaryApplicant = false;
                iLastContact = iCntKey;
              }
            }
          }

          result += CreateLocationAccount(oNewBldgApp, out iAccountKey);
        }
      }

      // The account is replaced only by a real key above 1. A key of 1 leaves the application's
      // Account unchanged.
      if (iAccountKey > 1)
      {
        oNewBldgApp.Application.Account = iAccountKey;
      }

      return result;
    }


    /// <summary>
    /// For a given address, parcel, or property key - if no contact record match is found - then we create a billing account.
    /// </summary>
    /// <returns></returns>
    private Result CreateLocationAccount(Welririx.CDR.Building.IBuildingApplication oNewBldgApp, out int iAccountKey)
    {
      // Sets iAccountKey to 1 and returns success. Callers therefore treat the result as no
      // account and leave Account unchanged.
      Result result = Result.Success;
      iAccountKey = 1;

      return result;
    }

    /// <summary>
    /// For a given address, parcel or property key this method locates the contact list in the following heirarchry. Current Owners in the application are first - then current owner of an address - then
    /// current owner of a parcel. 
    /// </summary>
    /// <returns></returns>
    private Result GetContactList(Welririx.CDR.Building.IBuildingApplication oNewBldgApp, out ArrayList alContacts, out int nPrimaryOwner)
    {
      // Checks the new application's primary site in this order: address, parcel, property.
      // alContacts stays null when none of the keys is above 1, which is why callers check it for
      // null.
      Result result = Result.Success;
      alContacts = null;
      nPrimaryOwner = 0;

      if (oNewBldgApp.Address.AddressKey > 1)
      {
        result += GetAddressContactList(oNewBldgApp.Address.AddressKey, out alContacts, out nPrimaryOwner);
      }
      else if (oNewBldgApp.Parcel.ParcelKey > 1)
      {
        result += GetParcelContactList(oNewBldgApp.Parcel.ParcelKey, out alContacts, out nPrimaryOwner);
      }
      else if (oNewBldgApp.Property.PropertyKey > 1)
      {
        result += GetPropertyContactList(oNewBldgApp.Property.PropertyKey, out alContacts, out nPrimaryOwner);
      }

      return result;
    }
    /// <summary>
    /// Project version of SetAccount with the same account choice. Contacts become Project
    /// Contractor applicants.
    /// </summary>
    private Result SetAccount(IProjectApplication oNewProjApp, IProjectApplication oSourceProjApp)
    {
      Result result = Result.Success;
      int iAccountKey = 1;
      PageValues sPageValues = GroupAddSettings;

      // If the user selected copy applicants- we need a billing account for either the source primary site
      // or the newbldg primary site
      if (sPageValues.bApplicants || (bIsDefaultApplicantSelected == true))
      {
        Welririx.Billing.IAccount oAcct = (Welririx.Billing.IAccount)ServerApplication.NewComponent("Welririx.Billing.Account", null, CurrentUser.UserInfo);
        oAcct.AccountKey = oSourceProjApp.Application.Account;
        result += oAcct.LoadByKey();

        if (result.IsSuccess)
        {
          // If we have a billing account on the source we need to put that account onto the new bldg app
          if (oAcct.Identity.IdentityKey > 1)
          {
            iAccountKey = oAcct.AccountKey;
          }
          else
          {
            result += CreateLocationAccount(oNewProjApp, out iAccountKey);
          }
        }
      }
      else
      {
        //There is no billing account, no applicants copied- so locate contatcts on the new app
        //- primary site- add them as applicants as billing widget will filter out the actual account holder
        ArrayList alContacts;
        int iPrimaryOwner = 0;
        result += GetContactList(oNewProjApp, out alContacts, out iPrimaryOwner);

        if (alContacts != null && alContacts.Count > 0)
        {
          bool bPrimaryApplicant = true;
          alContacts.Sort();
          int iLastContact = 0;
          if (iPrimaryOwner > 1)
          {
            bPrimaryApplicant = false;
          }
          foreach (int iCntKey in alContacts)
          {
            IApplicant oApp = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, CurrentUser.UserInfo);

            if (iCntKey != iLastContact)
            {
              if (iPrimaryOwner > 1 && iPrimaryOwner == iCntKey)
              {
                bPrimaryApplicant = true;
              }

              Welririx.Resources.IContact oCnt = (Welririx.Resources.IContact)ServerApplication.NewComponent("Welririx.Resources.Contact", null, CurrentUser.UserInfo);
              if (oCnt != null && oApp != null)
              {
                oCnt.ContactKey = iCntKey;
                result += oCnt.LoadByKey();

                if (!result.IsNoDataFound)
                {
                  oApp.Contact.ContactKey = oCnt.ContactKey;
                  oApp.ApplicantType = ProjectApplicantType.Contractor;                               
                  oApp.EffectiveDate = Welririx.Core.ServerApplication.GetDateToday();
                  oApp.IsPrimaryApplicant = bPrimaryApplicant;
                }
              }

              if (result.IsSuccess)
              {
                oNewProjApp.Applicants.Add(oApp);
                bPrimaryApplicant = false;
                iLastContact = iCntKey;
              }
            }
          }
          result += CreateLocationAccount(oNewProjApp, out iAccountKey);
        }
      }

      if (iAccountKey > 1)
      {
        oNewProjApp.Application.Account = iAccountKey;
      }

      return result;
    }


    /// <summary>
    /// For a given address, parcel, or property key - if no contact record match is found - then we create a billing account.
    /// </summary>
    /// <returns></returns>
    private Result CreateLocationAccount(IProjectApplication oNewProjApp, out int iAccountKey)
    {
      // Project version. It sets iAccountKey to 1 and returns success.
      Result result = Result.Success;
      iAccountKey = 1;

      return result;
    }

    /// <summary>
    /// For a given address, parcel or property key this method locates the contact list in the following heirarchry. Current Owners in the application are first - then current owner of an address - then
    /// current owner of a parcel. 
    /// </summary>
    /// <returns></returns>
    private Result GetContactList(IProjectApplication oNewProjApp, out ArrayList alContacts, out int nPrimaryOwner)
    {
      // Project version of GetContactList, with the same order: address, parcel, property.
      Result result = Result.Success;
      alContacts = null;
      nPrimaryOwner = 0;

      if (oNewProjApp.Address.AddressKey > 1)
      {
        result += GetAddressContactList(oNewProjApp.Address.AddressKey, out alContacts, out nPrimaryOwner);
      }
      else if (oNewProjApp.Parcel.ParcelKey > 1)
      {
        result += GetParcelContactList(oNewProjApp.Parcel.ParcelKey, out alContacts, out nPrimaryOwner);
      }
      else if (oNewProjApp.Property.PropertyKey > 1)
      {
        result += GetPropertyContactList(oNewProjApp.Property.PropertyKey, out alContacts, out nPrimaryOwner);
      }

      return result;
    }


    #endregion

    #region Event Hanlders

    /// <summary>
    /// Sets a value to a check box control
    /// </summary>
    /// <param name="srcId"></param>
    /// <param name="bChecked"></param>
    private void SetCheckBoxValue(string srcId, bool bChecked)
    {
      // Maps a check box ID to its PageValues flag. Unknown IDs are ignored, and nothing changes
      // when PageValues is missing from state. Note that cbAssociated sets bCopySites.
      PageValues sPageValues = GroupAddSettings;
      if (sPageValues != null)
      {
        switch (srcId)
        {
          case "cbCreateAsGroup":
            sPageValues.bCreateAsGroup = bChecked;
            break;

          case "cbCreateLink":
            sPageValues.bLinkToSource = bChecked;
            break;

          case "cbApData":
            sPageValues.bApplicationData = bChecked;
            break;

          case "cbApplicants":
            sPageValues.bApplicants = bChecked;
            break;

          case "cbAttachments":
            sPageValues.bAttachments = bChecked;
            break;

          case "cbBonds":
            sPageValues.bBonds = bChecked;
            break;

          case "cbDetails":
            sPageValues.bDetails = bChecked;
            break;

          case "cbPlanCond":
            sPageValues.bPlanningConditions = bChecked;
            break;

          case "cbParentChild":
            sPageValues.bParentChild = bChecked;
            break;

          case "cbBuilding":
            sPageValues.bBuilding = bChecked;
            break;

          case "cbPlanning":
            sPageValues.bPlanning = bChecked;
            break;

          case "cbCase":
            sPageValues.bCase = bChecked;
            break;

          case "cbPlanCopies":
            sPageValues.bPlanCopies = bChecked;
            break;

          case "cbValuations":
            sPageValues.bValuations = bChecked;
            break;

          case "cbModelHomes":
            sPageValues.bModelHomes = bChecked;
            break;

          case "cbAssociated":
            sPageValues.bCopySites = bChecked;
            break;

          case "cbLicense":
            sPageValues.bLicense = bChecked;
            break;

          case "cbUse":
            sPageValues.bUse = bChecked;
            break;

          case "cbTradeLicense":
            sPageValues.bTradeLicense = bChecked;
            break;
        }
      }
    }

    /// <summary>
    /// Called when the check box is checked
    /// </summary>
    /// <returns></returns>
    public Result OnSelectCheckBox()
    {
      Result result = Result.Success;
      // VContext.SourceID names the check box that fired. Checking cbCreateLink also enables the
      // capacity box that CopyProjectParentChildLink reads.
      SetCheckBoxValue(VContext.SourceID, true);

      if (VContext.SourceID == "cbCreateLink")
      {
        result += Page.AddCommand(new CmdSetControlAttribute("ebCapacity", "enabled", true));
      }
      return result;
    }

    /// <summary>
    /// Called when the check box is unchecked
    /// </summary>
    /// <returns></returns>
    public Result OnDeSelectCheckBox()
    {
      Result result = Result.Success;
      // Unchecking cbCreateLink disables the capacity box and blanks it, so a stale capacity is
      // not used later.
      SetCheckBoxValue(VContext.SourceID, false);

      if (VContext.SourceID == "cbCreateLink")
      {
        result += Page.AddCommand(new CmdSetControlAttribute("ebCapacity", "enabled", false));
        SetControlValue("ebCapacity", "");
      }
      return result;
    }
    #endregion 

    #region Applicant
    public Result OnApplicantModalClose()
    {
      // Returns to the main page and resets the applicant view. The modal closes with false, so no
      // create runs.
      CurrentPage = "ProjBulkAdd.aspx";
      this.SaveStateValue("CurrentSwap", "ProjContractor.ascx");
      return this.CloseView(false);
    }

    protected override Result CheckContinue()
    {
      // The base class's continue step saves the applicant modal.
      Result result = Result.Success;
      result = OnProjApplicantEditSave();

      return result;
    }

    /// <summary>
    /// Accepts the values to save the Account
    /// </summary>
    /// <returns></returns>
    public Result OnProjApplicantEditSave()
    {
      // The flag is set before validation. If validation fails, the modal stays open with the flag
      // already true. OnCreateApplicationGroup resets it after each attempt.
      Result result = Result.Success;
      bIsDefaultApplicantSelected = true;

      if (ValidatePageControls())
      {
        result = CallContactOnClose();
        // A warning keeps the modal open. Only a clean success closes it and calls
        // OnCreateApplicationGroup again.
        if (result.IsSuccess && result.Severity != ResultSeverity.Warning)
        {
          CurrentPage = "ProjBulkAdd.aspx";
          result = CloseModalView("OnCreateApplicationGroup");
        }
      }

      return result;
    }

    /// <summary>
    /// Calls the contact-on-close method
    /// </summary>
    /// <returns></returns>
    private Result CallContactOnClose()
    {
      // Checks the child applets, then puts the applicant back under the same CompList ID. After
      // that, the contact applet loads the applicant's contact key.
      Result result = Result.Success;
      ICommonApplicant oApp = CompList.GetById<ICommonApplicant>(m_Applicant);

      result = ValidateChildApplets();

      if (oApp != null && result.IsSuccess)
      {
        VisualDelegate childApplet = FindChild("Welririx.Resources.ContactControlApplet");
        if (childApplet != null)
        {
          CompList.RemoveByID(m_Applicant);
          CompList.Add(oApp, m_Applicant);
          result = CallChildApplet(childApplet, "LoadContact", oApp.Contact.ContactKey);
        }
      }

      return result;
    }
    #endregion
  }
}
