/*
 * Drives a project application search page: it builds and runs the search query from the page's
 * control values, fills lookup controls, and opens child applets and popups for actions on the
 * applications selected in the result grid. PerformSearch gathers applicant, location, parcel,
 * property, address and asset filters plus a status access filter, then runs either one query or a
 * union of an associated-property query and a linked-location query. Popup openers store the
 * source control id in session under SessionPopupSource, and the matching close handler reads it,
 * removes it and writes the chosen value into that control. Applet state keeps CurrentPage,
 * DeletedKey, ApGroupKey and HasAsset between requests, and CleanUpStateSettings clears them.
 * Action handlers read selected grid rows through GetProjectApplicationKey,
 * GetProjectApplicationNumber or GetSelectedApplications and check access rights built from
 * application type and status before calling child applets.
 */
using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR.Project;
using Welririx.Property;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Class Name     : SearchProjApplicationsApplet
	/// Description    : This applet represents the Project Application Search Page
	/// </summary>
	public class SearchProjApplicationsApplet : SearchApplet
	{
		// Control Ids
		private const string m_STATUS = "StatusCode";
		/// <summary>
		/// Suffix of the location type dropdown id. PerformSearch matches control keys with
		/// EndsWith because posted ids carry prefixes, and a value of "Y" here also searches the
		/// application's own linked location.
		/// </summary>
		private const string m_SEARCHFORCONTROLID = "ddbLocationType";
		/// <summary>
		/// Suffix of the applicant type dropdown. Its value is parsed as a ProjectApplicantType
		/// name or number, and clearing the form resets it to the numeric value of None.
		/// </summary>
		private const string m_APPLICANTCONTROLID = "ddbApplicantType";
		/// <summary>
		/// License name checked by HasAsset together with the template setup's ShowAsset flag.
		/// </summary>
		private const string m_Asset = "Asset Management";
		/// <summary>
		/// Full constructor
		/// </summary>
		public SearchProjApplicationsApplet() : base()
		{
		}
		/// <summary>
		/// Cached in applet state. The first read loads a project template setup and stores
		/// ShowAsset combined with the license check, so later reads return the stored flag until
		/// CleanUpStateSettings clears HasAsset.
		/// </summary>
		protected bool HasAsset
		{
			get
			{
				// Null means not yet computed for this applet instance. A stored false is still
				// non-null, so it is returned directly without reloading the setup.
				if (GetStateValue("HasAsset") == null)
				{
					Result res = Result.Success; //set result to success by default ....
					ITemplateSetup setup = null;
					setup = NewComponent<ITemplateSetup>();
					setup.CDRProductFamily = CDRProductFamily.Project;
					setup.LoadByKey();
					// Both conditions must hold: a setup with ShowAsset off, or a user without the
					// license, yields false.
					bool hasasset = setup.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);		
					SaveStateValue("HasAsset",hasasset);
					return hasasset;
				}
				return (bool)GetStateValue("HasAsset");
			}
			set
			{
				SaveStateValue("HasAsset",value);
			}
		}

		/// <summary>
		/// Clears every state value this class saves, plus the pending popup source in session, so
		/// a reused applet starts without a stale delete key, page name, group key or asset flag.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue("DeletedKey");
			ClearStateValue("ApGroupKey");
			ClearStateValue("HasAsset");
			VContext.Session.Remove(SessionPopupSource);
		}
		/// <summary>
		/// Session key unique to this applet instance. Popup openers store the triggering control
		/// id under it, and close handlers remove it after use.
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return VContext.InstanceId + "_SOURCE";
			}
		}
		//---------------------------------------------------------------------
		//
		// Method       : InitView
		// Class        : SearchProjApplicationsApplet
		// Description  : The initialization method of the applet. It sets the screen to 
		//                    be displayed.
		public override Result InitView()
		{
			// InitialLoad checks CurrentPage to tell the search page from the delete confirmation
			// window. OnDeleteApplication switches it to the confirmation page.
			this.SaveStateValue("CurrentPage","SearchProjApplications.ascx");
			return base.InitView(false, PagePath + "/SearchProjApplications.ascx");
		}
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			try 
			{
				result = base.InitialLoad();
				if ( result.IsSuccess)
				{
					string sCurrentPage = (string)GetStateValue("CurrentPage");
					// While the delete confirmation page loads, the prompt button shows the number
					// of the application saved by OnDeleteApplication. For example, a saved key
					// whose application number is A100 gives "  Delete A/P # A100?".
					if (0 == sCurrentPage.CompareTo("ProjApplicationDeleteConfirm.aspx"))
					{
						int pk = (int)GetStateValue("DeletedKey");
						TextButton tb = (TextButton)FindControl("tbProjDeleteConfirm");
						// Keys of 1 or less are skipped here, as in the other handlers, so the
						// button keeps its default text.
						if(tb !=null && pk>1)
						{
							IProjectApplication oDelete = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
							if (oDelete !=null)
							{
								oDelete.ProjectApplicationKey = pk;
								result = oDelete.LoadByKey();
								if (result.IsSuccess)
								{
								    string sText = "  Delete A/P # " + oDelete.ApplicationNumber + "?";
								    tb.Text = sText;
									tb.Font.Underline = true;
								}
							}
						}
					}
					// Fills the status dropdown with one item per loaded status code, using the
					// code as both text and value.
					DropDownBox dbApplStatus = (DropDownBox)FindControl("SearchCombo_ddbApplStatus");
					if(dbApplStatus !=null)
					{
						IProjectStatusCodeCollection col = (IProjectStatusCodeCollection)NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection");
						if(col !=null)
						{
							int x = 0;
							result = col.Load();	
							if(result.IsSuccess && !result.IsNoDataFound)
							{
								foreach(IProjectStatusCode comp in col)
								{
									DropDownItem item=new DropDownItem();
									if(item !=null)
									{
										item.ID="dbi"+x.ToString();
										item.Text=comp.Code;
										item.Value=comp.Code;
									}
									dbApplStatus.AddItem(item);
								}
								// The collection is registered in CompList under the StatusCode
								// key only when the load succeeded and returned data.
								CompList.Add(col,m_STATUS);
							}
						}
					}
					// Reading HasAsset here also caches the flag in state for later requests.
					if (!HasAsset)
					{
						AssetControl assetControl = (AssetControl)FindControl("assetControl");
						if (assetControl != null)
						{
							// -- Hide asset control if business setup does not allow asset entry.
							assetControl.Visible = false;
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions are shown in an error box and the last result is returned, so a
				// failure partway through leaves the later controls unfilled.
				this.OpenErrorBox(ex);
			}
			return result;
		}
		/// <summary>
		/// Records which control opened the popup before the system search starts.
		/// OnParcelPopupClosed writes the chosen parcel ID back into that control.
		/// </summary>
		public Result OnParcelPopup()
		{
			Result result = Result.Success;
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			result = base.SystemPopupSearch("Welririx.CDR.Project.ProjectApplication","ProjectApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));
			return result;
		}
		public Result OnParcelPopupClosed(params object[] info)
		{
			Result result = Result.Success;
			// All four checks must pass. A popup closed without a grid state, or after the session
			// source was already removed, changes nothing and returns Success.
			if(info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null) 
			{
				string popupSource = VContext.Session[SessionPopupSource].ToString();
				// The source is removed before use, so a second close event cannot write into the
				// same control again.
				VContext.Session.Remove(SessionPopupSource);
				GridState gs =  info[0] as GridState;
				if(gs.SelectedKey!=null)
				{
					IParcel parceltoSend = (IParcel)NewComponent("Welririx.Property.Parcel", CurrentUser);
					if(parceltoSend !=null)
					{
						// The grid's selected key is a parcel key. The parcel is loaded so that
						// its visible ParcelID, not the key, goes into the search box.
						parceltoSend.ParcelKey = (int)gs.SelectedKey;
						result = parceltoSend.LoadByKey();
						if(result.IsSuccess && !result.IsNoDataFound)
						{
							result = SetControlValue(popupSource, Converter.CastToString(parceltoSend.ParcelID));
						}
					}
				} 
			}
			return result;
		}
		public Result OnPropertyPopup()
		{
			Result result = Result.Success;
			Object[] args = {true};
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			result = base.CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), args);
			return result;
		}
		public Result PropertyIDPopupClosed(params object[] info)
		{
			Result result = Result.Success;
			if(info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null) 
			{
				string popupSource = VContext.Session[SessionPopupSource].ToString();
				VContext.Session.Remove(SessionPopupSource);
				GridState gs =  info[0] as GridState;
				if(gs.SelectedKey!=null)
				{
					IPropertyInformation propToSend = (IPropertyInformation)NewComponent("Welririx.Property.PropertyInformation", CurrentUser);
					if(propToSend !=null)
					{
						// Same pattern as OnParcelPopupClosed, except the selected key is a
						// property key and the loaded PropertyID is written back.
						propToSend.PropertyKey = (int)gs.SelectedKey;
						result = propToSend.LoadByKey();
						if(result.IsSuccess && !result.IsNoDataFound)
						{
							result = SetControlValue(popupSource, Converter.CastToString(propToSend.PropertyID));
						}
					}
				}
			}
			return result;
		}
		public Result OnWorkTypePopup()
		{
			Result result = Result.Success;
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			// The filter code popup receives the WorkType group, then the current application type
			// box value and the current work type box value.
			result = base.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.WorkType, GetControlValue(GetDecoratedName("ebApplType")).ToString(),GetControlValue(GetDecoratedName("ebWorkType")).ToString());
			return result;
		}
		public Result OnOccupancyTypePopup()
		{
			Result result = Result.Success;
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			// For occupancy types the popup receives the work type box value first and the
			// occupancy box value second, mirroring OnWorkTypePopup.
			result = base.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.OccupancyType, GetControlValue(GetDecoratedName("ebWorkType")).ToString(),GetControlValue(GetDecoratedName("ebOccupancyType")).ToString());
			return result;
		}
		/// <summary>
		/// Shared by both filter code popups. info[0] is the chosen code; it is written to the
		/// control recorded in session, and focus is then moved to that control.
		/// </summary>
		public Result OnFilterCodePopupClosed(params object[] info)
		{
			Result result = Result.Success;
			if (info!=null && info.Length>0)
			{
				string popup = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				SetControlValue(popup, info[0].ToString());
				result = Page.AddCommand(new CmdSetFocus(popup));
			}
			return result;
		}
		/// <summary>
		/// Builds two families of conditions. Conditions on associated properties go into opWhere,
		/// and conditions on the application's own parcel, property, address or asset go into
		/// opWhereComb. When any linked condition exists, the two sets run as a union.
		/// </summary>
		public override Result PerformSearch()
		{ 
			Result result = Result.Success;
			string key = null;
			// Distinct selection keeps an application from appearing once for each matching joined
			// row, such as several applicants or associated properties.
			UseDistinctSelect = true;
			// Set only when the location type is Y and at least one location criterion produced
			// conditions. It selects the union query below.
			bool bLinked = false;
			// Associated-property parcel, property and asset conditions. When there are two or
			// more, they are OR-nested later.
			DBOperativeCollection opWhereAssoc = new DBOperativeCollection();
			// The same conditions applied to the application's own location. They are used only on
			// the linked side of the union.
			DBOperativeCollection opWhereLinked = new DBOperativeCollection();
			DBOperativeCollection assocaddressPropose = new DBOperativeCollection();
			DBOperativeCollection addressPropose = new DBOperativeCollection();
			DBOperativeCollection parcelPropose = new DBOperativeCollection();
			DBOperativeCollection parcelProposeAssoc = new DBOperativeCollection();
			DBOperativeCollection propertyPropose = new DBOperativeCollection(); 
			DBOperativeCollection assocpropertyPropose = new DBOperativeCollection();
			DBOperativeCollection assetPropose = new DBOperativeCollection(); 
			DBOperativeCollection linkedAssetPropose = new DBOperativeCollection();
			// Holds the isLinkedLocation condition. It is added to the associated side only when
			// opWhereAssoc has entries.
			DBOperativeCollection opAppAddr = new DBOperativeCollection();
			// Every criterion below also registers its table path here, so the query joins each
			// table its conditions refer to.
			SqlBuilder builder = new SqlBuilder(Context.CurrentUser.UsersDefaultProvider);
			DBOperativeCollection opWhere = new DBOperativeCollection();
			DBOperativeCollection opWhereComb = new DBOperativeCollection();

			// Control keys are decorated page ids, so each branch matches on the ending of the
			// key.
			IDictionaryEnumerator iter = VContext.ControlValues.GetEnumerator();
			if(iter != null)
			{
				while (iter.MoveNext())
				{
					key = iter.Key.ToString(); 
					if (key.EndsWith(m_APPLICANTCONTROLID))
					{
						if (!String.IsNullOrWhiteSpace(iter.Value.ToString()))
						{
							// Enum.Parse throws on a value that is neither a member name nor a
							// number. Only Owner, Contact and Professional add a filter, so None
							// or any other member leaves applicants unfiltered.
							ProjectApplicantType type = (ProjectApplicantType)Enum.Parse(typeof(ProjectApplicantType), iter.Value.ToString());
							if (type == ProjectApplicantType.Owner)
							{
								opWhere.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.EqualTo, ProjectApplicantType.Owner));
							}
							else if (type == ProjectApplicantType.Contact)
							{
								opWhere.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.EqualTo, ProjectApplicantType.Contact));
							}
							else if (type == ProjectApplicantType.Professional)
							{
								opWhere.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.EqualTo, ProjectApplicantType.Professional));
							}
						}
					}
					else if (key.EndsWith("cbPrimaryOnly"))
					{
						string value = iter.Value.ToString(); 
						// The checkbox value arrives as text, and only the exact string True
						// restricts the search to primary applicants.
						if (value.CompareTo("True") == 0)
						{
							opWhere.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.IsPrimaryApplicant", ComparisonOperator.EqualTo, "Y"));
						}
					}
					else if (key.EndsWith(m_SEARCHFORCONTROLID))
					{
						// All parcel, property, address and asset criteria are read inside this
						// branch. They therefore apply only when the location type dropdown is
						// among the posted control values.
						string value = iter.Value.ToString(); 
						// The dropdown value is passed straight through as the isLinkedLocation
						// condition.
						opAppAddr.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.EqualTo, value));

						VisualDelegate vd = FindChild("Welririx.Property.AddressSearchApplet");
						VisualApplet applet = null;
						if (vd != null)
						{
							// Comparing the count before and after the call shows whether the
							// address child applet contributed any criteria.
							int tempCount = assocaddressPropose.Count;
							if(result.IsSuccess)
							{
								// A fresh applet instance is built from the child delegate so its
								// search parameters can be read from the current control values.
								VisualContext vc = new VisualContext(null, Page, null, vd.AppletID, vd.Moniker, VContext.Data);
								result = VisualApplet.GetAppletInstance(out applet, vc);
							}
							if(applet != null && result.IsSuccess)
							{
								result = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Project", "ProjectApplication.AssociatedProperties.Address", null, assocaddressPropose, null, false);
							}
							// Example: an entered street with location type Y gives conditions on
							// associated property addresses, a second set on the application's own
							// address, and bLinked true. With any other value, only the associated
							// address is searched.
							if(assocaddressPropose.Count > tempCount)
							{
								if (value.CompareTo("Y") == 0)
								{
									bLinked = true;
									result = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Project", "ProjectApplication.Address", null, addressPropose, null, false);
									builder.AddTableToQuery("CDR.Project", "ProjectApplication.Address");
								}
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Address");
							}
						}
						// The parcel ID is matched with Like on associated properties and, for Y,
						// also on the application's own parcel. Each condition goes into a
						// single-purpose list and into the OR list, so either can be chosen later.
						string sParcelID = (string)GetControlValueContaining("ebParcel");
						if(sParcelID !=null && sParcelID.Length >0)
						{
							parcelPropose.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Like , sParcelID));
							opWhereAssoc.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Like , sParcelID));
							if (value.CompareTo("Y") == 0)
							{
								bLinked = true;
								parcelProposeAssoc.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Parcel.ParcelID", ComparisonOperator.Like , sParcelID));
								opWhereLinked.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Parcel.ParcelID", ComparisonOperator.Like , sParcelID));
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.Parcel");

							}
							builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel");
						}
						// Property IDs follow the same two-path pattern as parcels, with a Like
						// match on associated and, for Y, own properties.
						string sProperty = (string)GetControlValueContaining("ebProperty");
						if(sProperty!=null && sProperty.Length>0)
						{
							propertyPropose.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Like , sProperty));
							opWhereAssoc.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Like , sProperty));
							if (value.CompareTo("Y") == 0)
							{
								bLinked = true;
								assocpropertyPropose.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Property.PropertyID", ComparisonOperator.Like , sProperty));
								opWhereLinked.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Property.PropertyID", ComparisonOperator.Like , sProperty));
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.Property");

							}
							builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Property");
						}
						
						// Picks the loaded asset control child applet and skips the NULL
						// placeholder. If several monikers match, the last one in ChildDelegates
						// wins.
						string sAssetControlApp = "";
						foreach(VisualDelegate vd2 in ChildDelegates)
						{
							if(vd2.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") >-1 && vd2.Moniker !="Welririx.AssetManagement.AssetControl_NULLApplet")
							{
								sAssetControlApp = vd2.Moniker;
							}
						}
						VisualDelegate vdAsset = FindChild(sAssetControlApp);
						applet = null;
						if (vdAsset != null)
						{
							int tempCount = assetPropose.Count;
							if(result.IsSuccess)
							{
								VisualContext vc = new VisualContext(null, Page, null, vdAsset.AppletID, vdAsset.Moniker, VContext.Data);
								result = VisualApplet.GetAppletInstance(out applet, vc);
							}
							if(applet != null && result.IsSuccess)
							{
								// Unlike the address call and the linked asset call below, this
								// overload takes no control enumerator.
								result = applet.GetSearchParams("CDR.Project", "ProjectApplication.AssociatedProperties", null, assetPropose, null, false);
							}
							if(assetPropose.Count > tempCount)
							{
								if (value.CompareTo("Y") == 0)
								{
									bLinked = true;
									result = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(),"CDR.Project", "ProjectApplication", null, linkedAssetPropose, null, false);
									// Nested as one unit so that the asset criteria stay together
									// when opWhereLinked is OR-combined below.
									opWhereLinked.Add(new IDOpNestCollection(linkedAssetPropose, Concatinator.And, Concatinator.Or));
									builder.AddTableToQuery("CDR.Project", "ProjectApplication.Asset");
								}
								opWhereAssoc.Add(new IDOpNestCollection(assetPropose, Concatinator.And, Concatinator.Or));
								// Asset searches also join the asset type, building floor and
								// building room tables on both paths.
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.Asset");
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.Asset.AssetType");
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.BuildingFloor");
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.BuildingFloor");
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.BuildingRoom");
								builder.AddTableToQuery("CDR.Project", "ProjectApplication.AssociatedProperties.BuildingRoom");
							}
						}
					}
				}
			}
			//-----------------------Checking Access ------------------
			IProjectStatusCodeCollection procol = (IProjectStatusCodeCollection)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection", null, CurrentUser);
			// Status codes the user lacks the Lookup Applications right for are excluded with
			// NotIn. For example, codes OPEN, HOLD and CLOSED with a right only for OPEN add NotIn
			// {HOLD, CLOSED}. When every code is allowed, no status filter is added.
			if(procol !=null)
			{
				ArrayList statusNoAccess = new ArrayList();
				string rights = "CDR/Project/Status Codes/Application/Lookup Applications/Status/";
				result = procol.Load();	
				if(result.IsSuccess)
				{
					foreach(IProjectStatusCode comp in procol)
					{
						if(!CurrentUser.HaveAccRight(rights + comp.Code))
						{
							statusNoAccess.Add(comp.Code);
						}
					}
					if(statusNoAccess.Count > 0)
					{
						opWhere.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.ProjectApplicationStatus.Code", ComparisonOperator.NotIn, statusNoAccess));
					}
				}
			}
			// The base application table is always added, after any location joins.
			builder.AddTableToQuery("CDR.Project", "ProjectApplication");
			//----------------------.End...Checking Access ------------------
			if (bLinked)
			{
				// Copies the non-location conditions (applicant type, primary only and status
				// access) into the linked side before the location conditions are split between
				// the two sides.
				foreach(IDOperative ope in opWhere)
				{
					opWhereComb.Add(ope);	
				}
				// The associated-address conditions go into opWhere only after the copy, so the
				// linked side carries only the application's own address conditions.
				if(assocaddressPropose.Count >0) opWhere.Add(assocaddressPropose);
				if(addressPropose.Count >0) opWhereComb.Add(addressPropose);
				// Two or more linked criteria are OR-nested so an application matches on any of
				// them; with one, the single-purpose list that holds it is used. For example,
				// parcel and property with Y give two entries and one OR nest, while parcel alone
				// falls through to parcelProposeAssoc.
				if(opWhereLinked.Count >1)
				{
					opWhereComb.Add(new IDOpNestCollection(opWhereLinked, Concatinator.Or, Concatinator.Or));
				}
				else if(assocpropertyPropose.Count >0)
				{
					opWhereComb.Add(assocpropertyPropose);
				}
				else if(linkedAssetPropose.Count >0)
				{
					opWhereComb.Add(linkedAssetPropose);
				}
				else if(parcelProposeAssoc.Count > 0)
				{
					opWhereComb.Add(parcelProposeAssoc);
				}

				// The same choice is made for the associated side, using opWhereAssoc and its
				// single-purpose lists.
				if(opWhereAssoc.Count >1)
				{
					opWhere.Add(new IDOpNestCollection(opWhereAssoc, Concatinator.Or, Concatinator.Or));
				}
				else if(parcelPropose.Count >0)
				{
					opWhere.Add(parcelPropose);
				}
				else if(propertyPropose.Count >0)
				{
					opWhere.Add(propertyPropose);
				}
				else if(assetPropose.Count >0)
				{
					opWhere.Add(assetPropose);
				}
				if(opWhereAssoc.Count >0) opWhere.Add(opAppAddr);

				// The two condition sets become two queries over the same table joins, combined
				// with UNION.
				ArrayList coll = new ArrayList();
				coll.Add(opWhere);
				coll.Add(opWhereComb);
				result = PerformSearch(coll, builder, UnionType.Union);
			}
			else
			{
				// Without a linked location, the associated conditions alone go into a single
				// query.
				if(assocaddressPropose.Count >0) opWhere.Add(assocaddressPropose);
				if(opWhereAssoc.Count >1)
				{
					opWhere.Add(new IDOpNestCollection(opWhereAssoc, Concatinator.Or, Concatinator.Or));
				}
				else if(parcelPropose.Count > 0)
				{
					opWhere.Add(parcelPropose);
				}
				else if(propertyPropose.Count >0)
				{
					opWhere.Add(propertyPropose);
				}
				else if(assetPropose.Count >0)
				{
					opWhere.Add(assetPropose);
				}
				if(opWhereAssoc.Count >0) opWhere.Add(opAppAddr);

				result = PerformSearch(opWhere, false, builder);
			}

			// Switches the page to the List tab so results are visible after every search,
			// including re-runs triggered by callbacks.
			if(Page != null)
				Page.AddCommand(new CmdSetCurrentTab("_ctl0_gdSearchTabPane", "List"));
			return result;
		}

		//----------------------------------------------------------------------------
		//
		// Method       : OnSetParent
		// Class        : SearchProjApplicationsApplet
		// Description  : Add all selected applications to the group when the
		//                Add to Group button is clicked
		public Result OnSetParent()
		{
			Result result = Result.Success;

			// Keys are read from the selected rows of the search grid. Only keys above 1 are sent,
			// and no applet is called when none qualify.
			GridState gs = (GridState)GetControlValueContaining("gdSearch");
			if(gs != null)
			{
				if(gs.SelectedRows.Count > 0)
				{
					ArrayList apKeys = new ArrayList();
					foreach(GridState.GridRow row in gs.SelectedRows)
					{
						// int.Parse throws if the key cell is empty or not numeric.
						if (int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()) > 1)
						{
							apKeys.Add(int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()));
						}
					}

					if(apKeys.Count > 0)
					{
						// No close callback is passed, so the grid is not refreshed after
						// grouping.
						result = CallChildApplet("Welririx.CDR.Project.ProjGroupParentRelationshipApplet", null, apKeys);
					}
				}
				else
				{
					OpenSelectGridEntryMessageBox();  //call method
				}
			}

			return result;
		}
		//----------------------------------------------------------------------------
		//
		// Method       : OnAssociateClose
		// Class        : SearchProjApplicationsApplet
		// Description  : displays warning if user tried to associate all ready associated applications
		public Result OnAssociateClose(params object[] info)
		{
			// Runs when the related applications editor closes. info[0] true signals a change, and
			// info[1] is a comma-separated list of keys reported as already linked.
			Result result = Result.Success;
			if(info.Length == 2 && (bool)info[0] == true)
			{
				string APkeys = info[1].ToString();
				GridState gs = (GridState)GetControlValueContaining("gdSearch");
				IProjectApplication Ap = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", CurrentUser);
				if (gs != null && Ap != null)
				{
					string Message = "";
					foreach (GridState.GridRow row in gs.SelectedRows)
					{
						int Key = int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString());
						if (Key > 1)
						{
							// One component is reused for every row, so Clear drops the previous
							// row's data before the next load.
							Ap.Clear();
							Ap.ProjectApplicationKey = Key;
							Ap.LoadByKey();
							bool exist = false;
							if (APkeys.Length > 0)
							{
								// Example: info[1] "12,15" with rows 12 and 20 selected reports
								// the application number of 12 and calls ProcessNextState only for
								// 20.
								string[] passesArray = APkeys.Split(',');
								foreach (string key in passesArray)
								{
									if (int.Parse(key) == Key)
									{
										exist = true;
										if (Message.Length > 0)
										{
											Message += ", ";
										}
										Message += Ap.ApplicationNumber;
										break;
									}
								}

							}
							if(!exist)
							{
								Ap.ProcessNextState();
							}
						}
					}
					if (Message.Length > 0)
					{
						string messageContent = "";
						// Fills the AlreadyLinked text, which is formatted with the joined
						// numbers. When no such text exists, an English sentence is built instead.
						result = this.LoadLocalString(ref messageContent, "AlreadyLinked");
						if (result.IsNoDataFound)
						{
							messageContent = "Application(s) " + Message + " already linked to planning application.";
						}
						else
						{
							messageContent = string.Format(messageContent, Message);
						}
						this.OpenMessageBox(messageContent);
					}
				}
			}
			return result;
		}
		//----------------------------------------------------------------------------
		//
		// Method       : OnSetPlan
		// Class        : SearchProjApplicationsApplet
		// Description  : associated selected Project applications to Planning
		public Result OnSetPlan()
		{
			Result result = Result.Success;
			GridState gs = (GridState)GetControlValueContaining("gdSearch");
			if (gs != null)
			{
				if(gs.SelectedRows.Count > 0)
				{
					ArrayList apKeys = new ArrayList();
					foreach(GridState.GridRow row in gs.SelectedRows)
					{
						if (int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()) > 1)
						{
							apKeys.Add(int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()));
						}
					}

					if(apKeys.Count > 0)
					{
						// Passes the project and planning product families with the keys.
						// OnAssociateClose receives the editor's return values.
						result = CallChildApplet("Welririx.CDR.RelatedApplicationsEditorApplet", new EventDelegate(OnAssociateClose)
						, CDRProductFamily.Project
						, CDRProductFamily.Planning
						, apKeys);
					}
				}
				else
				{
					OpenSelectGridEntryMessageBox();
				}
			}
			return result;
		}
		/// <summary>
		/// Method to copy conditions from the selected planning application to the project applications.
		/// </summary>
		public Result OnCopyPlanningConditions()
		{
			Result result = Result.Success;

			GridState gs = (GridState)GetControlValueContaining("gdSearch");
			if (gs != null)
			{
				if(gs.SelectedRows.Count > 0)
				{
					ArrayList apKeys = new ArrayList();
					foreach(GridState.GridRow row in gs.SelectedRows)
					{
						if (int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()) > 1)
						{
							apKeys.Add(int.Parse(row.Cells["ProjectApplication.ProjectApplicationKey"].Value.ToString()));
						}
					}

					if(apKeys.Count > 0)
					{
						// No callback is passed, so the grid is not refreshed after conditions are
						// copied.
						result = CallChildApplet("Welririx.CDR.Project.ProjGroupPlanCopyConditionsApplet", null, apKeys);
					}
				}
				else
				{
					OpenSelectGridEntryMessageBox();
				}
			}
			return result;
		}
		/// <summary>
		/// Method to change the selected project applications planning conditon status.
		/// </summary>
		public Result OnChangePlanningConditionStatusFromGIS(ComponentList cl)
		{
			Result result = Result.Success;
			if (cl.Count > 0)
			{
				// Each component in the GIS list is cast to a project application. A component of
				// another type throws InvalidCastException.
				IEnumerable<int> keys = cl.Select(x => ((IProjectApplication)x).ProjectApplicationKey);
				ArrayList SelectedAp = new ArrayList(keys.ToList());

				result = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", null,
					CDRProductFamily.Project,
					SelectedAp,
					true
					);
			}
			return result;
		}
		public Result OnChangePlanningConditions()
		{
			Result result = Result.Success; //set result to success by default ....
			int selectedAP = 0;
			bool bSameType = true;
				
			ArrayList SelectedAp = new ArrayList();
			if (SelectedAp != null)
			{
				SelectedAp = GetSelectedApplications(out bSameType, out selectedAP);
				if (SelectedAp != null && SelectedAp.Count > 0)
				{
					// OnCallApplicationStatus handles the child's return values, refreshing the
					// grid or opening the status window.
					result = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", 
						new EventDelegate(OnCallApplicationStatus),
						CDRProductFamily.Project,
						SelectedAp,
						true
						);
				}
			}
			return result;
		}

		//----------------------------------------------------------------------------
		//
		// Method       : OnChangeJobDescriptionFromGIS
		// Class        : SearchProjApplicationsApplet
		// Description  : change the job description on behalf of the GIS
		public Result OnChangeJobDescriptionFromGIS(ComponentList cl)
		{
			Result result = Result.Success; //set result to success by default ....
			if (cl.Count > 0)
			{
				IEnumerable<int> keys = cl.Select(x => ((IProjectApplication)x).ProjectApplicationKey);
				ArrayList SelectedAp = new ArrayList(keys.ToList());

				result += ChangeAPInfo(SelectedAp);
			}
			return result;
		}
		/// <summary>
		/// Grid-based entry point. The list from GetSelectedApplications is empty when nothing is
		/// selected, and ChangeAPInfo then does nothing.
		/// </summary>
		public Result OnChangeAPInfo()
		{
			Result result = Result.Success; //set result to success by default ....
			int selectedAP = 0;
			bool bSameType = true;

			ArrayList SelectedAp = new ArrayList();
			SelectedAp = GetSelectedApplications(out bSameType, out selectedAP);
			result += ChangeAPInfo(SelectedAp);
			
			return result;
		}
		/// <summary>
		/// Dispatches on selection count: several keys are checked together through
		/// CheckApTypeAccess, a single key is checked directly, and an empty list opens nothing.
		/// </summary>
		public Result ChangeAPInfo(ArrayList oSelectedAp)
		{
			Result result = Result.Success; //set result to success by default ....
			int selectedAP = 0;

			if (oSelectedAp.Count > 1)
			{
				bool bAccessRights = CheckApTypeAccess(oSelectedAp,
					"Action Menu/Change Job Description",
					"Action Menu/Change Job Description",
					"Change Job Description");
				if (bAccessRights)
				{
					result = CallChildApplet("Welririx.CDR.Project.ProjChangeAPInfoApplet", new EventDelegate(OnCallApplicationStatus), oSelectedAp);
				}
			}
			else if (oSelectedAp.Count == 1)
			{
				selectedAP = (int)oSelectedAp[0];
				if (selectedAP > 0)
				{
					// The two right paths combine the application's type name and its status code
					// with the Change Job Description menu item.
					IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
					if (app != null)
					{
						app.ProjectApplicationKey = selectedAP;
						app.LoadByKey();

						// -- User must have access to Processing menu item and status
						bool bAccessRights = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + app.ApplicationType.ApplicationType +
						"/Application/View Application" +
						"/Action Menu/Change Job Description"
						,
						"CDR/Project/Status Codes/Application/View Application" +
						"/Action Menu/Change Job Description" +
						"/Status/" + app.ProjectApplicationStatus.Code
						);

						if (bAccessRights)
						{
							result = CallChildApplet("Welririx.CDR.Project.ProjChangeAPInfoApplet", new EventDelegate(OnCallApplicationStatus), selectedAP);
						}
						else
						{
							OpenMessageBox("User has insufficent access to Change Job Description.");
						}
					}
				}
			}
			return result;
		}
		//----------------------------------------------------------------------------
		//
		// Method       : OnChangeSiteFromGIS
		// Class        : SearchProjApplicationsApplet
		// Description  : change the application type on behalf of the GIS
		public Result OnChangeSiteFromGIS(IProjectApplication comp)
		{
			// Delegates to ChangeSitePropertyInfo with the key of the component passed from GIS.
			return ChangeSitePropertyInfo(comp.ProjectApplicationKey);
		}
		public Result OnChangeSitePropertyInfo()
		{
			// The key is 0 when no row or several rows are selected, and ChangeSitePropertyInfo
			// ignores 0.
			int nSelectedKey = GetProjectApplicationKey();
			return ChangeSitePropertyInfo(nSelectedKey);
		}
		/// <summary>
		/// change the application type
		/// </summary>
		public Result ChangeSitePropertyInfo(int nSelectedKey)
		{
			Result result = Result.Success; //set result to success by default ....
			if (nSelectedKey > 0)
			{
				IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
				if (app != null)
				{
					app.ProjectApplicationKey = nSelectedKey;
					result = app.LoadByKey();
					// The access check runs only after a successful load with data, because the
					// right paths need the loaded type and status.
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						bool bAccessRights = CurrentUser.HaveAccRight(
							"CDR/Project/Application Types/" + app.ApplicationType.ApplicationType +
							"/Application/View Application" +
							"/Action Menu/Change Sites" +
							"/Change Sites"
							,
							"CDR/Project/Status Codes/Application/View Application" +
							"/Action Menu/Change Sites" +
							"/View" +
							"/Status/" + app.ProjectApplicationStatus.Code
							);
						if (bAccessRights)
						{
							CallChildApplet("Welririx.CDR.Project.ProjChangeSitePropertyApplet", new EventDelegate(OnCallApplicationStatus), nSelectedKey);
						}
						else
						{
							OpenMessageBox("User has insufficent access to Change Application Type and Site.");
						}
					}
					else if (result.IsNoDataFound)
					{
						OpenMessageBox("Invalid record selected");
					}					
				}
			}
			return result;
		}

		//----------------------------------------------------------------------------
		//
		// Method       : OnChangeApplicantsFromGIS
		// Class        : SearchProjApplicationsApplet
		// Description  : change the applicants on behalf of the GIS
		public Result OnChangeApplicantsFromGIS(ComponentList cl)
		{
			Result result = Result.Success; //set result to success by default ....
			if (cl.Count > 0)
			{
				IEnumerable<int> keys = cl.Select(x => ((IProjectApplication)x).ProjectApplicationKey);
				ArrayList SelectedAp = new ArrayList(keys.ToList());

				result += ChangeApplicants(SelectedAp);
			}
			return result;
		}
		/// <summary>
		/// Same grid-based flow as OnChangeAPInfo, but for applicants.
		/// </summary>
		public Result OnChangeApplicants()
		{
			int selectedAP = 0;
			Result result = Result.Success; //set result to success by default ....
			bool bSameType = true;
			
			ArrayList SelectedAp = new ArrayList();
			SelectedAp = GetSelectedApplications(out bSameType, out selectedAP);
			result += ChangeApplicants(SelectedAp);
			
			return result;
		}
		public Result ChangeApplicants(ArrayList oSelectedAp)
		{
			int selectedAP = 0;
			Result result = Result.Success; //set result to success by default ....

			// Several keys are checked with the Change Applicants menu path for type rights and
			// its View path for status rights.
			if (oSelectedAp.Count > 1)
			{
				bool bAccessRights = CheckApTypeAccess(oSelectedAp,
					"Action Menu/Change Applicants" +
					"/Change Applicants",
					"Action Menu/Change Applicants" +
					"/View",
					"Change Applicants");
				if (bAccessRights)
				{
					result = CallChildApplet("Welririx.CDR.Project.ProjChangeApplicantsApplet"
						, new EventDelegate(OnCallApplicationStatus)
						, oSelectedAp);
				}
			}
			else if (oSelectedAp.Count == 1)
			{
				selectedAP = (int)oSelectedAp[0];
				if (selectedAP > 0)
				{
					IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
					if (app != null)
					{
						app.ProjectApplicationKey = selectedAP;
						app.LoadByKey();

						// -- User must have access to Processing menu item and status
						bool bAccessRights = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + app.ApplicationType.ApplicationType +
						"/Application/View Application" +
						"/Action Menu/Change Applicants" +
						"/Change Applicants"
						,
						"CDR/Project/Status Codes/Application/View Application" +
						"/Action Menu/Change Applicants" +
						"/View" +
						"/Status/" + app.ProjectApplicationStatus.Code
						);

						if (bAccessRights)
						{
							IConstraint milestoneConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Project.Constraint", null, CurrentUser);

							// The milestone constraint is checked only when the application has a
							// process state key above 1. Otherwise the editor opens directly.
							if (milestoneConstraint != null && app.ProcessState.ProcessStateKey > 1)
							{
								DBOperativeCollection dPropose = new DBOperativeCollection();
								// Looks for a constraint on the ChangeApplicants control at the
								// application's current milestone.
								dPropose.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ChangeApplicants));
								dPropose.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, app.ProcessState.ProcessStateKey));

								result = milestoneConstraint.Load(dPropose);

								if (result.IsSuccess && !result.IsNoDataFound)
								{
									// A setting other than Raise, Warning or Block stops the
									// change with a message. Those three settings let the editor
									// open, with SEARCHBLDGAPPLICATIONS passed after the key.
									if (milestoneConstraint.Setting != CDRConstraintsEnum.Raise && milestoneConstraint.Setting != CDRConstraintsEnum.Warning && milestoneConstraint.Setting != CDRConstraintsEnum.Block)
									{
										OpenMessageBox("User has restricted constraint to Change Applicant.");
									}
									else
									{
										result = CallChildApplet("Welririx.CDR.Project.ProjChangeApplicantsApplet", null, selectedAP, "SEARCHBLDGAPPLICATIONS"); 
									}
								}
							}
							else
							{
								result = CallChildApplet("Welririx.CDR.Project.ProjChangeApplicantsApplet", null, selectedAP, "SEARCHBLDGAPPLICATIONS"); 
							}
						}
						else
						{
							OpenMessageBox("User has insufficent access to Change Applicants.");
						}
					}
				}
			}
			return result;
		}
		//----------------------------------------------------------------------------
		//
		// Method       : OnChangeMilestoneFromGIS
		// Class        : SearchProjApplicationsApplet
		// Description  : change the application status and milestone on behalf of the GIS
		public Result OnChangeMilestoneFromGIS(ComponentList cl)
		{
			Result result = Result.Success; //set result to success by default ....
			if (cl.Count > 0)
			{
				// The first component's type key is the reference, and bIsSameType is true only if
				// every component shares it. For example, types 4, 4 and 9 give false.
				IProjectApplication SelectedAPObj = (IProjectApplication)cl.First();
				int nSelectedAPTypeKey = SelectedAPObj.ApplicationType.ApplicationTypeKey;
				bool bIsSameType = cl.All(x => ((IProjectApplication)x).ApplicationType.ApplicationTypeKey == nSelectedAPTypeKey);

				IEnumerable<int> keys = cl.Select(x => ((IProjectApplication)x).ProjectApplicationKey);
				ArrayList SelectedAp = new ArrayList(keys.ToList());
			
				result += ChangeStatusState(SelectedAp, bIsSameType, nSelectedAPTypeKey);
			}
			return result;
		}
		/// <summary>
		/// The second out value is the shared application type key, or 0 when the selected rows
		/// differ in type.
		/// </summary>
		public Result OnChangeStatusState()
		{
			int selectedAP = 0;
			Result result = Result.Success; //set result to success by default ....
			bool bSameType = true;
				
			ArrayList SelectedAp = new ArrayList();
			SelectedAp = GetSelectedApplications(out bSameType, out selectedAP);
			result += ChangeStatusState(SelectedAp, bSameType, selectedAP);
			
			return result;
		}

		/// <summary>
		/// nAPTypeKey is used only for multiple selections; a single key is checked and opened on
		/// its own.
		/// </summary>
		public Result ChangeStatusState(ArrayList oSelectedAp, bool bSameType, int nAPTypeKey)
		{
			int selectedAP = 0;
			Result result = Result.Success; //set result to success by default ....

			// Several selections of one type go to a single bulk editor with the shared type key.
			// Mixed types produce a severe result and a message instead.
			if (oSelectedAp.Count > 1 && bSameType != false)
			{
				bool bAccessRights = CheckApTypeAccess(oSelectedAp,
					"Action Menu/Change Appl Status and State",
					"Action Menu/Change Appl Status and State",
					"Change Application Status/Milestone");
				if (bAccessRights)
				{
					result = CallChildApplet("Welririx.CDR.Project.ProjChangeStatusStateApplet"
						, new EventDelegate(OnCallApplicationStatus)
						, oSelectedAp, bSameType, nAPTypeKey);
				}
			}
			else if (oSelectedAp.Count > 1 )
			{
				string Message = "Milestone and Application Status cannot be changed for selected applications with different application types";
				// The failure is returned as a Result as well as shown, so callers see the
				// refusal.
				result = new Result(this, 320691682318205, ResultSeverity.Severe, Message);
				OpenMessageBox(Message);
			}
			else if (oSelectedAp.Count == 1)
			{
				selectedAP = (int)oSelectedAp[0];
				if (selectedAP > 0)
				{
					IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
					if (app != null)
					{
						app.ProjectApplicationKey = selectedAP;
						app.LoadByKey();

						// -- User must have access to Processing menu item and status
						bool bAccessRights = CurrentUser.HaveAccRight(
						"CDR/Project/Application Types/" + app.ApplicationType.ApplicationType +
						"/Application/View Application" +
						"/Action Menu/Change Appl Status and State"
						,
						"CDR/Project/Status Codes/Application/View Application" +
						"/Action Menu/Change Appl Status and State" +
						"/Status/" + app.ProjectApplicationStatus.Code
						);

						if (bAccessRights)
						{
							result = CallChildApplet("Welririx.CDR.Project.ProjChangeStatusStateApplet"
								, new EventDelegate(OnCallApplicationStatus)
								, selectedAP);
						}
						else
						{
							OpenMessageBox("User has insufficent access to Change Application Status/Milestone.");
						}
					}
				}
			}
			 return result;
		}


		public Result OnDeleteApplication()
		{
			 Result result = Result.Success; //set result to success by default ....
			 int selectedAP = 0;
			 
			selectedAP = GetProjectApplicationKey();
			if (selectedAP > 0)
			{
				// The key and page name are saved before the modal opens, because the confirmation
				// window's InitialLoad reads them to build the prompt. DeleteProjApplication reads
				// DeletedKey again after OK.
				this.SaveStateValue("DeletedKey",selectedAP);
				this.SaveStateValue("CurrentPage","ProjApplicationDeleteConfirm.aspx");

				result = OpenModalWindow(PagePath + "/ProjApplicationDeleteConfirm.aspx", 350, 161,
					"Project Application Delete Confirm");
			}	
			 return result;
		}
		public Result OnClickClear()
		{
			Result result = Result.Success;
			result += ForcedClearForm();			
			return result;
		}
		/// <summary>
		/// Returns true to let the default clear run for the control and false to keep its value.
		/// Labels, asset dropdowns, the grid name, map and tab pane controls, and the applicant and
		/// location type dropdowns are cleared; everything else is kept.
		/// </summary>
		override protected bool OnClearingControlValue(string sControlID, object objCurrentValue)
		{
			bool DoDefaultClear = false;
			  
			if(sControlID.IndexOf("_lbl") >-1)
			{
				DoDefaultClear=true;
			}
			else if (sControlID.IndexOf("_ddl") >-1)
			{
				// Asset dropdowns are set to the NULL asset applet moniker followed by a space,
				// which PerformSearch skips when looking for an asset control.
				SetControlValue(sControlID,"Welririx.AssetManagement.AssetControl_NULLApplet"+" ");
				DoDefaultClear=true;
				
			}
			else if (sControlID.IndexOf("searchEditBoxGridName") >-1 ||
				sControlID.IndexOf("gdSearchMap") >-1 ||sControlID.IndexOf("gdSearchTabPane") >-1)
			{
				DoDefaultClear=true;
			}
			else if(sControlID.EndsWith(m_APPLICANTCONTROLID))
			{
				// The applicant type is set to the numeric value of None, which adds no applicant
				// filter in PerformSearch.
				SetControlValueContaining(sControlID, Convert.ToInt32(ProjectApplicantType.None).ToString());
				DoDefaultClear=true;
			}
			else if(sControlID.EndsWith(m_SEARCHFORCONTROLID))
			{
				// The location type goes back to Y, so a cleared form searches linked locations by
				// default.
				SetControlValueContaining(m_SEARCHFORCONTROLID, "Y");
				DoDefaultClear=true;
			}
			else
			{
				DoDefaultClear = false;
			}  
			return DoDefaultClear;
		}
		
		public void OnCreateReview()
		{
			string appnum = null;
			// The number is null when no row or more than one row is selected, so no applet opens.
			appnum = GetProjectApplicationNumber();
			if (appnum !=null)
			{				
				CallChildApplet("Welririx.CDR.Project.CreateProjReviewApplet", new EventDelegate(OnCallApplicationStatus), appnum);
			}
		}

		public void OnCreateInspection()
		{
			string appnum = null;
			appnum = GetProjectApplicationNumber();
			if (appnum !=null)
			{				
				CallChildApplet("Welririx.CDR.Project.CreateProjInspectionApplet", new EventDelegate(OnCallApplicationStatus), appnum);
			}
		}
		public Result OnDeleteConfirmCancel()
		{
			return CloseView(false);
		}
		public Result OnDeleteConfirmOK()
		{
			// The name passed to CloseModalView matches the DeleteProjApplication method below.
			return CloseModalView("DeleteProjApplication");
		}
		/// <summary>
		/// Only keys above 1 are deleted. Any exception, including a failed cast of the state
		/// value, is shown in an error box.
		/// </summary>
		public Result DeleteProjApplication()
		{
			Result result = Result.Success;
			int nSelectedKey = 0;
			try
			{
				nSelectedKey = (int)GetStateValue("DeletedKey");
				if (nSelectedKey > 1)
				{
					result = DoProjDelete(nSelectedKey);
				}        

			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}
		public Result OnCallApplicationStatus(params object[] keys)
		{
			Result result = Result.Success;
			// Handles return values from child editors. More than two values open the status
			// applet with the values at indexes 2 through 9. Exactly two values show
			// UpdateSuccessful and re-run the search, and zero or one value does nothing.
			if (keys.Length > 2)
			{
				// -- Open Status window

				result = CallChildApplet("Welririx.CDR.Project.ProjectApplicationStatusApplet", null,
					keys[2], keys[3], keys[4], keys[5],
					keys[6], keys[7], keys[8], keys[9]);
			}
			else if (keys.Length > 1)
			{
				string msg = "";
				LoadLocalString(ref msg, "UpdateSuccessful");
				OpenMessageBox(msg);
				PerformSearch();
			}
			return result;
		}
		//---------------------------------------------------------------------
		// Add to Group
		//---------------------------------------------------------------------
		public void OnAddToGroup()
		{
			GridState gs = (GridState)GetControlValueContaining("gdSearch");
			if (gs != null)
			{
				if (gs.SelectedRows.Count > 0)
				{
					// The group popup opens only with grid rows selected. OnGroupNamePopupClose
					// then links those rows to the chosen group.
					CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, CDRProductFamily.Project);
				}
				else
				{
					OpenSelectGridEntryMessageBox();  //call method
				}
			}
			return;
		}
		//---------------------------------------------------------------------
		//
		// Method       : OnGroupNamePopupClose
		// Class        : SearchProjApplicationsApplet
		// Description  : Saves selected app to group from grid
		//---------------------------------------------------------------------
		public Result OnGroupNamePopupClose(params object[] val)
		{
			Result result = Result.Success; //set result to success by default ....
			int[] appKeys = null;
			int groupKey = 0;
			GridState gdGroupSearch;
			// val[0] is the group popup's grid. For each selected group row with a key above 1,
			// the keys of the rows selected in the search grid are gathered again, and groupKey
			// keeps the last parsed value.
			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				gdGroupSearch = val[0] as GridState;
				if (gdGroupSearch != null) 
				{
					if (gdGroupSearch.SelectedRows.Count > 0)
					{
						foreach(GridState.GridRow row in gdGroupSearch.SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{  
								if(cell.Column.ID !=null)
								{
									if(cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey")==0)
									{
										groupKey = int.Parse(cell.Value.ToString());
										if (groupKey > 1)
										{
											GridState gsAppSearch = (GridState)GetControlValueContaining("gdSearch");
											if(gsAppSearch !=null)
											{
												// The array is sized by the number of selected rows
												// and the index advances once per row, so a row
												// without a key column leaves 0 in its slot.
												appKeys = new int[gsAppSearch.SelectedRows.Count];
												int index = 0;
												foreach (GridState.GridRow appRow in gsAppSearch.SelectedRows)
												{
													foreach (GridState.GridCell appCell in appRow.Cells)
													{  
														if(appCell.Column.ID !=null)
														{
															if(appCell.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey")==0)
															{
																appKeys[index] = int.Parse(appCell.Value.ToString());
															}
														}
													}
													index++;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if (appKeys != null && appKeys.Length > 0)
			{
				foreach(int appKey in appKeys)
				{
					IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
					CDR.IApplicationGroupLink group = (CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
					if (group != null && app !=null)
					{
						app.Clear();
						app.ProjectApplicationKey = appKey;
						app.LoadByKey();
						// The link uses the general application key of the loaded project
						// application, not the project application key.
						group.Application.ApplicationKey = app.Application.ApplicationKey;
						group.ApplicationGroup.ApplicationGroupKey = groupKey;
						// Existing links are skipped, so adding the same applications twice
						// creates no duplicates. result holds only the outcome of the last add.
						if (!group.CheckForDuplicate())
						{
							result = group.AddApplicationGroupLink();
						}
					}
				}
			}
			return result;
		}
		public Result OnRemoveFromGroupFromGIS(IProjectApplication comp)
		{
			return CallChildApplet("Welririx.CDR.Project.ProjRemoveFromGroupApplet", null, comp.ProjectApplicationKey);
		}
		//---------------------------------------------------------------------
		// Remove from Group
		//---------------------------------------------------------------------
		public void OnRemoveFromGroup()
		{
			GridState gsAppSearch = (GridState)GetControlValueContaining("gdSearch");
			if(gsAppSearch !=null)
			{
				int appKey = this.GetProjectApplicationKey();
				// Requires exactly one selected row with a key above 1, since
				// GetProjectApplicationKey returns 0 otherwise.
				if(appKey>1)
				{
					CallChildApplet("Welririx.CDR.Project.ProjRemoveFromGroupApplet", new EventDelegate(OnRemoveApplcationGroupLink), appKey);
				}
			}
		}
		/// <summary>
		/// Re-runs the search after the remove dialog closes, provided the search grid is present.
		/// </summary>
		public Result OnRemoveApplcationGroupLink(params object[] val)
		{
			Result result = Result.Success; //set result to success by default ....
			GridState gs = (GridState)GetControlValueContaining("gdSearch");
			if (gs != null)
			{
				PerformSearch();
			}

			return result;
		}
		//---------------------------------------------------------------------
		//
		// Method       : OnGroupNamePopup
		// Class        : SearchProjApplicationsApplet
		// Description  : calls applet to display group info to select
		//---------------------------------------------------------------------
		public Result OnGroupNamePopup()
		{
			Result result = Result.Success; //set result to success by default ....
			string GroupName = "";
			if (GroupName != null)
			{
				GroupName = (GetControlValue(GetDecoratedName("ebGroupName"))).ToString();
				// A single space in the group name box is sent as an empty filter.
				if (GroupName.CompareTo(" ") == 0)
				{
					GroupName = "";
				}
			}
			result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupClosePopup), true, CDRProductFamily.Project, GroupName);
			return result;
		}

		//---------------------------------------------------------------------
		//
		// Method       : OnGroupClosePopup
		// Class        : SearchProjApplicationsApplet
		//---------------------------------------------------------------------
		public Result OnGroupClosePopup(params object[] val)
		{
			Result result = Result.Success; //set result to success by default ....
			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gs = val[0] as GridState;
				if (gs != null) 
				{
					if (gs.SelectedRows.Count > 0)
					{
						foreach(GridState.GridRow row in gs.SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{  
								if(cell.Column.ID !=null)
								{
									// Each selected group row saves a key above 1 to ApGroupKey
									// and copies its name into the group name box. With several
									// rows, the last one wins.
									if(cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey")==0)
									{
										int groupKey = int.Parse(cell.Value.ToString());
										if (groupKey > 1)
										{
											SaveStateValue("ApGroupKey",groupKey);
										}
									}
									else if(cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName")==0)
									{
										SetControlValue(GetDecoratedName("ebGroupName"), cell.Value.ToString());
									}
								}
							}
						}
					}
				}
	 		}
			return result;

		}
		public Result OnMileStonePopup()
		{
			Result result = Result.Success;
			// The second argument is filled with the application type key when the type component
			// is created.
			Object[] args = {true, null};
			IApplicationType type;
			type = (IApplicationType)NewComponent("Welririx.CDR.Project.ApplicationType");
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			string apptype = (string)GetControlValue("_ctl0_SearchEdit_ebApplType");
			if (type!=null)
			{
				if (!type.IsLoaded)
				{
					type.ApplicationType = apptype;
					// The type is loaded by the name in the application type box so that its key
					// can be passed to the popup.
					type.Load();
				}
				args[1] = type.ApplicationTypeKey;
			}
			
			result = base.CallChildApplet("Welririx.CDR.Project.ProjProcessStatePopupApplet", new EventDelegate(MileStonePopupClosed), args);
			return result;
		}
		public Result MileStonePopupClosed(params object[] info)
		{
			Result result = Result.Success;
			if(info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null) 
			{
				string popupSource = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				GridState gs =  info[0] as GridState;
				if(gs!=null && gs.SelectedKey!=null)
				{
					// Writes the selected key itself, not a looked-up ID, into the source control.
					return SetControlValue(popupSource, Converter.CastToString(gs.SelectedKey));
				} 
			}
			return result;
		}
		public Result PlanningPopupClosed(params object[] info)
		{
			Result result = Result.Success;
			if(info != null && info.Length > 0 && info[0] is GridState) 
			{
				GridState gs =  info[0] as GridState;
				if(gs !=null && gs.SelectedKey != null)
				{
					// Writes the selected planning application key into the box whose id contains
					// ebPlanNoEditBox. The method returns Success regardless of the write's
					// outcome.
					result += SetControlValueContaining("ebPlanNoEditBox",gs.SelectedKey.ToString());					
				} 
			}
			return Result.Success;
		}
		public Result PlanningApplicationsPopup()
		{
			Result result = Result.Success;
			Object[] args = {true};
			result = base.CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PlanningPopupClosed), args);			
			return result;			
		}
		public Result OnApplicationStatusPopupClose(params object[] info)
		{
			Result result = Result.Success;
			if(info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null) 
			{
				string popupSource = VContext.Session[SessionPopupSource].ToString();
				VContext.Session.Remove(SessionPopupSource);
				GridState gs = info[0] as GridState;
				// Only the first selected row is read. The code comes from whichever bound column
				// the popup provides: the type-filtered popup or the system search.
				if(gs.SelectedRows.Count > 0)
				{
					foreach(Welririx.UI.Web.Controls.GridState.GridCell cell in gs.SelectedRows[0].Cells)
					{
						if(cell.Column.ID !=null)
						{
							if (cell.Column.Bind.CompareTo("ProjectStatusCode.Code")==0 ||
								cell.Column.Bind.CompareTo("StatusCodeLink.StatusCode.Code")==0)
							{
								result = SetControlValue(popupSource, cell.Value.ToString());
								break;
							}
						}
					}
				}
			}
			return result;
		}

		public Result OnApplicationStatusPopup()
		{
			Result result = Result.Success;
			string apptype = GetControlValueContaining("ebApplType").ToString();
			VContext.Session[SessionPopupSource] = VContext.SourceID;

			// With an application type entered, the type-specific status popup opens. Otherwise a
			// system search over project status codes runs, and both close through the same
			// handler.
			if (apptype != null && apptype.Length > 0)
			{
				result = CallChildApplet("Welririx.CDR.Project.ProjStatusCodeAppPopupApplet"
					, new EventDelegate(OnApplicationStatusPopupClose)
					, true, apptype, true);
			}
			else 
			{
				result = base.SystemPopupSearch("Welririx.CDR.Project.ProjectStatus"
					,"ProjectStatusCode.Code", new EventDelegate(OnApplicationStatusPopupClose));
			}
			return result;
		}

		#region private methods
		/// <summary>
		/// Loads the application first so that its number is still available for messages after
		/// deletion.
		/// </summary>
		private Result DoProjDelete(int nSelectedKey)
		{  
			Result result = Result.Success;
			IProjectApplication ap = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
			if (ap != null)
			{
				ap.ProjectApplicationKey = nSelectedKey;
				result = ap.LoadByKey();						
				if (result.IsSuccess)
				{
					string APNumber = ap.ApplicationNumber;
					result = ap.DeleteApplication();
					if(result.IsSuccess)
					{
						string msg = null;
						IFeeCollection feecol = (IFeeCollection)ServerApplication.NewComponent("Welririx.CDR.FeeCollection", null, CurrentUser);
						feecol.Application = ap.Application.ApplicationKey;
						// Fees are loaded for the deleted application to choose the message. At
						// least one fee row shows RecordMarkedAsDeleted, otherwise
						// ApplicationDeleted is shown; both re-run the search.
						result = feecol.Load();

						if (feecol.Count >= 1)
						{							
							result += this.LoadLocalString(ref msg, "RecordMarkedAsDeleted");
							OpenMessageBox(msg);
							PerformSearch();
						}
						else
						{
							result += this.LoadLocalString(ref msg, "ApplicationDeleted");
							OpenMessageBox(msg);
							PerformSearch();
						}
					}
					else if (result.Code == 6012)
					{
						string message = null;
						result += this.LoadLocalString(ref message, "CannotDeleteAP");
						if (message != null && message.Length >0)
						{
							message = string.Format(message, APNumber);
							System.Text.StringBuilder builder = new System.Text.StringBuilder();
							builder.Append(message);
							builder.Append("<br><br>Error Message:" + result.Description);
							OpenMessageBox(builder.ToString());
							result = Result.Success;
						}
					}
				}
			}				
			 return result;
		}

		/// <summary>
		/// Finds the first control value whose key ends with gdSearch and reads the key column of
		/// each selected row. Several selected rows show MultipleSelectWarning and return 0; no
		/// selection shows GridEntryMustBeSelected and also returns 0.
		/// </summary>
		private int GetProjectApplicationKey()
		{
			Result result = Result.Success;
			int nSelectedKey = 0;
			int nSelectedCount = 0;
			string dgKey = "";
			foreach(DictionaryEntry de in VContext.ControlValues)
			{
				if(de.Key.ToString().EndsWith("gdSearch"))
				{
					dgKey = de.Key.ToString();
					break;
				}
			}
			if (dgKey != null)
			{
				if (GetControlValue(dgKey) as GridState != null)
				{
					GridState gs = GetControlValue(dgKey) as GridState;
					if(gs != null)
					{														
						if(gs.SelectedRows.Count > 0)
						{
							foreach(GridState.GridRow row in gs.SelectedRows)
							{
								foreach (GridState.GridCell cell in row.Cells)
								{  
									if(cell.Column.ID !=null)
									{
										if (cell.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey")==0)
										{
											nSelectedKey = int.Parse(cell.Value.ToString());
											nSelectedCount ++;
											break;
										}
									}
								}
							}
						}
						else
						{
							OpenSelectGridEntryMessageBox();  //call method
						}
					}
				}
			}
			if (nSelectedCount > 1)
			{
				string strz = "";
				strz = this.LoadLocalString("MultipleSelectWarning");
				OpenMessageBox(strz);
				nSelectedKey = 0;
			}
			return nSelectedKey;
		}
		/// <summary>
		/// Same lookup as GetProjectApplicationKey, but it reads the application number column and
		/// returns null instead of 0.
		/// </summary>
		private string GetProjectApplicationNumber()
		{
			Result result = Result.Success;
			string apNum = null;
			int nSelectedCount = 0;
			string dgKey = "";
			foreach(DictionaryEntry de in VContext.ControlValues)
			{
				if(de.Key.ToString().EndsWith("gdSearch"))
				{
					dgKey = de.Key.ToString();
					break;
				}
			}
			if (dgKey != null)
			{
				if (GetControlValue(dgKey) as GridState != null)
				{
					GridState gs = GetControlValue(dgKey) as GridState;
					if(gs != null)
					{														
						if(gs.SelectedRows.Count > 0)
						{
							foreach(GridState.GridRow row in gs.SelectedRows)
							{
								foreach (GridState.GridCell cell in row.Cells)
								{  
									if(cell.Column.ID !=null)
									{
										if (cell.Column.Bind.CompareTo("ProjectApplication.ApplicationNumber")==0)
										{
											apNum = cell.Value.ToString();
											nSelectedCount ++;
											break;
										}
									}
								}
							}
						}
						else
						{
							OpenSelectGridEntryMessageBox();  //call method
						}
					}
				}
			}
			if (nSelectedCount > 1)
			{
				string strz = "";
				strz = this.LoadLocalString("MultipleSelectWarning");
				OpenMessageBox(strz);
				apNum = null;
			}
			return apNum;
		}

		/// <summary>
		/// Returns the keys of every selected row and reports whether their type keys agree. For
		/// example, rows of types 5, 5 and 7 set bSameType false at the third row and end with
		/// nAPTypeKey 0, while types 5 and 5 leave it at 5.
		/// </summary>
		private ArrayList GetSelectedApplications(out bool bSameType, out int nAPTypeKey)
		{
			ArrayList selectedItems = new ArrayList();
			string dgKey = "";
			bSameType = true; //set to success by default ....
			nAPTypeKey = 0;
			foreach(DictionaryEntry de in VContext.ControlValues)
			{
				if(de.Key.ToString().EndsWith("gdSearch"))
				{
					dgKey = de.Key.ToString();
					break;
				}
			}
			if (dgKey != null)
			{
				if (GetControlValue(dgKey) as GridState != null)
				{
					GridState gs = GetControlValue(dgKey) as GridState;
					if(gs != null)
					{	
						if(gs.SelectedRows.Count > 0)
						{
							int nTypeKey = 0;
							int nTempTypeKey = 0;
							selectedItems = new ArrayList(gs.SelectedRows.Count);
							foreach(GridState.GridRow row in gs.SelectedRows)
							{
								nTempTypeKey = nTypeKey;										
								foreach (GridState.GridCell cell in row.Cells)
								{  
									if(cell.Column.ID !=null)
									{
										if (cell.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey")==0)
										{
											selectedItems.Add(int.Parse(cell.Value.ToString()));
										}
										else if(cell.Column.Bind.CompareTo("ProjectApplication.ApplicationType.ApplicationTypeKey")==0)
										{
											nTypeKey = int.Parse(cell.Value.ToString());

											nAPTypeKey = nTypeKey;
											// nTempTypeKey holds the previous row's type key. The
											// greater-than-1 test skips the comparison on the
											// first row, where that value is still 0.
											if (nTempTypeKey > 1 && nTypeKey != nTempTypeKey)
											{
												bSameType = false;
											}
										}
									}
								}
							}
						}
						else
						{
							OpenSelectGridEntryMessageBox();  //call method
						}
					}
				}
			}
			if (!bSameType)
			{
				nAPTypeKey = 0;
			}
			return selectedItems;
		}
		/// <summary>
		/// Checks every key without stopping at the first failure, so one message lists every
		/// application lacking rights, and the method then returns false. For example, A1 and A2
		/// with only A2 lacking the status right give one message naming A2.
		/// </summary>
		private bool CheckApTypeAccess(ArrayList oSelectedAp, string typeMenuItem, string statusMenuItem, string msg)
		{
			int selectedAP = 0;
			string selectedAPs = "";
			bool bAccessRights = true;
			IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
			if (app != null)
			{
				for (int i = 0; i < oSelectedAp.Count; i++)
				{
					selectedAP = (int)oSelectedAp[i];
					app.Clear();
					app.ProjectApplicationKey = selectedAP;
					app.LoadByKey();
					// -- User must have access to Processing menu item and status
					bAccessRights = CurrentUser.HaveAccRight(
					"CDR/Project/Application Types/" + app.ApplicationType.ApplicationType + 
					"/Application/View Application" +
					"/" + typeMenuItem
					,
					"CDR/Project/Status Codes/Application/View Application" +
					"/" + statusMenuItem +
					"/Status/" + app.ProjectApplicationStatus.Code
					);
						
					if (!bAccessRights)
					{
						if (selectedAPs.Length > 0)
						{
							selectedAPs += ", ";
						}
						selectedAPs += app.ApplicationNumber;
					}
				}
				if (selectedAPs.Length > 0)
				{
					bAccessRights = false;
					OpenMessageBox("User has insufficent access to " + msg + " for Applications " + selectedAPs);
				}
			}
			return bAccessRights;
		}
		/// <summary>
		/// The GridEntryMustBeSelected message is shared by every action that needs a grid
		/// selection.
		/// </summary>
		private void OpenSelectGridEntryMessageBox()
		{
			string strz = "";
			strz = this.LoadLocalString("GridEntryMustBeSelected");
			OpenMessageBox(strz);
		}
		#endregion
	}	
}
