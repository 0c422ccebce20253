/*
 * Searches project applications, steps through the matches, clears the search, opens lookup popups
 * and fills the viewer's tab panel. OnSearchApplications loads matches into the search-collection
 * component and shows the first one. OnViewPrevious and OnViewNext then move
 * CurrentlyViewedApplicationIndex through that same collection, so a search has to run before they
 * have anything to show. All three paths check view rights per record. They keep ViewDisabled in
 * step with whether the blank "no rights" panel or the full viewer is swapped into the information
 * area. Each Rule_swp handler loads one tab control into the shared tpApplInfo panel, stores the
 * tab name in CurrentTab state, registers the tab and applies that tab's access settings.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.Property;

namespace Welririx.CDR.Project
{
	public partial class ProjApplicationViewerApplet: ApplicationViewerBaseApplet
	{
		/// <summary>
		/// Lets the base class clear its own state first, then drops this applet's per-view values:
		/// popup key, search position, view-disabled and access flags, tab decorator and header ID.
		/// It also removes the popup source entry kept in session rather than in applet state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			ClearStateValue (m_KeyFromPopup);
			ClearStateValue ("CurrentApType");
			ClearStateValue ("CurrentPage");
			ClearStateValue ("InOriginalInitialLoad");
			ClearStateValue ("IsAddNotUpdate");
			ClearStateValue (m_STATE_GBInformationID);
			ClearStateValue (m_STATE_IsForModelHomes);
			ClearStateValue (m_STATE_LINKDELETETYPE);
			ClearStateValue (m_STATE_LINKDELETEKEY);
			ClearStateValue (m_STATE_LINKDELETECLOSEVIEWFLAG);
			ClearStateValue ("RelatedGridSettings");
			ClearStateValue ("HasViewAccess");
			ClearStateValue ("WasLastShown");
			ClearStateValue ("TabDecorator");
			ClearStateValue ("IsAddNotUpdate");
			ClearStateValue (m_STATE_CurrentAppIndex);
			ClearStateValue ("IsZoomView");
			ClearStateValue (m_STATE_ViewDisabled);
			ClearStateValue ("uccHeaderDecoratedID");
			ClearStateValue ("PrevSource");
			VContext.Session.Remove (SessionPopupSource);
		}

		/// <summary>
		/// Collects criteria from the search component and from the address search child applet,
		/// loads the matches into the search collection and shows the first match. Showing a match
		/// means checking rights and swapping in either the full viewer or the blank panel.
		/// </summary>
		public Result OnSearchApplications()
		{
			Result result = Result.Success;

			IProjectApplication search = (IProjectApplication) CompList.GetByID (m_COMPID_PROJapp_Search);
			IProjectApplication appl = (IProjectApplication) CompList.GetByID ("ProjectApplication");
			IProjectApplicationCollection rc = (IProjectApplicationCollection) CompList.GetByID (m_COMPID_PROJapp_SearchColl);

			appl.Clear ();

			if (rc != null && search != null && appl != null) 
			{
				DBOperativeCollection baseOps = new DBOperativeCollection ();
				DBOperativeCollection searchOps = new DBOperativeCollection ();

				// baseOps always holds this one entry. Phase name and application number each add
				// a Like filter only when non-empty, so blank search fields add no condition.
				baseOps.Add (new IDOperativeByCommonID ("CDR.Project", m_APPL));
				if (search.ProjectPhaseName != null && search.ProjectPhaseName.Length > 0)
				{
					searchOps.Add (new IDOperativeByCommonID("CDR.Project", "ProjectApplication.ProjectPhaseName", ComparisonOperator.Like, search.ProjectPhaseName));
				}
				
				if (search.ApplicationNumber != null && search.ApplicationNumber.Length > 0)
				{
					searchOps.Add (new IDOperativeByCommonID("CDR.Project", "ProjectApplication.ApplicationNumber", ComparisonOperator.Like, search.ApplicationNumber));
				}

				CDBSchema unit = null;

				VisualDelegate siteApplet = FindChild ("Welririx.Property.AddressSearchApplet");
				VisualApplet vApplet = null;

				DBOperativeCollection associatedOps = new DBOperativeCollection();
				DBOperativeCollection addressOps = new DBOperativeCollection();

				// Address criteria are gathered only when the address search child applet is
				// present; otherwise searchOps holds just the two text filters.
				if (siteApplet != null && associatedOps != null && addressOps != null) 
				{
					// The child applet appends its own criteria to searchOps. The address
					// component then adds its tables to the schema through unit, and an applet
					// instance built over the same child reads the control values twice. The first
					// read fills associatedOps with associated-property address criteria, the
					// second fills addressOps with the application's own address criteria.
					result += CallChildApplet(siteApplet, "GetSearchParams", new object[] {null, searchOps, false});

					IAddress addressCompTarget = (IAddress) NewComponent ("Welririx.Property.Address");
					SchemaLoader siteSchemaLoader = ServerApplication.GetSchemaLoader (CurrentUser.GetProvider ());
					result = addressCompTarget.AddTablesToSchema (siteSchemaLoader, "CDR.Project", "ProjectApplication.Address", ref unit);
					if (result.IsSuccess) { result = VisualApplet.GetAppletInstance (out vApplet, new VisualContext (null, Page, null, siteApplet.AppletID, siteApplet.Moniker, VContext.Data)); }

					if (vApplet != null && result.IsSuccess) { result = vApplet.GetSearchParams (VContext.ControlValues.GetEnumerator (), "CDR.Project", "ProjectApplication.AssociatedProperties.Address", null, associatedOps, null, false); }
					if (vApplet != null && result.IsSuccess) { result = vApplet.GetSearchParams (VContext.ControlValues.GetEnumerator (), "CDR.Project", "ProjectApplication.Address", null, addressOps, null, false); }

					// When any associated-address criterion exists, matches are further limited to
					// associated properties whose isLinkedLocation is "Y".
					if (associatedOps.Count > 0) { associatedOps.Add (new IDOperativeByCommonID ("CDR.Project", "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y")); }
				}

				// baseOps alone does not count as a search. At least one text, address or
				// associated-address criterion is needed, otherwise the NeedSearchParams message
				// is shown and nothing is loaded.
				if (searchOps.Count > 0 || addressOps.Count > 0 || associatedOps.Count > 0) 
				{
					//Declaration of the Collection Join
					result = rc.LoadByLinkedAssociatedAddress (baseOps, searchOps, addressOps, associatedOps, 101);
					if (result.IsSuccess) 
					{
						if (rc.Count > 0) 
						{
							// Starting at index 0 means OnViewPrevious reports FirstRecord until
							// OnViewNext has moved forward. The first row's primary key, cast to
							// int, becomes the key the application component loads.
							CurrentlyViewedApplicationIndex = 0;
							appl.ProjectApplicationKey = (int) rc [0].PrimaryKey;
							result += appl.LoadByKey ();
							result += SetPrimaryApplicant();
							// The billing account is set only for users whose server license
							// includes CDR Billing.
							if (CurrentUser.HasPurchasedServerLicense ("CDR Billing"))
							{
								result += SetAccountNumber ((appl.Application as IApplication).Account);
							}

							//Set the Nav buttons based on if we are on the first or last record, or if only one record has been returned.
							if (rc.Count > 1) 
							{
								DisableNextAndPreviousButton (false);
							}
							else 
							{
								DisableNextAndPreviousButton (true);
							}

							//get Status to see if user has right to view
							bool hasAccess = CurrentUser.HaveAccRight ("CDR/Project/Application Types/" + appl.ApplicationType.ApplicationType + "/Application/View Application/View Application", "CDR/Project/Status Codes/Application/View Application/View/Status/" + appl.ProjectApplicationStatus.Code);
							//is user has no access then disable view
							HasViewAccess = hasAccess;
							// Viewing needs both rights: one for the application type and one for
							// the current status code. HasViewAccess is updated before the nav bar
							// access is set.
							SetNavBarButtonAccess ().Assert (); 
							if (!hasAccess) //switch to gb "no rights"
							{
								string userMessage = null;
								result += LoadLocalString (ref userMessage, "GBInfoTitle");
								// The localized GBInfoTitle text is formatted with the application
								// number; if the string is missing or empty, it is passed on to
								// the title unformatted.
								if (userMessage != null && userMessage.Length > 0) {	userMessage = String.Format (userMessage, appl.ApplicationNumber); }
								// Clearing the component before the swap keeps the denied record's
								// data out of the information panel.
								result += appl.Clear (); // clear out fields in information panl too.
								
								//the following two lines must be in exactly this order
								//Get the schema reloaded and all the GBs set up
								// Interface for applet
								result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerBlankGB.ascx");

								// Info panel title
								result += SetBlankGBTitle (userMessage, true);
								// ViewDisabled marks the blank panel as the one showing;
								// OnViewPrevious and OnViewNext read it to decide whether a swap
								// back is needed.
								ViewDisabled = true; 
							} 
							else 
							{
								//The job now is to collapse the original search GB and then swap out the viewer info panel
								result += CollapseSearchGB();
								if(result.IsSuccess)
								{
									result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerSwap.ascx");

									result += SetViewerTitle ();
									ViewDisabled = false; 
								}
							}
						}
						else 
						{
							// With zero matches, navigation is disabled and the blank panel is
							// shown. If the labelNoAccess control is found, it is given a "No
							// record found." message instead of a title.
							result += DisableNextAndPreviousButton (true);
							result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerBlankGB.ascx");
							//now after retro-fitting everything, we could not find the appl# so we don't know what the title should be.
							//but we may still need to set up area else the rest doesn't work..
							Label lbl = (Label)FindControl (GetDecoratedName ("labelNoAccess"));
							if (lbl != null) 
							{
								lbl.Text = "No record found.";
							}
						}
					    // The search text is refreshed after every successful load, including when
					    // the count is 0.
					    result += SetSearchText(rc.Count);
					}
				}
                else 
				{
					result += DisplayMessage("NeedSearchParams");
				}

			}

			return result;

		}


		/// <summary>
		/// Moves one row back in the stored results; at index 0 it shows the FirstRecord message
		/// instead.
		/// </summary>
		public Result OnViewPrevious()
		{
			Result result = Result.Success;

			if (CurrentlyViewedApplicationIndex > 0) 
			{
				IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
				IProjectApplicationCollection rc = (IProjectApplicationCollection)CompList.GetByID (m_COMPID_PROJapp_SearchColl);

				if (appl != null && rc != null) 
				{
					// The pre-decrement changes the stored index before the row is read; from
					// index 2 this loads rc[1] and leaves the index at 1.
					appl.ProjectApplicationKey = (int) rc [--CurrentlyViewedApplicationIndex].PrimaryKey;
					result = appl.LoadByKey ();
					result += SetPrimaryApplicant();

					//get Status to see if user has right to view
					bool hasAccess = CurrentUser.HaveAccRight ("CDR/Project/Application Types/" + appl.ApplicationType.ApplicationType + "/Application/View Application/View Application", "CDR/Project/Status Codes/Application/View Application/View/Status/" + appl.ProjectApplicationStatus.Code);
					//is user has no access then disable view
					HasViewAccess = hasAccess;
					SetNavBarButtonAccess ().Assert (); 
					if (!hasAccess) //switch to gb "no rights"
					{
						string userMessage = null;
						result += LoadLocalString (ref userMessage, "GBInfoTitle");
						if (userMessage != null && userMessage.Length > 0) {	userMessage = String.Format (userMessage, appl.ApplicationNumber); }
						result += appl.Clear (); // clear out fields in information panl too.
						// The blank panel is swapped in only when the full viewer is showing. If
						// it is already blank, only its title is replaced (false flag) and the
						// view is not swapped again.
						if (!ViewDisabled)
						{
							//the following two lines must be in exactly this order
							//Get the schema reloaded and all the GBs set up
							// Interface for applet
							result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerBlankGB.ascx");
							// Info panel title
							result += SetBlankGBTitle (userMessage, true);
							ViewDisabled = true;
						}
						else
						{
							// Only set title
							result += SetBlankGBTitle (userMessage, false); 
						}
					} 
					else 
					{
						// If the blank panel was showing, the full viewer is swapped back.
						// Otherwise the header and tab-page controls are swapped again for the new
						// record and WasLastShown is set. Header text and title are set only when
						// these steps succeeded.
						if (ViewDisabled)
						{
							result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerSwap.ascx");
							ViewDisabled = false; 
						}
						else
						{
							result += SwapView( uccHeaderDecoratedID + "uccHeader", PagePath + "/ProjApplicationViewerHeader.ascx");
							result += SwapView( uccHeaderDecoratedID + "uccTabPages", PagePath + "/ProjApplicationViewerTabPages.ascx");
							WasLastShown = true;
						}
						if (result.IsSuccess) { result += SetHeaderAreaText (); result += SetViewerTitle (); }
					}
				}
			}
			else
			{
				result += DisplayMessage("FirstRecord");
			}

			return result;
		}

		/// <summary>
		/// Mirrors OnViewPrevious in the other direction. It returns Success without doing anything
		/// when either component is missing.
		/// </summary>
		public Result OnViewNext()
		{
			Result result = Result.Success;

			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
			IProjectApplicationCollection rc = (IProjectApplicationCollection)CompList.GetByID (m_COMPID_PROJapp_SearchColl);

			if (appl!= null && rc != null)
			{
				// Guards the upper bound. With 3 rows and index 2, 2 < 2 fails and LastRecord is
				// shown; with an empty collection, 0 < -1 fails the same way.
				if (CurrentlyViewedApplicationIndex < (rc.Count - 1))
				{
					appl.ProjectApplicationKey = (int) rc [++CurrentlyViewedApplicationIndex].PrimaryKey;
					result = appl.LoadByKey ();
					result += SetPrimaryApplicant();

					//get Status to see if user has right to view
					bool hasAccess = CurrentUser.HaveAccRight ("CDR/Project/Application Types/" + appl.ApplicationType.ApplicationType + "/Application/View Application/View Application", "CDR/Project/Status Codes/Application/View Application/View/Status/" + appl.ProjectApplicationStatus.Code);
					//is user has no access then disable view
					HasViewAccess = hasAccess;
					SetNavBarButtonAccess ().Assert (); 
					if (!hasAccess) //switch to gb "no rights"
					{
						string userMessage = null;
						result += LoadLocalString (ref userMessage, "GBInfoTitle");
						if (userMessage != null && userMessage.Length > 0) {	userMessage = String.Format (userMessage, appl.ApplicationNumber); }
						result += appl.Clear (); // clear out fields in information panl too.
						if (!ViewDisabled)
						{
							//the following two lines must be in exactly this order
							//Get the schema reloaded and all the GBs set up
							// Interface for applet
							result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerBlankGB.ascx");
							// Info panel title
							result += SetBlankGBTitle (userMessage, true);
							ViewDisabled = true;
						}
						else
						{
							// Only set title
							result += SetBlankGBTitle (userMessage, false); 
						}
					} 
					else 
					{
						if (ViewDisabled)
						{
							result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerSwap.ascx");
							ViewDisabled = false; 
						}
						else
						{
							result += SwapView( uccHeaderDecoratedID + "uccHeader", PagePath + "/ProjApplicationViewerHeader.ascx");
							result += SwapView( uccHeaderDecoratedID + "uccTabPages", PagePath + "/ProjApplicationViewerTabPages.ascx");
							WasLastShown = true;
						}
						if (result.IsSuccess) { result += SetHeaderAreaText (); result += SetViewerTitle (); }
					}
				}
				else 
				{
					result += DisplayMessage("LastRecord");
				}
			}

			return result;
		}


		/// <summary>
		/// Clears the application, points the primary-address read-only child applet at the
		/// now-cleared address key, then clears the search component and results. After that it
		/// blanks every search control, disables the action and nav buttons, and shows the plain
		/// blank panel.
		/// </summary>
		public Result OnClear(){
			Result result = Result.Success;

			IProjectApplication search = (IProjectApplication)CompList.GetByID (m_COMPID_PROJapp_Search);
			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
			IProjectApplicationCollection rc = (IProjectApplicationCollection)CompList.GetByID (m_COMPID_PROJapp_SearchColl);

			if (appl != null)
			{
				result = appl.Clear ();
				if (result.IsSuccess)
				{
					VisualDelegate addressApplet = FindChild ("Welririx.Property.AddressPrimaryReadOnlyApplet");
					if (addressApplet != null)
					{
						result += CallChildApplet (addressApplet, "LoadPrimaryKey", new object[] { appl.Address.AddressKey });
					}
				}
			}
			if (search != null) { result += search.Clear (); }
			if (rc != null) { result += rc.Clear (); }

			// Matching keys are collected first and changed in a second pass, so the ControlValues
			// enumeration has finished before any value is set.
			IDictionaryEnumerator enumControlValues = VContext.ControlValues.GetEnumerator ();
			ArrayList alControls = new ArrayList ();

			while (enumControlValues.MoveNext ()) 
			{
				// The non-short-circuit | evaluates all three tests. A key matches if it contains
				// any of the prefixes anywhere, not only at its start.
				if ((enumControlValues.Key.ToString ().IndexOf ("SearchEdit_") != -1) | (enumControlValues.Key.ToString ().IndexOf ("SearchCheck_") != -1) | (enumControlValues.Key.ToString ().IndexOf ("SearchRange_") != -1)) {
					alControls.Add (enumControlValues.Key.ToString ());
				}
			}
			foreach (object a in alControls)
			{
				if (a.ToString ().IndexOf ("SearchEdit_") != -1) 
				{
					result = SetControlValue (a.ToString (), "");
				}
				else if (a.ToString ().IndexOf ("SearchCheck_") != -1) 
				{
					result = SetControlValue (a.ToString (), false);
				} 
				else 
				{
					// A range control is emptied by sending a set-value command to each EditBox
					// among its items; this branch does not change result.
					SearchRange sr = GetControlValue (a.ToString ()) as SearchRange;
					foreach (System.Web.UI.Control ctrl in sr.Items) 
					{
						if (ctrl is EditBox) 
						{
							Page.AddCommand (new CmdSetControlValue (ctrl.ID, ""));
						}
					}
				}
				// Because each SetControlValue assigns result, the loop stops at the first failed
				// set.
				if (!result.IsSuccess) { break; }
			}

			result += Page.AddCommand (new CmdSetInternalButtonDisabled(ActionButtonID, true));
			result += DisableNextAndPreviousButton (true);

			result += SwapView (m_UCCID_InformationUCC, PagePath + "/ProjectInformationViewerBlank.ascx");

			return result;
		}

		/// <summary>
		/// Opens the applications popup; OnApplicationNoClosed receives whatever it returns.
		/// </summary>
		public Result OnApplicationNoPopup()
		{
			Result result = Result.Success;

			result = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(OnApplicationNoClosed), new object[1] {true});

			return result;
		}
		public Result OnApplicationNoClosed( params object[] obj )
		{ 
			Result result = Result.Success;
			// Only a GridState as the first argument is used; its selected key goes into the
			// control whose name contains EBApplicationNumber. Any other return is ignored.
			if(obj.Length > 0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];
				result += SetControlValueContaining("EBApplicationNumber", gridState.SelectedKey);
			}
			return result;
		}

		//Code for Tab Switching on Viewer

		public Result Rule_swpApplicants( params object[] keys )
		{
			// Each tab handler fills the tpApplInfo panel, prefixed with TabDecorator, using
			// keys[0] as the tab ID, so keys needs at least one string element. AddTabId records
			// the tab name, that ID and the handler's own name.
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");
			// Unlike most tabs, CurrentTab is saved before FillTab here, and applicant access is
			// applied only when the fill succeeded.
			SaveStateValue ("CurrentTab", "Applicants");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabApplicants.ascx");
			AddTabId ("Applicants", (string)keys[0], "Rule_swpApplicants");
			if (result.IsSuccess) { result += SetAccessOnApplicantsArea (); }
			return result;
		}

		public Result Rule_swpReviews( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabReviews.ascx");
			SaveStateValue ("CurrentTab", "Reviews");
			AddTabId ("Reviews", (string)keys[0], "Rule_swpReviews");

			result += SetAccessOnReviewsArea (); 

			return result;
		}

		public Result Rule_swpInspections( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabInspections.ascx");
			SaveStateValue ("CurrentTab", "Inspections");
			AddTabId ("Inspections", (string)keys[0], "Rule_swpInspections");

			result += SetAccessOnInspectionsArea ();

			return result;
		}

		public Result Rule_swpConditions( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabConditions.ascx");
			SaveStateValue ("CurrentTab", "Conditions");
			AddTabId ("Conditions", (string)keys[0], "Rule_swpConditions");

			result += SetAccessOnConditionsArea ();

			return result;
		}

		public Result Rule_swpProfLicense( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabProfessionalLicense.ascx");
			SaveStateValue ("CurrentTab", "Required Licenses");
			AddTabId ("Required Licenses", (string)keys[0], "Rule_swpProfLicense");

			result += SetAccessOnProfLicenseArea ();

			return result;
		}

		public Result Rule_swpApplicationDetails( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");
			SaveStateValue ("CurrentTab", "Application Details");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplicationViewerDetails.ascx");
			AddTabId ("Application Details", (string)keys[0], "Rule_swpApplicationDetails");

			result += SetAccessOnApplicationDetailsArea (); 

			return result;
		}

		public Result Rule_swpAttachments( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabAttachments.ascx");
			SaveStateValue ("CurrentTab", "Attachments");
			AddTabId ("Attachments", (string)keys[0], "Rule_swpAttachments");
			// Attachment access runs only after a successful fill, and its result replaces rather
			// than adds to the fill result.
			if (result.IsSuccess) {	result = SetAccessOnAttachmentArea(); }
			return result;
		}

		public Result Rule_swpJobDescription( params object[] keys )
		{
			Result result = Result.Success;

			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);

			// Job description is the only tab here that sets BoolOnParentTab; every other handler
			// clears it. It stores m_defaultTabID as its tab name and also sets the parent/child
			// grid titles.
			SaveStateValue ("BoolOnParentTab", true);

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabJobDesc.ascx");
			SaveStateValue ("CurrentTab", m_defaultTabID);
			AddTabId (m_defaultTabID, (string)keys[0], "Rule_swpJobDescription");

			result += SetAccessOnJobDescriptionArea ();
			SetParentChildGridTitles ();

			return result;
		}

		public Result Rule_swpValuations( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabValuation.ascx");
			SaveStateValue ("CurrentTab", "Valuations");
			AddTabId ("Valuations", (string)keys[0], "Rule_swpValuations");
			result += SetAccessOnValuationsArea(); 

			return result;
		}

		public Result Rule_swpBonds( params object[] keys )
		{
			Result result = Result.Success;

			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabBonds.ascx");
			SaveStateValue ("CurrentTab", "Bonds");
			AddTabId ("Bonds", (string)keys[0], "Rule_swpBonds");
			result += SetAccessOnBondsArea();

			return result;
		}

		public Result Rule_swpProperty( params object[] keys )
		{
			Result result = Result.Success;

			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabProperty.ascx");
			SaveStateValue ("CurrentTab", "Sites");
			AddTabId ("Sites", (string)keys[0], "Rule_swpProperty");

			// The Sites tab also runs the linked-locations review before its access settings.
			result += OnReviewLinkedLocations ();
			result += SetAccessOnSitesArea ();

			return result;
		}

		public Result Rule_swpEmployees( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabEmployees.ascx");
			SaveStateValue ("CurrentTab", "Employees");
			AddTabId ("Employees", (string)keys[0], "Rule_swpEmployees");
			result += SetAccessOnEmployeesArea();

			return result;
		}

		public Result Rule_swpLogs( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerLogs.ascx");
			SaveStateValue ("CurrentTab", "Logs");
			AddTabId ("Logs", (string)keys[0], "Rule_swpLogs");
			result += SetAccessOnLogsArea();

			return result;
		}

		public Result Rule_swpRelatedRecords( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue("BoolOnParentTab");

			result = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabRelatedRecords.ascx");
			SaveStateValue("CurrentTab", "Related Records");
			// The related-applications grid is set up after the tab control is loaded and before
			// the tab is registered.
			SetupRelatedApplicationsGrid();
			AddTabId("Related Records", (string)keys[0], "Rule_swpRelatedRecords");

			result += SetAccessOnRelatedRecordsArea();

			return result;
		}

		public Result Rule_swpModelHomes( params object[] keys )
		{
			Result result = Result.Success;

			ClearStateValue ("BoolOnParentTab");

			IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
			// Models are loaded by model type before the tab is filled, and PopulateModelGrid runs
			// after the fill to load them into its grid.
			appl.Models.LoadByModelType (true);

			result = FillTab (TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/ProjApplViewerTabModel.ascx");

			SaveStateValue ("CurrentTab", "Model Homes");
			AddTabId ("Model Homes", (string)keys[0], "Rule_swpModelHomes");

			result += PopulateModelGrid ();
			result += SetAccessOnModelHomesArea ();

			return result;
		}


		//Code for Bond Selection Popup

		private string SourceId
		{
			// Reads as an empty string when nothing is stored. Setting an empty string removes the
			// state entry instead of saving it.
			get 
			{
				if (GetStateValue ("SourceId") != null) { return (string)GetStateValue ("SourceId"); }
				return ""; 
			}
			set 
			{ 
				if (value.Length > 0) 
				{
					SaveStateValue ("SourceId", value); 
				} 
				else 
				{
					ClearStateValue ("SourceId");
				}
			}
		}

		public Result OnBondPopup ()
		{
			Result result = Result.Success;

			// The ID of the control that raised the event is kept so OnBondPopupReturn knows which
			// control gets the chosen bond.
			SourceId = VContext.SourceID;
			result = CallChildApplet ("Welririx.CDR.BondLookupApplet", new EventDelegate (OnBondPopupReturn), new object[2] { true, true });

			return result;
		}

		public Result OnBondPopupReturn (params object[] obj)
		{
			Result result = Result.Success;

			// Only an Int32 first argument is accepted; it is written to the remembered control
			// and SourceId is then reset to empty.
			if (obj.Length > 0 && obj [0] is Int32) 
			{
				int intSelected = (int)obj [0];
				
				SetControlValue (SourceId, intSelected);
				SourceId = "";
			}

			return result;
		}

		//Code for Inspection Results 
		public Result OnRecordInspectionResults()
		{
			// A null key array shows the NoRowsSelectedInGrid message. Exactly one key opens the
			// single-result applet with that key, and any other length opens the group applet with
			// the whole array. The child calls' results are not kept, so this returns Success.
			Result result = Result.Success;

			//get keys -- check for == 1 and open normally
			int[] keys = GetMultipleInspectionKeys ();

			if (keys != null) 
			{
				if (keys.Length == 1) 
				{
					CallChildApplet("Welririx.CDR.Project.ProjInspectionRecordResultApplet", new EventDelegate (OnUpdateInspectionGrid), new object[1] {keys [0]});
				}
				else
				{
					CallChildApplet("Welririx.CDR.Project.ProjInspectionRecordResultGroupApplet", new EventDelegate (OnUpdateInspectionGrid), new object[1] { keys });
				}
			} 
			else 
			{
				OpenMessageBox (LoadLocalString ("NoRowsSelectedInGrid"));
			}
			return result;
		}


		/// <summary>
		/// Refreshes only when the first value is true. It clears the inspections grid selections,
		/// reloads the application's inspections and refreshes the grid, then reloads the
		/// application if all of that succeeded. If the grid is not found, result is still Success,
		/// so the application reload runs anyway.
		/// </summary>
		public Result OnUpdateInspectionGrid(params object[] vals)
		{
			Result result = Result.Success;

			//refresh.
			if (vals.Length > 0 && (bool)vals [0] && result.IsSuccess)
			{
			
				GridState gsInsps = (GridState)GetControlValContaining(GetDecoratedName("gInspections"));
				if(gsInsps != null)
				{
					result = gsInsps.ClearSelections();

					IProjectApplication appl = (IProjectApplication)CompList.GetByID (m_APPL);
					((IReadOnlyComponent)appl.Inspections).Load ();
					result = gsInsps.Refresh(true);

				}
				//Refresh Application.
				if (result.IsSuccess)
				{
					result += OnApplicationReload ();
				}
			}

			return result;
		}
	}
}
