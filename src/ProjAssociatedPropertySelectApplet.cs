/*
 * Lets the user pick the site (address, parcel, property or asset) linked to a project
 * application, shown in a modal window and held in an IAssociatedProperty component in the
 * component list. A caller opens it through an InitView overload. That overload records in state
 * whether it is selecting or updating and whether the site is primary, sizes the window, and
 * decides from the template and the license whether the asset option is offered. InitialLoad then
 * picks the starting site type, adds the Asset drop-down item when allowed, and swaps in the
 * matching info user control. Changing the drop-down runs OnSelectSiteTypeRule, which retypes the
 * component and clears the data of the other site kinds. OnSiteSelect validates the choice and
 * closes the modal view, handing the component back. State values persist between requests and are
 * cleared in CleanUpStateSettings.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.CDR;
using Welririx.Property;
using Welririx.Core.Business;
using Welririx.Core.BusinessRules;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	///  Allows for the selection of a different site to associate to a project.
	///  License products required:  none.
	/// </summary>
    public class ProjAssociatedPropertySelectApplet : ChildVisualApplet
	{

        /// <summary>
        /// Update is set only by InitView(IAssociatedProperty), which supplies an existing site;
        /// otherwise the applet runs in Select mode.
        /// </summary>
        private enum UpdateMode
        {
            Update,         //update existing associated site
            Select          //Select from list to add a new associated site
        }

		/// <summary>
		/// Component-list ID of the project application component added in SetDefaultValues.
		/// </summary>
		private const string m_CDRPROJECT   = "ProjectApplication";
		/// <summary>
		/// License product name checked with HasPurchasedServerLicense before the asset site type
		/// can be offered.
		/// </summary>
		private const string m_Asset        = "Asset Management";
        /// <summary>
        /// Component-list ID of the associated-site component that every handler reads and edits.
        /// </summary>
        private const string m_ASSOCPROP = "AssociatedProperty";
        /// <summary>
        /// Stored as a nullable value, so a session with nothing saved yet reads as Select.
        /// </summary>
        private UpdateMode Mode
        {
            get { return GetStateValue<Nullable<UpdateMode>>("Mode") ?? UpdateMode.Select; }
            set { SaveStateValue("Mode", value); }
        }

        /// <summary>
        /// Defaults to false when no value has been saved; InitView sets it from its primarySite
        /// argument.
        /// </summary>
        private bool IsPrimary
        {
            get { return GetStateValue<Nullable<bool>>("IsPrimary") ?? false; }
            set { SaveStateValue("IsPrimary", value); }
        }

		/// <summary>
		///  UI State variable - Site Type (ddbSiteType).
		/// </summary>
		protected string siteType
		{
			// Holds the lower-cased ApplicationSiteOption name, such as "address", so it can be
			// compared directly with drop-down values and used by SwapInfoControl.
			get { return (string)GetStateValue("siteType"); }
			set { SaveStateValue("siteType", value); }
		}

		/// <summary>
		///  UI State variable - Has Asset.
		/// </summary>
		protected bool HasAsset
		{
			// InitView sets this flag, and InitialLoad reads it to decide whether to add the Asset
			// drop-down item.
			get { return (bool)GetStateValue("HasAsset"); }
			set { SaveStateValue("HasAsset", value); }
		}

        /// <summary>
        /// Set to true only when an existing asset site is being updated while the template hides
        /// assets, so the asset can be shown but not changed.
        /// </summary>
        protected bool DisableAssetControl
        {
            get { return GetStateValue<Nullable<bool>>("DisableAssetControl") ?? false; }
            set { SaveStateValue("DisableAssetControl", value); }
        }

        /// <summary>
        /// Created lazily: the first read stores a new blank component in state, and later reads
        /// return that stored object, so values copied into it persist between requests.
        /// </summary>
        protected IAssociatedProperty OriginalAsset
        {
            get
            {
                if (GetStateValue("OriginalAsset") == null)
                {
                    Result result = Result.Success;

                    IAssociatedProperty secondaryAsset = NewComponent<IAssociatedProperty>();
                    SaveStateValue("OriginalAsset", secondaryAsset);

                    return secondaryAsset;
                }
                else
                {
                    return GetStateValue("OriginalAsset") as IAssociatedProperty;
                }
            }
        }

        /// <summary>
        /// Sets the default values for a new applet session
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result oResult = Result.Success;

            // Base defaults run before this applet's components are built.
            oResult += base.SetDefaultValues();

            // With the list emptied, both components below are created fresh for each new session.
            CompList.Clear();


            if (CompList.GetByID(m_CDRPROJECT) == null)
            {
                // The project application processes its collections recursively, and so does its
                // inner Application; AutoLoad is turned off.
                IProjectApplication application = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, this.CurrentUser);
                if (application != null)
                {
                    application.ProcessCollectionsRecursively = true;
                    application.Application.ProcessCollectionsRecursively = true;
                    application.AutoLoad = false;
                    CompList.Add(application, m_CDRPROJECT);
                }
            }

            if (CompList.GetByID(m_ASSOCPROP) == null)
            {
                IAssociatedProperty property = NewComponent<IAssociatedProperty>();
                if (property != null)
                {
                    // A new site starts as an address, matching the default siteType chosen in
                    // InitialLoad.
                    property.Type = ApplicationSiteOption.ADDRESS;
                    CompList.Add(property, m_ASSOCPROP);
                }
            }
        
            return oResult;                
        }        

        /// <summary>
        /// Disables the asset control when the original asset may not be changed.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result oResult = Result.Success;

            // Locks the asset picker and shows a localized notice when InitView found an existing
            // asset site that the template would otherwise hide.
            if (this.DisableAssetControl)
            {
                // The asset control is found by its decorated name, while the label below is
                // looked up by its plain ID.
                AssetControl assetControl = (AssetControl)this.FindControl(this.GetDecoratedName("AssetControl1"));
                if (assetControl != null)
                    assetControl.AssetControlEnabled = false;

                Label label = (Label)FindControl("lbAssetDisable");
                if (label != null)
                    label.Text = LoadLocalString("AssetIsCurrentlyDisabled");
            }

            return oResult;
        }

		/// <summary>
		///  Sets up the site type and the info control for the view.
		/// </summary>
		protected override Result InitialLoad()
        {
			Result result = Result.Success;

            this.SetViewTabTitle("Select an Associated Site");

			// Default site type
            this.siteType = ApplicationSiteOption.ADDRESS.ToString().ToLower();

            // Only a non-primary update takes its type from the existing component; ASSET, PARCEL
            // and PROPERTY map to their lower-case names, and any other type stays "address".
            if (!this.IsPrimary && this.Mode == UpdateMode.Update)
            {
                IAssociatedProperty thisSite = this.CompList.GetById<IAssociatedProperty>(m_ASSOCPROP);
                switch (thisSite.Type)
                {
                    case ApplicationSiteOption.ASSET:
                        this.siteType = ApplicationSiteOption.ASSET.ToString().ToLower();
                        break;
                    case ApplicationSiteOption.PARCEL:
                        this.siteType = ApplicationSiteOption.PARCEL.ToString().ToLower();
                        break;
                    case ApplicationSiteOption.PROPERTY:
                        this.siteType = ApplicationSiteOption.PROPERTY.ToString().ToLower();
                        break;
                    default:
                        break;
                }
            }

			// The base load runs after siteType is chosen and before the drop-down is adjusted.
			result += base.InitialLoad();

			// Handle site selection rules
            if (this.HasAsset)
			{
				// The Asset item is added at run time, and only when HasAsset is set; its value
				// "asset" matches the lower-cased enum name used everywhere else.
				DropDownBox ddbSiteType	       = (DropDownBox) this.FindControl("ddbSiteType");
				DropDownItem ddiAsset	       = new DropDownItem();
				if ((ddbSiteType != null) && (ddiAsset != null)){
					ddiAsset.ID 			   = "ddiAsset";
					ddiAsset.Value			   = ApplicationSiteOption.ASSET.ToString().ToLower();
					ddiAsset.Text			   = "Asset";
					ddiAsset.Image			   = "";
					ddbSiteType.AddItem(ddiAsset);
				}
			}

			//Determine which info applet/user control to load based on value of ddbSiteType 
			result += SwapInfoControl();

            // Primary sites get the compact layout, but only if every earlier step succeeded.
            if (result.IsSuccess && this.IsPrimary)
                result = this.HideExtraFields();

			return result;
        }

		/// <summary>
		///  Called by other applets.
		/// </summary>
		public override Result InitView()
		{
			// Opens for a non-primary site in the project product family, keeping whatever Mode is
			// already in state.
			return this.InitView(false);
		}

        public Result InitView(IAssociatedProperty oAssociatedProperty)
        {
            // The caller's site replaces the default component, and Update mode makes InitialLoad
            // start on that site's type.
            CompList.RemoveByID(m_ASSOCPROP);
            CompList.Add(oAssociatedProperty, m_ASSOCPROP);
            this.Mode = UpdateMode.Update;

            return this.InitView(false);
        }

        public Result InitView(bool primarySite)
        {
            return this.InitView(primarySite, CDRProductFamily.PROJECT);
        }
        
		/// <summary>
		///  Called by other applets.
		/// </summary>
		public Result InitView(bool primarySite, CDRProductFamily prodfam)
        {
            Result oResult = Result.Success;

            this.IsPrimary = primarySite;
            string sViewTitle = "";

            // The title depends on mode: "select primary" or "select associated" when selecting,
            // "update associated" when updating.
            if (Mode == UpdateMode.Select)
                sViewTitle = primarySite ? this.LoadLocalString("SelectPrimary") : this.LoadLocalString("SelectAssociated");
            else
                sViewTitle = this.LoadLocalString("UpdateAssociated");

            // The window is 985 wide; its height drops from 503 to 291 for primary sites because
            // HideExtraFields hides the comment, relationship, status and date fields.
            int height = 503;
            if (primarySite)
            {
                height = 291;
            }

            oResult = OpenModalWindow(this.PagePath + "/ProjAssociatedPropertySelect.aspx",
                985, height, sViewTitle);            

			if (oResult.IsSuccess) 
			{
				// The template for the given product family decides whether assets are shown;
				// HasAsset starts false, so a failed template load leaves the Asset option off.
				ITemplateSetup oTemplate = (ITemplateSetup) this.NewComponent<ITemplateSetup>();
				oTemplate.CDRProductFamily = prodfam;
				HasAsset = false;
				oResult = oTemplate.LoadByKey();
				if (oResult.IsSuccess) 
				{
					//If Asset Management is not shown on Project Application Template, don't show it....
					HasAsset = false;
					// Without the asset license the option is never offered. With it, the option
					// appears when the template shows assets, or when updating a site that is
					// already an asset; in that second case the control is locked.
					if (this.CurrentUser.HasPurchasedServerLicense(m_Asset))
					{
                        if (oTemplate.ShowAsset == true)
                        {
                            HasAsset = true;
                        }
                        else if (this.Mode == UpdateMode.Update &&
                                 this.CompList.GetById<IAssociatedProperty>(m_ASSOCPROP).Type == ApplicationSiteOption.ASSET)
                        {
                            HasAsset = true;
                            DisableAssetControl = true;

                            IAssociatedProperty primaryAsset = this.CompList.GetById<IAssociatedProperty>(m_ASSOCPROP);
                            // Snapshots the current asset key, linear from/to values in feet and
                            // meters, and floor and room keys, so OnSelectSiteTypeRule can restore
                            // them if the user switches type and comes back to asset.
                            this.OriginalAsset.Asset.AssetKey = primaryAsset.Asset.AssetKey;
                            this.OriginalAsset.LinearFromFeet = primaryAsset.LinearFromFeet;
                            this.OriginalAsset.LinearFromMeters = primaryAsset.LinearFromMeters;
                            this.OriginalAsset.LinearToFeet = primaryAsset.LinearToFeet;
                            this.OriginalAsset.LinearToMeters = primaryAsset.LinearToMeters;
                            this.OriginalAsset.BuildingFloor.FloorDetailKey = primaryAsset.BuildingFloor.FloorDetailKey;
                            this.OriginalAsset.BuildingRoom.RoomDetailKey = primaryAsset.BuildingRoom.RoomDetailKey;
                        }
					}
				}
			}

			return oResult;
		}        
        
        /// <summary>
        /// Removes every state key this applet uses, so the next session starts in Select mode,
        /// non-primary, with a new OriginalAsset.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("siteType");
            this.ClearStateValue("HasAsset");
            this.ClearStateValue("Mode");
            this.ClearStateValue("IsPrimary");
            this.ClearStateValue("DisableAssetControl");
            this.ClearStateValue("OriginalAsset");
        }

		/// <summary>
		///  This method is called when the user selects a different site type from
		///  the DropDown Box. The UI is updated to show the selected site.
		/// </summary>
		public void OnSelectSiteTypeRule()
		{
			// Runs when the site-type drop-down changes. It sets the component's type and
			// siteType, then clears the data belonging to the other kinds of site.
			IAssociatedProperty oAssoc = (IAssociatedProperty)CompList.GetByID(m_ASSOCPROP);

			// The drop-down value is compared with lower-cased enum names, for example "parcel".
			string sType    = (string) GetControlValue("ddbSiteType");

			// Choosing address clears the parcel, property, asset, floor and room data and zeroes
			// all four linear measures.
			if (sType == ApplicationSiteOption.ADDRESS.ToString().ToLower())
			{		
                oAssoc.Type = ApplicationSiteOption.ADDRESS;
				siteType = ApplicationSiteOption.ADDRESS.ToString().ToLower();
                if (oAssoc != null)
                {
                    oAssoc.Parcel.Clear();
                    oAssoc.Property.Clear();
                    oAssoc.Asset.Clear();
                    oAssoc.BuildingFloor.Clear();
                    oAssoc.BuildingRoom.Clear();

                    oAssoc.LinearFromFeet = 0;
                    oAssoc.LinearFromMeters = 0;
                    oAssoc.LinearToFeet = 0;
                    oAssoc.LinearToMeters = 0;
                }
			}
			else if (sType == ApplicationSiteOption.PARCEL.ToString().ToLower())
			{
				// Choosing parcel also clears the address shown in the child address applet, not
				// only the component's Address.
				oAssoc.Type = ApplicationSiteOption.PARCEL;
				siteType = ApplicationSiteOption.PARCEL.ToString().ToLower();
                if (oAssoc != null)
                {
                    oAssoc.Address.Clear();
                    ClearChildAddress();
                    oAssoc.Property.Clear();
                    oAssoc.Asset.Clear();
                    oAssoc.BuildingFloor.Clear();
                    oAssoc.BuildingRoom.Clear();

                    oAssoc.LinearFromFeet = 0;
                    oAssoc.LinearFromMeters = 0;
                    oAssoc.LinearToFeet = 0;
                    oAssoc.LinearToMeters = 0;
                }
			}
			else if (sType == ApplicationSiteOption.PROPERTY.ToString().ToLower())
			{
                // Choosing property clears the parcel, the address (including the child applet),
                // the asset, floor, room and linear values.
                oAssoc.Type = ApplicationSiteOption.PROPERTY;
				siteType = ApplicationSiteOption.PROPERTY.ToString().ToLower();
                if (oAssoc != null)
                {
                    oAssoc.Parcel.Clear();
                    oAssoc.Address.Clear();
                    ClearChildAddress();
                    oAssoc.Asset.Clear();
                    oAssoc.BuildingFloor.Clear();
                    oAssoc.BuildingRoom.Clear();

                    oAssoc.LinearFromFeet = 0;
                    oAssoc.LinearFromMeters = 0;
                    oAssoc.LinearToFeet = 0;
                    oAssoc.LinearToMeters = 0;
                }
			}
			else if (sType == ApplicationSiteOption.ASSET.ToString().ToLower())
			{
                // Choosing asset keeps the floor, room and linear values, which belong to an asset
                // site.
                oAssoc.Type = ApplicationSiteOption.ASSET;
				siteType = ApplicationSiteOption.ASSET.ToString().ToLower();
                if (oAssoc != null)
                {
                    oAssoc.Parcel.Clear();
                    oAssoc.Address.Clear();
                    ClearChildAddress();
                    oAssoc.Property.Clear();

                    // When the asset is locked, the saved original values are copied back, so
                    // switching away and back to asset restores the site being updated.
                    if (this.DisableAssetControl)
                    {
                        oAssoc.Asset.AssetKey = this.OriginalAsset.Asset.AssetKey;
                        oAssoc.LinearFromFeet = this.OriginalAsset.LinearFromFeet;
                        oAssoc.LinearFromMeters = this.OriginalAsset.LinearFromMeters;
                        oAssoc.LinearToFeet = this.OriginalAsset.LinearToFeet;
                        oAssoc.LinearToMeters = this.OriginalAsset.LinearToMeters;
                        oAssoc.BuildingFloor.FloorDetailKey = this.OriginalAsset.BuildingFloor.FloorDetailKey;
                        oAssoc.BuildingRoom.RoomDetailKey = this.OriginalAsset.BuildingRoom.RoomDetailKey;
                    }
                }
			}

            // Shows the info control that matches the new type and resyncs the drop-down.
            this.SwapInfoControl();
		}

        /// <summary>
        /// Calls ClearAddress on the AddressFullApplet child if it is loaded; if no such child
        /// exists, it returns success without doing anything.
        /// </summary>
        private Result ClearChildAddress()
        {
            Result oResult = Result.Success;
            VisualDelegate childApplet = FindChild("Welririx.Property.AddressFullApplet");
            if (childApplet != null)
            {
                oResult = CallChildApplet(childApplet, "ClearAddress", false);
            }

            return oResult;
        }

        /// <summary>
        /// Loads the user control for siteType into the "ctlInfo" container. An unrecognised type
        /// leaves the current control in place and returns success, and the drop-down is always set
        /// back to siteType.
        /// </summary>
        private Result SwapInfoControl()
        {
            Result oResult = Result.Success;

            if (siteType == ApplicationSiteOption.PROPERTY.ToString().ToLower())
            {
                oResult = this.SwapView("ctlInfo", this.PagePath + "/ProjSelectProperty.ascx");
            }
            else if (siteType == ApplicationSiteOption.ADDRESS.ToString().ToLower())
            {
                oResult = this.SwapView("ctlInfo", this.PagePath + "/ProjSelectAddress.ascx");
            }
            else if (siteType == ApplicationSiteOption.PARCEL.ToString().ToLower())
            {
                oResult = this.SwapView("ctlInfo", this.PagePath + "/ProjSelectParcel.ascx");
            }
            else if (siteType == ApplicationSiteOption.ASSET.ToString().ToLower())
            {
                oResult = this.SwapView("ctlInfo", this.PagePath + "/ProjSelectAsset.ascx");
            }

            this.SetControlValue("ddbSiteType", siteType);

			return oResult;
		}

		/// <summary>
		///  Handles clicks for the Site Select Button (btnSelect).
		/// </summary>
		public Result OnSiteSelect()
		{
			Result result = Result.Success;
			//initialize validation
			string retMessage = "Site Required";

			string sType    = (string) GetControlValue("ddbSiteType");

            // Only the address and asset types validate their child applets; parcel and property
            // are checked below by their ID fields.
            if (sType.Equals("address") || sType.Equals("asset"))
			{
				result = this.ValidateChildApplets();
			}

			Result oResult = Result.Success;

            IAssociatedProperty oAssoc = this.CompList.GetById<IAssociatedProperty>(m_ASSOCPROP);

            // The type-specific checks run only if child validation passed without an error, the
            // component exists, and the page controls are valid.
            if (result.IsSuccess && oAssoc != null && this.ValidatePageControls() && result.Severity != ResultSeverity.ERROR)
			{
                bool isValid = false;
				switch (oAssoc.Type)
				{
                    case ApplicationSiteOption.ADDRESS:
                        // An address counts as chosen only when its key is above the default key;
                        // a key equal to the default gives the AddressRequired message.
                        if (oAssoc.Address.AddressKey > Database.m_iDEFAULT_KEY)
                        {
                            isValid = true;
                            oAssoc.Parcel.Clear();
                            oAssoc.Property.Clear();
                            oAssoc.Asset.Clear();
                            oAssoc.BuildingFloor.Clear();
                            oAssoc.BuildingRoom.Clear();

                            oAssoc.LinearFromFeet = 0;
                            oAssoc.LinearFromMeters = 0;
                            oAssoc.LinearToFeet = 0;
                            oAssoc.LinearToMeters = 0;
                        }
                        else
                            retMessage = this.LoadLocalString("AddressRequired");
                        break;
                    case ApplicationSiteOption.ASSET:
                        // An asset selection keeps its floor, room and linear values and clears
                        // only the parcel, property and address.
                        if (oAssoc.Asset.AssetKey > Database.m_iDEFAULT_KEY)
                        {
                            isValid = true;
                            oAssoc.Parcel.Clear();
                            oAssoc.Property.Clear();
                            oAssoc.Address.Clear();
                        }
                        else
                            retMessage = this.LoadLocalString("AssetRequired");
                        break;
                    case ApplicationSiteOption.PARCEL:
                        // A parcel is valid when its trimmed ParcelID is not empty; an ID of "  "
                        // trims to "" and fails with ParcelRequired.
                        if (!String.IsNullOrEmpty(oAssoc.Parcel.ParcelID.Trim()))
                        {
                            isValid = true;
                            oAssoc.Property.Clear();
                            oAssoc.Address.Clear();
                            oAssoc.Asset.Clear();
                            oAssoc.BuildingFloor.Clear();
                            oAssoc.BuildingRoom.Clear();

                            oAssoc.LinearFromFeet = 0;
                            oAssoc.LinearFromMeters = 0;
                            oAssoc.LinearToFeet = 0;
                            oAssoc.LinearToMeters = 0;
                        }
                        else
                            retMessage = this.LoadLocalString("ParcelRequired");
                        break;
                    case ApplicationSiteOption.PROPERTY:
                        // A property is checked the same way through its trimmed PropertyID.
                        if (!String.IsNullOrEmpty(oAssoc.Property.PropertyID.Trim()))
                        {
                            isValid = true;
                            oAssoc.Parcel.Clear();
                            oAssoc.Address.Clear();
                            oAssoc.Asset.Clear();
                            oAssoc.BuildingFloor.Clear();
                            oAssoc.BuildingRoom.Clear();

                            oAssoc.LinearFromFeet = 0;
                            oAssoc.LinearFromMeters = 0;
                            oAssoc.LinearToFeet = 0;
                            oAssoc.LinearToMeters = 0;
                        }
                        else
                            retMessage = this.LoadLocalString("PropertyRequired");
                        break;
				}

				// A valid site closes the modal and returns the component to the caller. Otherwise
				// the message is shown on the drop-down and the method returns success with the
				// view still open.
				if (isValid)
				{
                    oResult = CloseModalView(true, oAssoc);
				}
				else 
				{
					this.SetValidationMessage("ddbSiteType", retMessage);
				}
			}

			return oResult;
		}

        /// <summary>
        /// User has decided to cancel action, close view.
        /// </summary>
        public Result OnSiteClosed()
        {
            // Closes without passing back a site.
            return CloseModalView(true);
        }

        /// <summary>
        /// Shows/opens the search property ID modal window.
        /// </summary>
        public Result PropertyIDPopupSearch()
        {
            Result result = Result.Success;
         
            // Opens the property search popup with the argument true; when it closes,
            // PropertyIDPopupClosed receives the selection.
            result = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(this.PropertyIDPopupClosed), new object[] {true});

            return result;
        }

        public Result PropertyIDPopupClosed(params object[] val)
        {
            Result result = Result.Success;
            IAssociatedProperty oAssoc = this.CompList.GetById<IAssociatedProperty>(m_ASSOCPROP);
            
            // The key is reset first, so a cancelled popup, no arguments, or a "null" argument
            // leaves no property selected.
            oAssoc.Property.PropertyKey = Database.m_iDEFAULT_KEY;
            if (val != null && val.Length > 0 && val[0].ToString() != "null")
            {
                // The popup returns its grid state; the selected row key becomes the property key,
                // and the property is loaded only if that key is above the default key.
                int id = (int)((GridState)val[0]).SelectedKey;

                if (id > Database.m_iDEFAULT_KEY)
                {
                    oAssoc.Property.PropertyKey = id;
                    result = oAssoc.Property.LoadByKey();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the compact primary-site layout. The Save button stops validating page controls,
        /// the group box shrinks to 38 pixels, and the info control moves up to 37 pixels. The
        /// comments, relationship, status, start and end fields are hidden, and any control that is
        /// not found is skipped.
        /// </summary>
        private Result HideExtraFields()
        {
            Result oResult = Result.Success;

            Button btn = this.FindControl<Button>("btnSave");
            if (btn != null)
                btn.ValidatesPageControls = false;

            GroupBox gb = this.FindControl<GroupBox>("GroupBox1");
            if (gb != null)
                gb.Height = System.Web.UI.WebControls.Unit.Pixel(38);

            Label lb = this.FindControl<Label>("labelComments");
            if (lb != null)
                lb.Visible = false;

            UserControlContainer uc = this.FindControl<UserControlContainer>("ctlInfo");
            if (uc != null)
            {
                uc.Style.Remove("TOP");
                uc.Style.Add("TOP", "37px");
            }

            HTMLComments html = this.FindControl<HTMLComments>("htmlComments");
            if (html != null)
                html.Visible = false;

            EditBox eb = this.FindControl<EditBox>("ebRelationship");
            if (eb != null)
                eb.Visible = false;
            eb = this.FindControl<EditBox>("ebStatus");
            if (eb != null)
                eb.Visible = false;
            eb = this.FindControl<EditBox>("ebStart");
            if (eb != null)
                eb.Visible = false;
            eb = this.FindControl<EditBox>("ebEnd");
            if (eb != null)
                eb.Visible = false;

            return oResult;
        }
	}
}
