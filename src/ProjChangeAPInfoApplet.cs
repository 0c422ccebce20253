/*
 * Drives a popup page that changes the job description of one project application, or of several
 * at once. The single-key InitView loads one application into the component kept in CompList under
 * m_APPROJ and opens the single-change page. The list overload checks whether the chosen
 * applications share one application type and opens the multi-change page. State values
 * (CurrentPage, ChangeMode, MultiKeys, ApplicationTypeString, IsSingleAppType) carry the mode
 * between requests, and InitialLoad uses them and the milestone constraints to lock, hide or
 * require fields. The popup handlers store the calling control's id in session so their close
 * handlers can write the picked value back, and saving either validates codes and access rights
 * (single mode) or filters out constrained applications and updates the rest (multiple mode).
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.CDR;

namespace Welririx.CDR.Project
{

	/// <summary>
	/// Holds one ProjectApplication component in CompList under m_APPROJ; the load, popup and save
	/// handlers all fetch it by that id and skip their work when it is not there.
	/// </summary>
	public class ProjChangeAPInfoApplet : ChildVisualApplet
	{
		#region constants
		/// <summary>
		/// Id of the application component; the same string is used when it is added in
		/// SetDefaultValues, when it is fetched with GetByID, and in the page map built by
		/// GetMainBusObjPageCollection, so all three must stay in step.
		/// </summary>
		const string m_APPROJ = "ProjectApplication";
		#endregion
				
		#region protected properties
		/// <summary>
		/// Session key for the id of the control that opened a popup. It is prefixed with the view
		/// instance id so two open instances keep separate sources; an instance id of 42 gives
		/// "42_SOURCE".
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return this.VContext.InstanceId + "_SOURCE";
			}
		}

		/// <summary>
		/// Application type shared by the applications being changed, kept in applet state; reads
		/// as an empty string when nothing was stored. In multiple mode it is written only when
		/// every loaded application has the same type.
		/// </summary>
		protected string ApplicationTypeString
		{
			get 
			{
				if (this.GetStateValue("ApplicationTypeString") != null)
				{
					return (string)this.GetStateValue("ApplicationTypeString");
				}
				return "";
			}
			set
			{
				this.SaveStateValue("ApplicationTypeString", value);
			}
		}

		/// <summary>
		/// Reads as true when nothing is stored. SetApplicationTypeString sets it to false when two
		/// selected applications differ in type, and InitialLoad then disables the work type and
		/// occupancy type boxes.
		/// </summary>
		protected bool IsSingleAppType
		{
			get
			{
				if (this.GetStateValue("IsSingleAppType") != null)
				{
					return (bool)this.GetStateValue("IsSingleAppType");
				}
				return true;
			}
			set
			{
				this.SaveStateValue("IsSingleAppType", value);
			}
		}

		#endregion

		/// <summary>
		/// Clears every state value this applet writes plus the popup-source session entry, so a
		/// reused instance starts without the previous mode, keys or type; a new state key added
		/// elsewhere stays behind unless it is listed here too.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			ClearStateValue("CurrentPage");
			ClearStateValue("MultiKeys");
			ClearStateValue("ChangeMode");
			ClearStateValue("ApplicationTypeString");
			ClearStateValue("IsSingleAppType");

			this.VContext.Session.Remove(SessionPopupSource);
		}

		/// <summary>
		/// Rebuilds the component list with one fresh ProjectApplication for the current user under
		/// m_APPROJ. Exceptions are shown in an error box instead of being thrown, so the returned
		/// result reflects only the base call.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				result = base.SetDefaultValues();

				// Existing components are dropped first so the list holds just the new application
				// component.
				if (CompList != null)
				{
					CompList.Clear();
				}

				// Later lookups by m_APPROJ depend on this id; the component type name must match
				// the one listed in GetMainBusObjPageCollection.
				CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", this.Context.CurrentUser), m_APPROJ);

			}
			catch (Exception theException)
			{
				OpenErrorBox(theException);
			}

			return result;
		}

		/// <summary>
		/// Runs after the base load and decides which fields can be edited. Field state is set in a
		/// fixed order: square footage from the application type, then the milestone constraints,
		/// then the multiple-mode lock on work and occupancy type, so a later step can override an
		/// earlier one.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad ();

			if (result.IsSuccess)
			{
				IProjectApplication pACompClass = (IProjectApplication) CompList.GetByID(m_APPROJ);

				if (pACompClass != null)
				{                    
					// The square-footage box is disabled when the application's type uses
					// estimation and enabled otherwise; the constraint pass that follows can still
					// enable, disable or hide it.
					EditBox theSqFtCtrl	= (EditBox)this.FindControl("SquareFtEditBox");
					if (theSqFtCtrl != null)
					{
						if(pACompClass.ApplicationType.UseEstimation)
						{
							theSqFtCtrl.Enabled = false;
						}
						else
						{
							theSqFtCtrl.Enabled = true;
						}
					}

					// The running result is replaced by the constraint pass result, which is the
					// outcome of its last constraint load.
					result = InitialLoadCheckConstraints();
				}
             
				// This runs after the constraint pass, so no constraint can re-enable these two
				// boxes when the selected applications have mixed types.
				if (!IsSingleAppType)
				{
					EditBox theObj = (EditBox)this.FindControl("OccupancyTypeEditBox");
					if (theObj != null)
					{
						theObj.Enabled = false;
					}

					theObj = (EditBox)this.FindControl("WorkTypeEditBox");
					if (theObj != null)
					{
						theObj.Enabled = false;
					}
				}

			}

			return result;
		}

		/// <summary>
		/// Single-change entry. objKey must be a boxed int application key; any other value makes
		/// the cast throw and the error box is shown. The key is loaded into the m_APPROJ
		/// component, its type stored, and the single-change page opened at 850 by 686.
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result theRes = Result.Success;
			try
			{
				int iAppKey			= (int)objKey;
				IProjectApplication oAppl	= (IProjectApplication) CompList.GetByID(m_APPROJ);
				oAppl.ProjectApplicationKey	= iAppKey;
				// A failed load is turned into an exception below so its description reaches the
				// error box; the failed result is still what the method returns.
				theRes						= oAppl.LoadByKey();
				if (theRes.IsSuccess)
				{
					//Save app. type, due to PM specific. For multiple apps it only allows single app type
					this.ApplicationTypeString = oAppl.ApplicationType.ApplicationType;
					// The page name and mode are saved after the window is opened; ChangeMode
					// "Single" is what OnProjChangeAPInfoSave compares against to pick the
					// single-application validation path.
					theRes = OpenWindow(this.PagePath + "/ProjChangeAPInfo.aspx", 850, 686);
					this.SaveStateValue("CurrentPage", "ProjChangeAPInfo.aspx");
					this.SaveStateValue("ChangeMode", "Single");
				}
				else
				{
					throw new Exception(theRes.Description);
				}
			}
			catch (Exception theException)
			{
				OpenErrorBox(theException);
			}

			return theRes;
		}

		/// <summary>
		/// Binds the single-change page to the ProjectApplication business object stored under
		/// m_APPROJ.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem("ProjChangeAPInfo.aspx", "Welririx.CDR.Project.ProjectApplication", m_APPROJ));
			return Result.Success;
		}

		/// <summary>
		/// Multiple-change entry for a list of application keys. The shared application type is
		/// worked out first, and the window opens only if that succeeded; the page name, key list
		/// and "Multiple" mode are saved in either case. MultiKeys is read back by
		/// UpdateMulitpleApplications when saving.
		/// </summary>
		public Result InitView(ArrayList oKeys)
		{
			Result oResult = Result.Success;
			oResult += SetApplicationTypeString(oKeys);

			if (oResult.IsSuccess)
			{
				oResult = OpenWindow(this.PagePath + "/ProjChangeMultiAPInfo.aspx", 850, 686);
			}
			this.SaveStateValue("CurrentPage", "ProjChangeMultiAPInfo.aspx");
			this.SaveStateValue("MultiKeys", oKeys);
			this.SaveStateValue("ChangeMode", "Multiple");
			return oResult;
		}

		/// <summary>
		/// Loads each key into one reused component and compares application types. For keys 10,
		/// 11, 12 with types A, A, B: appType becomes A at 10, 11 matches, 12 differs, so
		/// IsSingleAppType is set to false, the loop stops and ApplicationTypeString is left unset.
		/// Non-int keys are skipped, keys with no data are ignored, and after a failed load the
		/// remaining keys are passed over and the failure is returned.
		/// </summary>
		private Result SetApplicationTypeString(ArrayList oKeys)
		{
			Result oResult = Result.Success;
			bool bOneType = true;
			string appType = "";

			IProjectApplication oAppl = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", this.CurrentUser.UserInfo);

			if (oAppl != null)
			{
				foreach (object oKey in oKeys)
				{
					if (oResult.IsSuccess)
					{
						// The same component serves every key, so it is cleared before the next
						// key is set and loaded.
						oAppl.Clear();

						if (oKey is int)
						{
							oAppl.ProjectApplicationKey	= Converter.CastToInt(oKey);
							oResult						= oAppl.LoadByKey();
							if (oResult.IsSuccess && !oResult.IsNoDataFound)
							{
								// An empty appType means no application has been read yet, so the
								// first loaded type becomes the one the rest are compared with.
								if (appType == "")
								{
									appType = oAppl.ApplicationType.ApplicationType;
								}
									// multiple apps, only allow 1 type
								else if (appType != oAppl.ApplicationType.ApplicationType)
								{
									bOneType = IsSingleAppType = false;
									break;
								}
							}
						}
					}
				}

				// When all types match, the common type is stored; with an empty key list or no
				// loadable keys this stores an empty string.
				if (bOneType)
				{
					ApplicationTypeString = appType;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Opens the filter-code popup for work type, filtered by the ApplicationTypeWorkType group
		/// with the stored application type and the current work type code. The source control id
		/// is saved first so OnFilterCodePopupClosed knows which control to fill.
		/// </summary>
		public Result OnWorkTypePopup()
		{
			Result oResult = Result.Success;

			IProjectApplication pACompClass = (IProjectApplication) CompList.GetByID(m_APPROJ);

			if (pACompClass != null)
			{
				this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;

					// app type should not have a value for multiple apps
				oResult = this.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", 
												new EventDelegate(this.OnFilterCodePopupClosed), 
												CDRFilterCodeGroupType.ApplicationTypeWorkType, ApplicationTypeString, pACompClass.WorkType.Code);
			}

			return oResult;
		}

		/// <summary>
		/// Opens the filter-code popup for occupancy type with one of three argument sets, chosen
		/// by which values are present. With application type and work type both set, the three
		/// codes are passed without a group type. With only a work type, the work type/occupancy
		/// group is used. With no work type, the application type/occupancy group is used, even
		/// when the application type is empty too.
		/// </summary>
		public Result OnOccupancyTypePopup()
		{
			Result oResult = Result.Success;

			IProjectApplication pACompClass = (IProjectApplication) CompList.GetByID(m_APPROJ);

			if (pACompClass != null)
			{
				this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
				if (ApplicationTypeString.Trim() != "" && pACompClass.WorkType.Code.Trim() != "")
				{
					// 3 params call, app type/work type/occup type
					oResult = this.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", 
						new EventDelegate(this.OnFilterCodePopupClosed), 
						ApplicationTypeString, pACompClass.WorkType.Code, pACompClass.OccupancyType.Code);
				}
				else if (pACompClass.WorkType.Code.Trim() != "")
				{
					// 2 params call, work type/occup type
					oResult = this.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", 
						new EventDelegate(this.OnFilterCodePopupClosed), 
						CDRFilterCodeGroupType.ApplicationWorkTypeOccupancyType, pACompClass.WorkType.Code, pACompClass.OccupancyType.Code);

				}
				else
				{
					// 2 params call, app type/occup type
					oResult = this.CallChildApplet("Welririx.CDR.Project.ProjFilterCodePopupApplet", 
						new EventDelegate(this.OnFilterCodePopupClosed), 
						CDRFilterCodeGroupType.ApplicationTypeOccupancyType, ApplicationTypeString, pACompClass.OccupancyType.Code);


				}
			}

			return oResult;
		}

		/// <summary>
		/// Close handler for both filter-code popups. info[0] is the selected code; it is written
		/// as a string into the control whose id was saved in session, the session entry is
		/// removed, and a focus command is queued for that control. With null or empty info nothing
		/// is changed and the session entry stays.
		/// </summary>
		public Result OnFilterCodePopupClosed(params object[] info)
		{
			Result result = Result.Success;

			if (info != null && info.Length > 0)
			{
				// The source id is read before the session entry is removed, since the focus
				// command below needs it as well.
				string sPopupSource = (string)this.VContext.Session[this.SessionPopupSource];
				this.SetControlValue(sPopupSource, info[0].ToString());
				this.VContext.Session.Remove(this.SessionPopupSource);

				result = this.Page.AddCommand(new CmdSetFocus(sPopupSource));
			}

			return result;
		}

		/// <summary>
		/// Drops the component list before closing, so edits made in the view are not kept.
		/// </summary>
		public void OnProjChangeAPInfoCancel()
		{
			CompList.Clear();
			CloseView();
		}

		/// <summary>
		/// Saves the change. Nothing happens unless the component exists and ValidatePageControls
		/// passes; a missing ChangeMode also does nothing and returns Success. Single mode checks
		/// the codes and the user's access right before updating; any other mode value goes through
		/// the multiple-application update.
		/// </summary>
		public Result OnProjChangeAPInfoSave()
		{
			Result theResult = Result.Success;
			IProjectApplication pACompClass = (IProjectApplication) CompList.GetByID(m_APPROJ);

			if (pACompClass != null)
			{
				bool bValidated = true;

				if(this.ValidatePageControls())
				{
					//Added for validation
					if(bValidated)
					{
						string theMode	= (string)this.GetStateValue("ChangeMode");
						if (theMode != null)
						{
							// Single mode checks the codes against the application's own type
							// rather than the stored ApplicationTypeString.
							if (theMode.CompareTo("Single") == 0)
							{	
								// app type should not have a value for multiple apps
								if (pACompClass.WorkType.Code.Trim() != "" && 
									!CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.ApplicationTypeWorkType, 
									pACompClass.ApplicationType.ApplicationType, pACompClass.WorkType.Code, this.CurrentUser))
								{
									string sMsg = "Invalid Work Type";
									SetValidationMessage(this.GetDecoratedName("WorkTypeEditBox"), sMsg);
									bValidated = false;
								}

								// Occupancy checks follow the same three cases as
								// OnOccupancyTypePopup: work type and application type both set
								// use the combined check, work type alone uses the work
								// type/occupancy group, and no work type uses the application
								// type/occupancy group. An empty occupancy code passes, and both
								// validation messages can be set in one save.
								if (pACompClass.OccupancyType.Code.Trim() != "")
								{
									if (pACompClass.WorkType.Code.Trim() != "")
									{
										if (pACompClass.ApplicationType.ApplicationType.Trim() != "")
										{
											// app type for occu. type should not have value like 'BP - Demolition' for push model
											if (!CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(
												CDRProductFamily.Project, pACompClass.ApplicationType.ApplicationType,
												pACompClass.WorkType.Code, pACompClass.OccupancyType.Code, this.CurrentUser))
											{
												string sMsg = "Invalid Occupancy Type";
												SetValidationMessage(this.GetDecoratedName("OccupancyTypeEditBox"), sMsg);
												bValidated = false;
											}
										}
										else
										{
											if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.ApplicationWorkTypeOccupancyType, 
												pACompClass.WorkType.Code, pACompClass.OccupancyType.Code, this.CurrentUser))
											{
												string sMsg = "Invalid Occupancy Type";
												SetValidationMessage(this.GetDecoratedName("OccupancyTypeEditBox"), sMsg);
												bValidated = false;
											}
										}
									}
									else if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Project, 
										CDRFilterCodeGroupType.ApplicationTypeOccupancyType, pACompClass.ApplicationType.ApplicationType, 
										pACompClass.OccupancyType.Code, this.CurrentUser))
									{
										string sMsg = "Invalid Occupancy Type";
										SetValidationMessage(this.GetDecoratedName("OccupancyTypeEditBox"), sMsg);
										bValidated = false;
									}
								}
							
								// The update runs only when all checks passed and the user holds
								// the access right whose path ends with the application's current
								// status code; a status code "S" gives a path ending in
								// ".../Status/S".
								if (bValidated)
								{
									//Check if user has security settings for the app's current proj app status
									if(CurrentUser.HaveAccRight("CDR/Project/Status Codes/Application/View Application/Action Menu/Change Job Description/Status/" + pACompClass.ProjectApplicationStatus.Code))
									{
										// On success the view closes, passing the application key
										// and number together with the success text and the viewer
										// applet to open for that key; on failure the view stays
										// open and the failed result is returned.
										theResult = pACompClass.UpdateApplication();

										if (theResult.IsSuccess)
										{
											int theAppKey	= pACompClass.ProjectApplicationKey;
											string theAppNum	= pACompClass.ApplicationNumber;
											CloseView(theAppKey, null, true, true, theAppKey, "Successfully changed the Job Description for Application #", theAppNum, "", "Welririx.CDR.Project.ProjApplicationViewerApplet", theAppKey);
										}
									}
									else
									{
										// Without the right a message box is shown, the view stays
										// open and the result stays Success.
										OpenMessageBox("Project Application is not currently active");
									}
								}
							}
							else
							{
								// bRes is set to false when some application could not be updated;
								// then the view goes through the cancel path, which clears the
								// component list before closing, instead of closing with "Save".
								bool bRes = true;
								theResult = UpdateMulitpleApplications(ref bRes);

								if (theResult.IsSuccess)
								{
									if (bRes)
									{
										theResult = this.CloseView(true, "Save");
									}
									else
									{
										OnProjChangeAPInfoCancel();
									}
								}
							}
						}
					}
				}
			}

			return theResult;
		}

		/// <summary>
		/// Opens the applications popup with one parameter set to true, the filter described by the
		/// comment below. The calling control's id is saved in session so PopupClosed can fill it.
		/// </summary>
		public Result ProjApplicationsPopup()
		{
			Result theResult = Result.Success;
			object[] oParams = new object[1];

			//Feature 77119 - only get through popup applications with SP app status
			oParams[0] = true;

			VContext.Session[this.SessionPopupSource] = VContext.SourceID;
			theResult = this.CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(this.PopupClosed),
				oParams);

			return theResult;
		}

		/// <summary>
		/// Close handler for the applications popup. info[0] must be a GridState; its SelectedKey
		/// is written as a string into the saved source control. The session entry is removed
		/// before the write, and unlike OnFilterCodePopupClosed no focus command is queued. Returns
		/// the SetControlValue result, or Success when info carries no GridState.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				string sPopupSource = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				GridState grdState = info[0] as GridState;
				if (grdState != null)
				{
					return this.SetControlValue(sPopupSource, Converter.CastToString(grdState.SelectedKey));
				}
			}

			return Result.Success;
		}

		/// <summary>
		/// Updates all keys saved in MultiKeys. Constrained applications are removed first, the
		/// rest go to the component's UpdateMultipleApplications, and keys still in the list
		/// afterwards are reported by application number with bRet set to false. For keys 5, 6, 7
		/// where 6 is constrained and 7 fails the update, one message names 6, a second names 7,
		/// and bRet becomes false. Removal by constraint alone leaves bRet true.
		/// </summary>
		private Result UpdateMulitpleApplications(ref bool bRet)
		{
			Result oResult = Result.Success;
			IProjectApplication oAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);

			if (oAppl != null)
			{
				ArrayList oKeys = new ArrayList();
				if (oKeys != null)
				{
					oKeys = (ArrayList)this.GetStateValue("MultiKeys");

					if (oKeys != null && oKeys.Count > 0)
					{
						// The key list is pruned in place, so constrained applications never reach
						// the update call.
						oResult = RemoveDisplayOnlyApplications(ref oKeys);

						// The keys left in the list after this call are treated as not updated;
						// the message below names an invalid occupancy type as the cause.
						oResult = oAppl.UpdateMultipleApplications(ref oKeys);

						if (oKeys.Count > 0)
						{
							bRet = false;
							string sName = "The following application(s) cannot be updated due to invalid Occupancy Type\n";
							IProjectApplication pA = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", this.CurrentUser.UserInfo);
	                        
							if (pA != null)
							{
								// One component is reused for every remaining key; each load
								// result is added to oResult and each application number is
								// appended on its own line.
								foreach (int oKey in oKeys)
								{
									pA.ProjectApplicationKey = oKey;
									oResult += pA.LoadByKey();
									sName += "\n" + pA.ApplicationNumber;

								}
							}

							oResult += OpenMessageBox(sName);
						}
					}
				}
			}

			return oResult;
		}

		/// <summary>
		/// For each key whose application is at a process state key above 1, loads that milestone's
		/// constraints for a fixed series of control types. The first one found set to read-only or
		/// hidden marks the application as removed and stops further checks for it. Removed keys
		/// are taken out of the list after the loop and named in one message. The returned result
		/// is that of the last load performed.
		/// </summary>
		private Result RemoveDisplayOnlyApplications(ref ArrayList oKeys)
		{
			Result oResult = Result.Success;
			ArrayList oRemoved = new ArrayList();
			string sRemovedAppls = "";
			IProjectApplication pA;

			for(int i = 0; i < oKeys.Count; i++)
			{
				// A new component is created for every key, so nothing carries over from the
				// previous application.
				pA = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, this.CurrentUser);
	                        
				if (pA != null)
				{
					pA.ProjectApplicationKey = Converter.CastToInt(oKeys[i]);
					oResult = pA.LoadByKey();

					if (oResult.IsSuccess && !oResult.IsNoDataFound)
					{
						// Applications at process state key 1 or below are not checked and stay in
						// the list.
						if(pA.ProcessState.ProcessStateKey > 1)
						{
							IConstraint spC = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Project.Constraint", null, this.CurrentUser);
							if (spC != null)
							{
								//Feature 55323 adjust to get currect constraint
								bool bValid = true;
								// Control types are checked in this order: WorkClass,
								// NumberToIssuePermitTo, ApplicationType, OccupancyType, Units,
								// PhaseNumber, SizeDescription, Subdivision, PhaseName, Priority,
								// NumberOfBuildings, NumberOfProcessingSteps, WorkDescription;
								// another field would need another block of the same shape.
								DBOperativeCollection pCond = new DBOperativeCollection();
								pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.WorkClass));
								pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
								oResult = spC.Load(pCond);
							
								if (oResult.IsSuccess && !oResult.IsNoDataFound)
								{
									// Only read-only and hidden settings remove the application;
									// any other setting, or no constraint found, leaves it in.
									if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
									{
										bValid = false;
										oRemoved.Add(pA.ProjectApplicationKey);
										sRemovedAppls += pA.ApplicationNumber;
										sRemovedAppls += "\n";
									}
								}

								// Each later block runs only while the application is still valid
								// and the previous load succeeded, so an application is added to
								// oRemoved at most once, and a failed load ends the checks for it
								// without removing it.
								if (bValid && oResult.IsSuccess)
								{

									pCond = new DBOperativeCollection();
									// The constraint component is cleared and given new conditions
									// before each load, so a block reads only its own control
									// type.
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberToIssuePermitTo));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}
								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.ApplicationType));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Same test for the ApplicationType control type at this
									// milestone state.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.OccupancyType));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Same test for the OccupancyType control type.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Units));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Same test for the Units control type.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}
								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.PhaseNumber));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.SizeDescription));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Same test for the SizeDescription control type.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}
	                        
								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Subdivision));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.PhaseName));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Priority));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Same test for the Priority control type.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberOfBuildings));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberOfProcessingSteps));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

								if (bValid && oResult.IsSuccess)
								{
									pCond = new DBOperativeCollection();
									oResult = spC.Clear();
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.WorkDescription));
									pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pA.ProcessState.ProcessStateKey));
									// Last test, for the WorkDescription control type.
									oResult = spC.Load(pCond);
								
									if (oResult.IsSuccess && !oResult.IsNoDataFound)
									{
										if (spC.Setting == CDRConstraintsEnum.SetReadOnly || spC.Setting == CDRConstraintsEnum.SetHidden)
										{
											bValid = false;
											oRemoved.Add(pA.ProjectApplicationKey);
											sRemovedAppls += pA.ApplicationNumber;
											sRemovedAppls += "\n";
										}
									}

								}

							}
						}
					}
				}
			}

			// Keys are removed after the loop so the index walk over oKeys above is not disturbed;
			// each removal takes out the matching key value.
			foreach(int i in oRemoved)
			{
				oKeys.Remove(i);
			}

			// A single message lists every removed application, one number per line.
			if (oRemoved.Count > 0)
			{
				OpenMessageBox("The following application(s) cannot be updated: \n" + sRemovedAppls);
			}
			return oResult;
		}

		/// <summary>
		/// Applies milestone constraints to the single-change page when the application's process
		/// state key is above 1. Each block loads the constraint for one control type at that state
		/// and sets Required, Enabled or Visible on the matching control. Every block runs whatever
		/// earlier blocks returned; a constraint not found or set to SetDefaultOnly leaves its
		/// control untouched. The returned result is from the last load, the WorkDescription one,
		/// and InitialLoad returns it.
		/// </summary>
		private Result InitialLoadCheckConstraints()
		{
			Result oResult = Result.Success;
			IProjectApplication pACompClass = (IProjectApplication) CompList.GetByID(m_APPROJ);

			if (pACompClass != null)
			{
				if (pACompClass.ProcessState.ProcessStateKey > 1)
				{
					IConstraint spC = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Project.Constraint", null, this.CurrentUser);
					if (spC != null)
					{
						//Feature 55323 adjust to get currect constraint
						DBOperativeCollection pCond = new DBOperativeCollection();
						// The NumberToIssuePermitTo constraint drives the ebCalculatedVal box.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberToIssuePermitTo));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl;
						
						//Constraint No:1 ، Calculated Construction Value
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl = (EditBox)this.FindControl("ebCalculatedVal");

							if (ConstrolledControl != null)
							{
								// For ebCalculatedVal only SetHidden is acted on; other settings
								// leave it as it is.
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl.Visible = false;
										break;
								}
							}
						}

						//Constraint No:2 ، Declared Construction Value
						pCond = new DBOperativeCollection();
						// Each block clears the constraint component and builds a new condition
						// collection before the next load.
						spC.Clear();
						// The WorkClass constraint drives DeclaredValEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.WorkClass));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl2;

						//Constraint No:2 ، Declared Construction Value
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl2 = (EditBox)this.FindControl("DeclaredValEditBox");

							if (ConstrolledControl2 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl2.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl2.Enabled	= false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl2.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl2.Enabled	= true;
										break;
								}
							}
						}

						//Constraint No:3 ، Total Floor Area
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The Units constraint drives both SquareFtEditBox and
						// UnitOfMeasureEditBox with the same setting.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Units));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create 2 constrolled Control
						EditBox ConstrolledControl3;
						EditBox ConstrolledControl4;
						//Constraint No:3 ، Total Floor Area
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl3 = (EditBox)this.FindControl("SquareFtEditBox");

							if (ConstrolledControl3 != null)
							{
								switch (spC.Setting)
								{
									// SetRequired and SetEnabled enable the square-footage box,
									// overriding the estimation-based disabling done earlier in
									// InitialLoad; SetReadOnly disables it whatever the estimation
									// flag said.
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl3.Required = true;
										ConstrolledControl3.Enabled	= true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl3.Enabled	= false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl3.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl3.Enabled	= true;
										break;
								}
							}

							ConstrolledControl4 = (EditBox)this.FindControl("UnitOfMeasureEditBox");

							if (ConstrolledControl4 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl4.Required = true;
										ConstrolledControl4.Enabled	= true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl4.Enabled	= false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl4.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl4.Enabled	= true;
										break;
								}
							}
						}

						//Constraint No:4 ، Size Descreption
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The SizeDescription constraint drives SizeDescriptionEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.SizeDescription));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl6;

						//Constraint No:4 ، Size Descreption
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl6 = (EditBox)this.FindControl("SizeDescriptionEditBox");

							if (ConstrolledControl6 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl6.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
                                        ConstrolledControl6.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl6.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl6.Enabled	= true;
										break;
								}
							}
						}
                                
						//Constraint No:19 ، Phase Number
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The PhaseNumber constraint drives PhaseNumberEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.PhaseNumber));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl7;

						//Constraint No:19 ، Phase Number
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl7 = (EditBox)this.FindControl("PhaseNumberEditBox");

							if (ConstrolledControl7 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl7.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl7.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl7.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl7.Enabled	= true;
										break;
								}
							}
						}


						//Constraint No:20 ، Subdivision
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The Subdivision constraint drives SubdivisionEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Subdivision));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl8;

						//Constraint No:20 ، Subdivision
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl8 = (EditBox)this.FindControl("SubdivisionEditBox");

							if (ConstrolledControl8 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl8.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl8.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl8.Visible = false;
										break;

									case CDRConstraintsEnum.SetEnabled:
										ConstrolledControl8.Enabled	= true;
										break;
								}
							}
						}

						//Constraint No:6 ، Work Type
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The ApplicationType constraint drives WorkTypeEditBox; this switch has
						// no SetEnabled case, so it can only mark the box required, disable it or
						// hide it.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.ApplicationType));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl9;

						//Constraint No:6 ، Work Type
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl9 = (EditBox)this.FindControl("WorkTypeEditBox");

							if (ConstrolledControl9 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl9.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
                                        ConstrolledControl9.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl9.Visible = false;
										break;
								}
							}
						}

						//Constraint No:18 ، Phase Name
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The PhaseName constraint drives PhaseNameEditBox, again without an
						// enabling case.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.PhaseName));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl10;

						//Constraint No:18 ، Phase Name
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl10 = (EditBox)this.FindControl("PhaseNameEditBox");

							if (ConstrolledControl10 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl10.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
                                        ConstrolledControl10.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl10.Visible = false;
										break;
								}
							}
						}

						//Constraint No:11 ، No of Project
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The NumberOfBuildings constraint drives NoOfProjEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberOfBuildings));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl11;

						//Constraint No:11 ، No of Project
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl11 = (EditBox)this.FindControl("NoOfProjEditBox");

							if (ConstrolledControl11 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl11.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl11.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl11.Visible = false;
										break;
								}
							}
						}
                                        
						//Constraint No:12 ، No of Pg
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The NumberOfProcessingSteps constraint drives NoOfPgEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.NumberOfProcessingSteps));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl12;

						//Constraint No:12 ، No of Pg
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl12 = (EditBox)this.FindControl("NoOfPgEditBox");

							if (ConstrolledControl12 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl12.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl12.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl12.Visible = false;
										break;
								}
							}
						}

						//Constraint No:10 ، Priority
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The Priority constraint drives PriorityEditBox.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.Priority));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl13;

						//Constraint No:10 ، Priority
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl13 = (EditBox)this.FindControl("PriorityEditBox");

							if (ConstrolledControl13 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl13.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl13.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl13.Visible = false;
										break;
								}
							}
						}

						//Constraint No:7 ، Occupancy Type
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The OccupancyType constraint drives OccupancyTypeEditBox; in multiple
						// mode InitialLoad disables this box afterwards whatever is set here.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.OccupancyType));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						EditBox ConstrolledControl14;

						//Constraint No:7 ، Occupancy Type
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl14 = (EditBox)this.FindControl("OccupancyTypeEditBox");

							if (ConstrolledControl14 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl14.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl14.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl14.Visible = false;
										break;
								}
							}
						}

						//Constraint No:9 ، Description of Work
						pCond = new DBOperativeCollection();
						spC.Clear();
						// The WorkDescription constraint drives the HTMLDescOfWork comments
						// control and the GroupBox2 group box.
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", Welririx.Core.Data.ComparisonOperator.Equal, CDRConstraintControlEnum.WorkDescription));
						pCond.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", Welririx.Core.Data.ComparisonOperator.Equal, pACompClass.ProcessState.ProcessStateKey));
						oResult = spC.Load(pCond);

						//Create constrolled Control
						HTMLComments ConstrolledControl15;
						GroupBox ConstrolledControl16;

						//Constraint No:9 ، Description of Work
						if (oResult.IsSuccess && !oResult.IsNoDataFound && spC.Setting != CDRConstraintsEnum.SetDefaultOnly)
						{
							ConstrolledControl15 = (HTMLComments) this.FindControl("HTMLDescOfWork");
							ConstrolledControl16 = (GroupBox) this.FindControl("GroupBox2");

							// Both controls must be found or the setting is not applied at all;
							// hiding hides both, while required and read-only affect only the
							// comments control.
							if (ConstrolledControl15 != null && ConstrolledControl16 != null)
							{
								switch (spC.Setting)
								{
									case CDRConstraintsEnum.SetRequired:
										ConstrolledControl15.Required = true;
										break;

									case CDRConstraintsEnum.SetReadOnly:
										ConstrolledControl15.Enabled = false;
										break;

									case CDRConstraintsEnum.SetHidden:
										ConstrolledControl15.Visible = false;
										ConstrolledControl16.Visible = false ;
										break;
								}
							}
						}
					}
				}
			}

			// This is the WorkDescription load result, or Success when the state key is 1 or below
			// or the constraint component could not be created.
			return oResult;
		}
	}
}
