/*
 * Drives a lookup popup that searches project applications and lets the user fill its search
 * fields through further popups. The InitView overloads store mode flags in applet state and may
 * seed an application-number filter from the control that opened the popup or from an explicit
 * number. They then hand the popup's .ascx to the base search applet. PerformSearch reads those
 * flags and the current control values and builds one query, or a UNION of two, from applicant,
 * location, asset, expiry, model, subdivision and status-permission criteria. Each field popup
 * saves the requesting control's ID in session under an instance-specific key before it opens a
 * child applet. The matching close handler reads that ID, removes it, and writes the chosen value
 * back.
 */
using System;
using System.Collections;
using System.Web;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.CDR;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
  {
  /// <summary>
  /// Applet for Project Application Popup Search functionality
  /// </summary>
  public class ProjApplicationsPopupApplet : Welririx.Search.SearchApplet
    {
    /// <summary>
    /// License name checked by HasAsset through HasPurchasedServerLicense.
    /// </summary>
    private const string m_Asset = "Asset Management";
    /// <summary>
    /// Only sets the default title; search state is established later by an InitView overload.
    /// </summary>
    public ProjApplicationsPopupApplet()
      {
      this.DefaultTitle = "Application Popup";
      }

    const string m_STATUS = "StatusCode";

    #region Properties

    /// <summary>
    /// Represents whether or not this customer has purchased the full Asset Management module.
    /// </summary>
    protected bool HasAsset
      {
      // Lazily computed and cached in applet state under "HasAsset". The first read loads the
      // Project template setup and stores the answer. Later reads return the stored value until
      // CleanUpStateSettings clears it.
      get
        {
        if (GetStateValue("HasAsset") == null)
          {
          Welririx.Core.Result result = Core.Result.Success;
          Welririx.CDR.ITemplateSetup templateSetup = this.NewComponent<ITemplateSetup>();
          templateSetup.CDRProductFamily = CDRProductFamily.Project;
          templateSetup.LoadByKey();
          // Both conditions must hold. For example, ShowAsset true without the purchased license
          // gives false.
          bool hasAsset = templateSetup.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);
          // Caching means the template setup is loaded at most once while the state value lives.
          this.SaveStateValue("HasAsset", hasAsset);
          return hasAsset;
          }
        // The unboxing cast relies on this key holding a bool, which both writers in this class
        // store.
        return (bool)GetStateValue("HasAsset");
        }
      set
        {
        // A value set here is returned by later reads without reloading the template setup.
        this.SaveStateValue("HasAsset", value);
        }
      }

    #endregion

    #region Method - LifeCycle

    /// <summary>
    /// After we load the applet, hide these controls that are no use for any non-asset customer
    /// </summary>
    /// <returns></returns>
    protected override Core.Result InitialLoad()
      {
      Welririx.Core.Result result = Core.Result.Success;
      // The base load runs first. Its result is what this method returns, because hiding the asset
      // control does not change it.
      result = base.InitialLoad();
      if (!HasAsset)
        {
        // The null check lets a layout without an "assetControl" control load without error.
        AssetControl assetGridControl = (AssetControl)this.FindControl("assetControl");
        if (assetGridControl != null)
          {
          assetGridControl.Visible = false;
          }
        }
      return result;
      }

    /// <summary>
    /// Where value being passed to filter the recordsets.
    /// </summary>
    /// <returns></returns>
    public override Core.Result InitView()
      {
      //Need to check if "Lookup Application" came from Model index otherwise reset.
      this.SaveStateValue("IsModelHome", false);

      // SourceID names the control that triggered the popup. Null, empty or a single space counts
      // as no source, so no filter is seeded.
      string Source = VContext.SourceID;
      Core.Data.DBOperativeCollection whereCollection = new Core.Data.DBOperativeCollection();

      // Example: if SourceID is "x" and ControlValues maps "x" to "A12", one LIKE filter on
      // ApplicationNumber with "A12" is added. If "x" maps to "   ", nothing is added.
      if (Source != null && Source.Length > 0 && !(Source == " "))
        {
        foreach (DictionaryEntry de in this.VContext.ControlValues)
          {
          if (de.Key.ToString() == Source)
            {
            string Val = de.Value.ToString();
            if (Val.Trim().Length > 0)
              {
              whereCollection.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, Val));
              }
            // The loop stops at the first key equal to the source, even when its value was blank.
            break;
            }
          }
        }

      // The where collection is passed to base only when a filter was actually built. Otherwise
      // the overload without criteria is used.
      if (whereCollection.Count > 0)
        {
        return base.InitView(true, PagePath + "/ProjApplicationsPopup.ascx", whereCollection);
        }
      else
        {
        return base.InitView(true, PagePath + "/ProjApplicationsPopup.ascx");
        }
      }

    /// <summary>
    /// Same flow as the parameterless InitView, but forwards the caller's modal flag to the base
    /// overloads.
    /// </summary>
    public Welririx.Core.Result InitView(bool modal)
      {
      //Need to check if "Lookup Application" came from Model index otherwise reset.
      this.SaveStateValue("IsModelHome", false);

      string Source = VContext.SourceID;
      Core.Data.DBOperativeCollection whereCollection = new Core.Data.DBOperativeCollection();

      if (Source != null && Source.Length > 0 && !(Source == " "))
        {
        foreach (DictionaryEntry de in this.VContext.ControlValues)
          {
          if (de.Key.ToString() == Source)
            {
            string Val = de.Value.ToString();
            if (Val.Trim().Length > 0)
              {
              whereCollection.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, Val));
              }
            break;
            }
          }
        }

      if (whereCollection.Count > 0)
        {
        return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx", whereCollection);
        }
      else
        {
        return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx");
        }
      }


    /// <summary>
    /// The stored code is later added by PerformSearch as an equality filter on SubDivision.Code.
    /// The rest of the setup is delegated to InitView(modal, bIsModelHome).
    /// </summary>
    public Welririx.Core.Result InitView(bool modal, bool bIsModelHome, string subDivisionCode)
        {
        this.SaveStateValue("SubdivisionCode", subDivisionCode);
        return InitView(modal, bIsModelHome);
        }




    /// <summary>
    /// Writes IsModelHome before delegating. Because InitView(modal, bIsModelHome) only writes that
    /// key when it is null, this explicit value is the one that sticks.
    /// </summary>
    public Welririx.Core.Result InitView(bool modal, bool bIsModelHome, bool bDisplayExpired)
      {
      this.SaveStateValue("IsModelHome", bIsModelHome);
      this.SaveStateValue("DisplayExpired", bDisplayExpired);
      return InitView(modal, bIsModelHome);
      }


    /// <summary>
    /// After this method IsModelHome is never null. Every InitView overload leaves it set, and
    /// PerformSearch depends on that because it unboxes the value without a null check.
    /// </summary>
    public Welririx.Core.Result InitView(bool modal, bool bIsModelHome)
      {
      // If InitView is exposed and we don't know if we picked "Open Project in Model" from Property or Space then
      // We need to default to Open Project from Plan Review
      if( GetStateValue("IsModelHome") == null)
        this.SaveStateValue("IsModelHome", bIsModelHome);

      string Source = VContext.SourceID;
      Core.Data.DBOperativeCollection whereCollection = new Core.Data.DBOperativeCollection();

      if (Source != null && Source.Length > 0 && !(Source == " "))
        {
        foreach (DictionaryEntry de in this.VContext.ControlValues)
          {
          if (de.Key.ToString() == Source)
            {
            // Despite the variable name, the value is matched against the application number,
            // exactly as in the other overloads.
            string addrKey = de.Value.ToString();
            if (addrKey.Trim().Length > 0)
              {
              whereCollection.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, addrKey));
              }
            break;
            }
          }
        }

      if (whereCollection.Count > 0)
        {
        return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx", whereCollection);
        }
      else
        {
        return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx");
        }
      }

    /// <summary>
    /// AppNo is added without the blank check used on the SourceID path, so this overload always
    /// searches with an application-number filter.
    /// </summary>
    public Welririx.Core.Result InitView(bool modal, string AppNo, bool bIsModelHome, bool bDisplayedExpired)
      {
      this.SaveStateValue("IsModelHome", bIsModelHome);
      this.SaveStateValue("DisplayExpired", bDisplayedExpired);

      Core.Data.DBOperativeCollection whereCollection = new Core.Data.DBOperativeCollection();
      whereCollection.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, AppNo));

      this.SaveStateValue("IsModelHome", bIsModelHome);
      return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx", whereCollection);

      }

    /// <summary>
    /// Forces IsModelHome to false but leaves any stored DisplayExpired as it was. If none is
    /// stored, PerformSearch defaults it to true.
    /// </summary>
    public Welririx.Core.Result InitView(bool modal, string AppNo)
      {
      Core.Data.DBOperativeCollection whereCollection = new Core.Data.DBOperativeCollection();
      whereCollection.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, AppNo));

      this.SaveStateValue("IsModelHome", false);
      return base.InitView(modal, true, PagePath + "/ProjApplicationsPopup.ascx", whereCollection);
      }

    /// <summary>
    /// Removes the mode flags, the subdivision filter, the cached HasAsset and any pending popup
    /// source, so the next use starts from defaults. Base cleanup runs last.
    /// </summary>
    protected override void CleanUpStateSettings()
      {
      this.ClearStateValue("IsModelHome");
      this.ClearStateValue("SubdivisionCode");
      // The pending popup source lives in session, not applet state, so it is removed separately.
      this.VContext.Session.Remove(SessionPopupSource);
      this.ClearStateValue("DisplayExpired");
      this.ClearStateValue("HasAsset");
      base.CleanUpStateSettings();
      }

    /// <summary>
    /// Clears all controls within the associated panel as well as clearing any searchresults
    /// </summary>
    /// <returns>Result object indicating whether or not the function succeeded</returns>
    public override Welririx.Core.Result ClearForm()
      {
      // Adds nothing of its own; clearing the form is left entirely to the base search applet.
      return base.ClearForm();
      }
    #endregion

    protected string SessionPopupSource
      {
      get
        {
        // Keying by InstanceId keeps one applet instance's pending popup source separate from
        // another in the same session.
        return this.VContext.InstanceId + "_SOURCE";
        }
      }

    #region parcel popup

    ///<summary> Method to invoke parcel popup applet. </summary>
    ///<returns> Result of invoking the command.</returns>
    public Core.Result OnParcelPopup()
      {
      Welririx.Core.Result result = Core.Result.Success;

      // Saved before the popup opens, so OnParcelPopupClosed knows which control to fill.
      this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
      // Opens a system search over parcels; the selection is delivered to OnParcelPopupClosed.
      result = this.SystemPopupSearch("Welririx.CDR.Project.ProjectApplication", "ProjectApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));
      return result;
      }

    /// <summary>
    /// Parcel popup closed set the value in the correct textbox
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public Core.Result OnParcelPopupClosed(params object[] info)
      {
      Welririx.Core.Result result = Core.Result.Success;

      // All four checks must pass; otherwise the handler does nothing and returns Success. A
      // missing session source, for example one already consumed, also makes it a no-op.
      if ((info != null) && (info.Length > 0) && (info[0] is GridState) && (this.VContext.Session[SessionPopupSource] != null))
        {
        string Source = this.VContext.Session[SessionPopupSource].ToString();
        // Removed at once, so a repeated close callback finds no source and writes nothing.
        this.VContext.Session.Remove(SessionPopupSource);

        GridState gridState = info[0] as GridState;
        if (gridState.SelectedKey != null)
          {
          Property.IParcel parcel = (Property.IParcel)this.NewComponent("Welririx.Property.Parcel", this.CurrentUser);
          if (parcel != null)
            {
            // The grid returns the parcel key. The parcel is loaded by that key so its ParcelID,
            // not the key, goes into the control.
            parcel.ParcelKey = (int)gridState.SelectedKey;
            result = parcel.LoadByKey();
            // A NoDataFound result leaves the control unchanged, and that result is returned to
            // the caller.
            if (result.IsSuccess && (!result.IsNoDataFound))
              {
              result = this.SetControlValue(Source, Converter.CastToString(parcel.ParcelID));
              }
            }
          }
        }
      return result;
      }
    #endregion


    #region property popup
    ///<summary> Method to invoke property popup applet. </summary>
    ///<returns> Result of invoking the command.</returns>
    public Core.Result OnPropertyPopup()
      {
      Welririx.Core.Result result = Core.Result.Success;

      Object[] oArgs = new Object[1];
      oArgs[0] = true;

      // Same hand-off as the parcel popup: the requesting control is remembered for
      // PropertyIDPopupClosed.
      this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
      result = this.CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), oArgs);

      return result;
      }

    /// <summary>
    /// Event that is called when the property id popup is closed.  This method will
    /// process the data and set the returned value in the control where the popup
    /// was invoked from.
    /// </summary>
    /// <param name="info"></param>
    /// <returns>Result object indicating whether or not the event was processed successfully</returns>
    public Core.Result PropertyIDPopupClosed(params object[] info)
      {
      Welririx.Core.Result result = Core.Result.Success;

      if ((info != null) && (info.Length > 0) && (info[0] is GridState) && (this.VContext.Session[SessionPopupSource] != null))
        {
        string Source = this.VContext.Session[SessionPopupSource].ToString();
        this.VContext.Session.Remove(SessionPopupSource);

        GridState gridState = info[0] as GridState;
        if (gridState.SelectedKey != null)
          {
          Property.IPropertyInformation prop = (Property.IPropertyInformation)this.NewComponent("Welririx.Property.PropertyInformation", this.CurrentUser);

          if (prop != null)
            {
            // The selected key is a property key. Loading the record lets the textual PropertyID
            // be written instead.
            prop.PropertyKey = (int)gridState.SelectedKey;
            result = prop.LoadByKey();

            if (result.IsSuccess && (!result.IsNoDataFound))
              {
              result = this.SetControlValue(Source, Converter.CastToString(prop.PropertyID));
              }
            }
          }
        }

      return result;
      }
    #endregion


    #region PerformSearch method
    /// <summary>
    /// Process search request, to build query based on search criteria.
    /// </summary>
    /// <param name="oWhere">Conditions to apply to the search</param>
    /// <param name="substitute"></param>
    /// <returns>Result of the search.</returns>
    protected override Welririx.Core.Result PerformSearch(Core.Data.DBOperativeCollection oWhere, bool substitute)
      {
      // Collects every criterion into oWhere plus side collections and registers the joined tables
      // on sqlBld. It then runs either one filtered search or a two-branch UNION, depending on
      // whether a linked-location search found criteria.
      Welririx.Core.Result result = Core.Result.Success;
      string Source = null;
      string Val = null;
      // Get view state value to see if we need to check for expired applications if we are opening this app in Model
      bool bDisplayExpired = true;
      // Defaults to true when no InitView overload stored a value, so expired applications are
      // hidden only when false was passed explicitly.
      if (GetStateValue("DisplayExpired") != null)
        {
        bDisplayExpired = (bool)GetStateValue("DisplayExpired");
        }
      // Distinct selection keeps an application from repeating once per matching row when
      // associated-location tables are joined.
      this.UseDistinctSelect = true;

      // Set only when location type is "Y" and some location criterion exists. It selects the
      // UNION path below.
      bool bIsAddrTabHavingCriteria = false;

      // The addrWhere, prclWhere, propWhere and assetWhere collections hold criteria against the
      // associated-location tables. The linkedAddrWhere, linkedPrclWhere1, linkedPropWhere1 and
      // floorWhere collections hold the matching criteria against the application's own columns
      // for the second UNION branch.
      Core.Data.DBOperativeCollection addrWhere = new Core.Data.DBOperativeCollection();
      Core.Data.DBOperativeCollection addrWhere1 = new Core.Data.DBOperativeCollection();
      Core.Data.DBOperativeCollection linkedAddrWhere = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection linkedPrclWhere = new Core.Data.DBOperativeCollection();
      Core.Data.DBOperativeCollection linkedPrclWhere1 = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection prclWhere = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection linkedPropWhere = new Core.Data.DBOperativeCollection();
      Core.Data.DBOperativeCollection linkedPropWhere1 = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection propWhere = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection assetWhere = new Core.Data.DBOperativeCollection();
      Core.Data.DBOperativeCollection assetWhere1 = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection floorWhere = new Core.Data.DBOperativeCollection();

      Core.Data.DBOperativeCollection unionWhere = new Core.Data.DBOperativeCollection();

      // The builder collects the tables to join and the ordering, and is handed to
      // base.PerformSearch.
      SqlBuilder sqlBld = new SqlBuilder(base.Context.CurrentUser.UsersDefaultProvider);

      // A null collection is replaced. Otherwise only the first operative is checked, and it is
      // dropped when its value is an empty string.
      if (oWhere == null)
        oWhere = new Core.Data.DBOperativeCollection();
      else if (oWhere.Count > 0 && oWhere[0].Value != null && oWhere[0].Value.ToString().Length == 0)
        oWhere.RemoveAt(0);

      if ((oWhere != null) && !bDisplayExpired)
        {
        Core.Data.DBOperativeCollection expireWhere = new Core.Data.DBOperativeCollection();
        // Not expired means ExpireDateTime is null or later than today. The two tests are nested
        // with OR inside and joined to the outer criteria with AND.
        expireWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ExpireDateTime", ComparisonOperator.IsNull, "null"));
        expireWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.ExpireDateTime", ComparisonOperator.GreaterThan, Core.ServerApplication.GetDateToday()));

        oWhere.Add(new Core.Data.IDOpNestCollection(expireWhere, Concatinator.OR, Concatinator.AND));
        }

      // Every control value is visited, and branches are chosen by the key's suffix.
      System.Collections.IDictionaryEnumerator enumerator = this.VContext.ControlValues.GetEnumerator();
      if (enumerator != null)
        {
        while (enumerator.MoveNext())
          {
          Source = enumerator.Key.ToString();

          // Fetch the user inputs here into above respective db operative collections.
          if (Source.EndsWith("ddbApplicantType"))
            {
            if (!String.IsNullOrWhiteSpace(enumerator.Value.ToString()))
              {
              // Enum.Parse throws for a value that is neither a member name nor a number. Only
              // Owner, Contractor and DesignPro add a filter; other members are ignored.
              ProjectApplicantType eApplicantType = (ProjectApplicantType)Enum.Parse(typeof(ProjectApplicantType), enumerator.Value.ToString());
              if (eApplicantType == ProjectApplicantType.Owner)
                oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.Equal, ProjectApplicantType.Owner));
              else if (eApplicantType == ProjectApplicantType.Contractor)
                oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.Equal, ProjectApplicantType.Contractor));
              else if (eApplicantType == ProjectApplicantType.DesignPro)
                oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.Equal, ProjectApplicantType.DesignPro));

              }
            }
          else if (Source.EndsWith("ddbLocationType"))
            {
            // Fetch the control value and set flag to select the filter query based on linked and main table
            Val = enumerator.Value.ToString();
            // Locate the address searchapplet control
            Welririx.UI.Web.VisualDelegate addrSearchchildDelegate = this.FindChild("Welririx.Property.AddressSearchApplet");
            // All location and asset criteria are gathered inside this branch, so they apply only
            // when a ddbLocationType control value is present.
            Welririx.UI.Web.VisualApplet addrSrchSearchApplet = null;
            if (addrSearchchildDelegate != null)
              {
              // The count before the child call shows whether the address applet contributed any
              // criteria.
              int whereCollIndex = addrWhere.Count;
              // Each step runs only while result is still successful, so an earlier failure skips
              // fetching the child applet.
              if (result.IsSuccess)
                result = GetAppletInstance(out addrSrchSearchApplet, new VisualContext(null, this.Page, null, addrSearchchildDelegate.AppletID, addrSearchchildDelegate.Moniker, this.VContext.Data));
              // The address child applet turns its own controls into criteria bound to
              // AssociatedProperties.Address.
              if (addrSrchSearchApplet != null && result.IsSuccess)
                result = addrSrchSearchApplet.GetSearchParams(this.VContext.ControlValues.GetEnumerator(), "CDR.Project", "ProjectApplication.AssociatedProperties.Address", null, addrWhere, null, false);

              // If there is any change in the added criteria to addrWhere then setup addrWhere and addrWhere1 for query
              // based on link and main tables
              if (addrWhere.Count > whereCollIndex)
                {
                // With "Y", the associated-address criteria are limited to linked locations. The
                // same address controls are read again against ProjectApplication.Address for the
                // UNION's second branch. Any other value limits them to rows flagged "N".
                if (Val.CompareTo("Y") == 0)
                  {
                  bIsAddrTabHavingCriteria = true;
                  // Building Query to search Address from Linked address table 
                  addrWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                  addrWhere1.Add(new Core.Data.IDOpNestCollection(addrWhere, Concatinator.AND, Concatinator.OR));

                  // Building Query to search Address from address table
                  result = addrSrchSearchApplet.GetSearchParams(this.VContext.ControlValues.GetEnumerator(), "CDR.Project", "ProjectApplication.Address", null, linkedAddrWhere, null, false);
                  sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.Address");

                  }
                else
                    addrWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));

                // The associated-address join is needed in both cases, because addrWhere
                // references it either way.
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Address");
                }
              }

            // Locate the parcel ID control value to add the search criteria 
            string ParcelID = (string)GetControlValueContaining("ebParcel");
            if (ParcelID != null && ParcelID.Length > 0)
              {
              prclWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Like, ParcelID));

              if (Val.CompareTo("Y") == 0)
                {
                bIsAddrTabHavingCriteria = true;
                // Building Query to search Parcel from Linked parcel table 
                prclWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                linkedPrclWhere.Add(new Core.Data.IDOpNestCollection(prclWhere, Concatinator.AND, Concatinator.OR));

                // Building Query to search Parcel from parcel table
                linkedPrclWhere1.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.Parcel.ParcelID", ComparisonOperator.Like, ParcelID));
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.Parcel");
                }
              else
                prclWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));

              // Joined whenever a parcel ID was entered, since prclWhere references this table in
              // both cases.
              sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel");
              }

            // Locate the Property ID control value to add the search criteria 
            string PropertyID = (string)GetControlValueContaining("ebProperty");
            // Same pattern as the parcel block, applied to the property ID and the property
            // tables.
            if (PropertyID != null && PropertyID.Length > 0)
              {
              propWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Like, PropertyID));

              if (Val.CompareTo("Y") == 0)
                {
                bIsAddrTabHavingCriteria = true;
                // Building Query to search Property from Linked table 
                propWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                linkedPropWhere.Add(new Core.Data.IDOpNestCollection(propWhere, Concatinator.AND, Concatinator.OR));

                // Building Query to search Property from  table
                linkedPropWhere1.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.Property.PropertyID", ComparisonOperator.Like, PropertyID));
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.Property");
                }
              else
                propWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));


              sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Property");
              }

            // Picks the asset control child by moniker prefix, excluding the NULL applet. If
            // several match, the last one wins. If none matches, an empty moniker is looked up.
            string AssetControlAppletMoniker = "";
            foreach (Welririx.UI.Web.VisualDelegate child in this.ChildDelegates)
              {
              if (child.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && child.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                {
                AssetControlAppletMoniker = (string)child.Moniker;
                }
              }
            // Locate the asset control applet using the moniker
            Welririx.UI.Web.VisualDelegate assetChildDelegate = this.FindChild(AssetControlAppletMoniker);
            Welririx.UI.Web.VisualApplet assetSearchApplet = null;
            if (assetChildDelegate != null)
              {
              // The count is used the same way as in the address block, to detect whether the
              // asset applet added criteria.
              int whereCollIndex = assetWhere.Count;
              if (result.IsSuccess)
                result = GetAppletInstance(out assetSearchApplet, new VisualContext(null, this.Page, null, assetChildDelegate.AppletID, assetChildDelegate.Moniker, this.VContext.Data));
              if (assetSearchApplet != null && result.IsSuccess)
                result = assetSearchApplet.GetSearchParams("CDR.Project", "ProjectApplication.AssociatedProperties", null, assetWhere, null, false);

              // If there is any change in the added criteria to assetWhere then setup assetWhere and assetWhere1 for query
              // based on link and main tables
              if (assetWhere.Count > whereCollIndex)
                {
                if (Val.CompareTo("Y") == 0)
                  {
                  bIsAddrTabHavingCriteria = true;
                  // Building Query to search Asset from Linked table 
                  assetWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                  assetWhere1.Add(new Core.Data.IDOpNestCollection(assetWhere, Concatinator.AND, Concatinator.OR));

                  // Building Query to search Asset from table
                  result = assetSearchApplet.GetSearchParams(this.VContext.ControlValues.GetEnumerator(), "CDR.Project", "ProjectApplication", null, floorWhere, null, false);
                  sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.Asset");

                  }
                else
                  assetWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));

                // Asset, asset type, floor and room tables are joined for both the application and
                // associated-location paths whenever asset criteria exist.
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Asset");
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.Asset.AssetType");

                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.BuildingFloor");
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.BuildingFloor");

                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.BuildingRoom");
                sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.BuildingRoom");
                }
              }
            }
          }
        }
      // Check if we are opening this between Project Model and other product process flows from Toolbar->Project(Go To)
      if (oWhere != null)
        {
        // In model-home mode, only applications whose key is above 1 and that have a model row
        // with a key above 1 are kept.
        if ((bool)GetStateValue("IsModelHome"))
          {
          // The free-form text supplies its own leading AND, because it is not combined by a
          // concatenator like the other operatives.
          oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project",
            "ProjectApplication.ProjectApplicationKey", ComparisonOperator.GreaterThan, 1));
          
          // Reason for using Free From is to apply "GreaterThan" operator and subquery.
          oWhere.Add(new Core.Data.IDOpFreeForm(" AND PROJAPPL.APPROJKEY IN (SELECT PROJMODEL.APPROJKEY FROM CDR_Project.PROJMODEL PROJMODEL WHERE PROJMODEL.PROJMODELKEY > 1)"));
          }

        // Set only by the InitView overload that takes a subdivision code.
        if (this.GetStateValue("SubdivisionCode") != null)
          oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project",
            "ProjectApplication.SubDivision.Code", ComparisonOperator.Equal,
            this.GetStateValue("SubdivisionCode")));

        // Each status code is tested against the permission path plus the code. For example, code
        // "X" checks ".../Lookup Applications/Status/X". Denied codes are excluded with NOT IN. A
        // failed load adds no restriction, and its result is overwritten by the search call below.
        IProjectStatusCodeCollection appStatusCollection = (IProjectStatusCodeCollection)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection", null, base.CurrentUser);
        if (appStatusCollection != null)
          {
          ArrayList restrictedStatuses = new ArrayList();
          string PermissionNode = "CDR/Project/Status Codes/Application/Lookup Applications/Status/";
          result = appStatusCollection.Load();
          if (result.IsSuccess)
            {
            foreach (IProjectStatusCode currCode in appStatusCollection)
              {
              if (!base.CurrentUser.HaveAccRight((PermissionNode + currCode.Code)))
                restrictedStatuses.Add(currCode.Code);
              }
            if (restrictedStatuses.Count > 0)
              oWhere.Add(new Core.Data.IDOperativeByCommonID("CDR.Project",
                "ProjectApplication.ProjectApplicationStatus.Code", ComparisonOperator.NotIn, restrictedStatuses));
            }
          }

        // The base application table is always joined, and results are ordered by application key.
        sqlBld.AddTableToQuery("CDR.Project", "ProjectApplication");

        sqlBld.AddOrderBy(new IDOperative("CDR.Project", "PROJAPPL.APPROJKEY"));
        // Based on the search flag provide a condition to search and set combine Union type and assign the query
        // to the parent where collection.
        if (bIsAddrTabHavingCriteria)
          {
          // Copy the oWhere to Unionwhere which will be used to combine query for link and main table search based on anyone 
          // search criteria values in the control of the source panel 

          foreach (Core.Data.IDOperative idOp in oWhere)
            unionWhere.Add(idOp);
          // Combined the additional search collection(s) to the oWhere 
          if (addrWhere.Count > 0)
            oWhere.Add(addrWhere);
          // Main-table criteria go only into unionWhere, the second SELECT; linked criteria are
          // added to oWhere, the first SELECT.
          if (linkedAddrWhere.Count > 0)
            unionWhere.Add(linkedAddrWhere);
          if (prclWhere.Count > 0)
            oWhere.Add(prclWhere);
          if (linkedPrclWhere1.Count > 0)
            unionWhere.Add(linkedPrclWhere1);
          if (propWhere.Count > 0)
            oWhere.Add(propWhere);
          if (linkedPropWhere1.Count > 0)
            unionWhere.Add(linkedPropWhere1);
          if (assetWhere.Count > 0)
            oWhere.Add(assetWhere);
          if (floorWhere.Count > 0)
            unionWhere.Add(floorWhere);

          // The two collections become the two SELECTs, combined by UNION with the same table
          // builder.
          ArrayList whereCollection = new ArrayList();
          whereCollection.Add(oWhere);
          whereCollection.Add(unionWhere);
          result = base.PerformSearch(whereCollection, sqlBld, UnionType.Union);
          }
        else
          {
          // Without linked criteria every location collection is limited to rows flagged "N" and
          // searched in a single query.
          if (addrWhere.Count > 0)
            oWhere.Add(addrWhere);
          if (prclWhere.Count > 0)
            oWhere.Add(prclWhere);
          if (propWhere.Count > 0)
            oWhere.Add(propWhere);
          if (assetWhere.Count > 0)
            oWhere.Add(assetWhere);
            

          result = base.PerformSearch(oWhere, false, sqlBld);
          }
        }

      return result;
      }

    #endregion

    #region Group popup
    /// <summary>
    /// On application group popup.
    /// </summary>
    /// <returns></returns>
    public Welririx.Core.Result OnGroupNamePopup()
      {
      // The current group name becomes the popup's preselection; a single space is treated as
      // empty.
      Welririx.Core.Result result = Core.Result.Success;
      string selectedGroupID = "";
      if (selectedGroupID != null)
        {
        selectedGroupID = base.GetControlValue(base.GetDecoratedName("ebGroupName")).ToString();
        if (selectedGroupID.CompareTo(" ") == 0)
          selectedGroupID = "";
        }

      // The popup is limited to the Project product family, and its result returns to
      // OnGroupClosePopup.
      result = base.CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupClosePopup), true, CDRProductFamily.Project, selectedGroupID);

      return result;
      }

    /// <summary>
    /// On application group popup close.
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public Welririx.Core.Result OnGroupClosePopup(params object[] val)
      {
      // Every cell of every selected row is examined. The key column and the name column are
      // handled independently, so both can be set from one row.
      Welririx.Core.Result result = Core.Result.Success;

      if ((val != null) && (val.Length > 0) && (val[0] is GridState))
        {
        GridState gridState = val[0] as GridState;

        if (gridState != null && gridState.SelectedRows.Count > 0)
          {
          foreach (GridState.GridRow row in gridState.SelectedRows)
            {
            foreach (GridState.GridCell cell in row.Cells)
              {
              if (cell.Column.ID != null)
                {
                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                  {
                  // Int32.Parse throws if the key cell is not numeric. Keys of 1 or less are not
                  // saved to ApGroupKey.
                  Int32 selectedGroupKey = Int32.Parse((cell.Value).ToString());
                  if (selectedGroupKey > 1)
                    this.SaveStateValue("ApGroupKey", selectedGroupKey);
                  }
                else if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                  {
                  // Unlike the other popups, this writes to the group name textbox rather than a
                  // saved session source.
                  base.SetControlValue(base.GetDecoratedName("ebGroupName"), (cell.Value).ToString());
                  }
                }
              }
            }
          }
        }

      return result;
      }
    #endregion

    #region Filter code popup
    /// <summary>
    /// Application type popup
    /// </summary>
    /// <returns></returns>
    public Welririx.Core.Result OnWorkTypePopup()
      {
      // Opens the filter-code popup for work types, passing the current application type as
      // context and the current work type as the current value.
      Welririx.Core.Result result = Core.Result.Success;
      this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
      result = base.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new
        EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.ApplicationWork,
          (string)base.GetControlValue(base.GetDecoratedName("ebApplType")),
          (string)base.GetControlValue(base.GetDecoratedName("ebWorkType")));
      return result;
      }

    /// <summary>
    /// Occupancy type popup
    /// </summary>
    /// <returns></returns>
    public Welririx.Core.Result OnOccupancyTypePopup()
      {
      // Works like OnWorkTypePopup, but for use codes: the work type is the context and the
      // occupancy type is the current value.
      Welririx.Core.Result result = Core.Result.Success;
      // Set the filter code popup
      this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
      result = base.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new
        EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.ApplicationUse,
          (string)base.GetControlValue(base.GetDecoratedName("ebWorkType")),
          (string)base.GetControlValue(base.GetDecoratedName("ebOccupancyType")));
      return result;
      }

    /// <summary>
    /// Event handler for the Filter Code popup
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public Welririx.Core.Result OnFilterCodePopupClosed(params object[] info)
      {
      // Unlike the grid-based handlers, any non-empty info is accepted. The first element's text
      // is written to the saved source control.
      Welririx.Core.Result result = Core.Result.Success;
      if (info != null && info.Length > 0)
        {
        string Source = (string)this.VContext.Session[SessionPopupSource];
        this.VContext.Session.Remove(SessionPopupSource);
        base.SetControlValue(Source, info[0].ToString());
        // Focus is queued back to the filled control through a page command.
        result = base.Page.AddCommand(new CmdSetFocus(Source));
        }
      return result;
      }
    #endregion

    #region Application Status Popup
    /// <summary>Popup Select from GridState.</summary>
    /// <param name="info">Grid state conatins user selection.</param>
    /// <returns>Result of setting the selected status.</returns>
    public Core.Result OnApplicationStatusPopupClose(params object[] info)
      {
      // Only the first selected row is read. The first cell bound to either status-code column is
      // written, and the loop then stops.
      Welririx.Core.Result result = Core.Result.Success;
      if ((info != null) && (info.Length > 0) && (info[0] is GridState) && (this.VContext.Session[SessionPopupSource] != null))
        {
        string Source = this.VContext.Session[SessionPopupSource].ToString();
        this.VContext.Session.Remove(SessionPopupSource);

        GridState gridState = info[0] as GridState;

        if (gridState.SelectedRows.Count > 0)
          {
          foreach (GridState.GridCell cell in gridState.SelectedRows[0].Cells)
            {
            if (cell.Column.ID != null)
              {
              if (cell.Column.Bind.CompareTo("ProjectStatusCode.Code") == 0 || cell.Column.Bind.CompareTo("StatusCodeLink.StatusCode.Code") == 0)
                {
                result = base.SetControlValue(Source, (cell.Value).ToString());
                break;
                }
              }
            }
          }
        }
      return result;
      }

    /// <summary>Opens Status Popup.</summary>
    /// <returns>Depending filtering.</returns>
    public Core.Result OnApplicationStatusPopup()
      {
      // The source is saved before either branch, and both popups return to
      // OnApplicationStatusPopupClose.
      Welririx.Core.Result result = Core.Result.Success;
      string sAppTypeCode = ((System.Object)this.GetControlValueContaining("ebApplType")).ToString();
      this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
      // With an application type entered, the status popup is filtered by that type. Otherwise a
      // system search over all project status codes is used.
      if (sAppTypeCode != null && sAppTypeCode.Length > 0)
        result = base.CallChildApplet("Welririx.CDR.Project.ProjStatusCodeAppPopupApplet", new EventDelegate(OnApplicationStatusPopupClose), true, sAppTypeCode, true);
      else
        result = base.SystemPopupSearch("Welririx.CDR.Project.ProjectStatus", "ProjectStatusCode.Code", new EventDelegate(OnApplicationStatusPopupClose));
      return result;
      }

    #endregion
    }
  }
