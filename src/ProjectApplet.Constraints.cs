/*
 * Applies per-application-type constraint settings to the project applet's tabs and keeps the
 * project component's site, applicant and planning-application links in step with the page.
 * GetConstraintSetting loads the Constraint row that matches a control type and the project's
 * application type key. The ApplyConstraintOn methods then turn each setting into edit-box
 * attributes, child-applet calls or grid flags. CheckPlanningNumber validates the planning number
 * edit box, links the planning application it finds to the project and, when the project has no
 * site yet, copies that application's site. Methods that need the project fetch it from CompList
 * by m_CDRProject, so every change lands on that one shared component.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.Property;

using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using DT = System.DateTime;
using System.Security;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.CDR.Project
{
	public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{
        /// <summary>
        /// Looks up the number typed in ebPlanNumber and, when it names an unexpired planning
        /// application, makes that application the project's only associated planning application.
        /// bValidate decides whether validation messages are set and whether an expired or invalid
        /// number turns the result into NoDataFound. A blank number clears the associations
        /// instead. Exceptions are shown in an error box, and the result reached so far is
        /// returned.
        /// </summary>
        private Result CheckPlanningNumber(bool bValidate)
		{
			Result result = Result.Success;
			// The project is fetched once and changed in place by the steps below.
			IProjectApplication       oProj = (IProjectApplication) this.CompList.GetByID(m_CDRProject);
			bool        bExpired = false;

			if (result.IsSuccess)
			{
				try
				{
					IPlanningApplication oPlanApp;
                    // A fresh planning component serves only for the lookup: the number is set on
                    // it, then it is checked and loaded.
                    oPlanApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", this.CurrentUser);

                    oPlanApp.ApplicationNumber = (string)GetControlValue("ebPlanNumber");

					// An empty or single-space number counts as no number; for example, " " goes
					// to the else branch and clears the project's planning links.
					if (oPlanApp.ApplicationNumber != null 
                        &&
                        oPlanApp.ApplicationNumber.Length > 0 
                        && 
                        oPlanApp.ApplicationNumber.CompareTo(" ") != 0)
					{
						// Any check code other than 2005 goes on to the load; 2005 is reported as
						// an invalid number, but only when validating.
						Result resValid = oPlanApp.CheckInDatabase();

						if (resValid.Code != 2005)
						{
							// LoadByID can succeed while carrying the NoDataFound code, so found
							// and not-found are split into the two branches below.
							result = oPlanApp.LoadByID();
							if (result.IsSuccess
								&& result.Code != Result.NoDataFound.Code) 
							{
								// Expiry is compared by date only, and the test is >=, so an
								// application that expires today already counts as expired.
								DT dtDateYouMustBePast = DT.Now;
								// An expiry date equal to DateTime's default 01/01/0001 means no
								// expiry is set, and the expiry test is skipped.
								DT dtCasDateNull = DT.Parse("01/01/0001");

								if (oPlanApp.ExpireDateTime.Date != dtCasDateNull.Date)
								{
									if (dtDateYouMustBePast.Date >= oPlanApp.ExpireDateTime.Date)
									{
										bExpired = true;
										if (bValidate)
										{
											string outString = "";
											// Falls back to built-in text when the localised
											// string is missing.
											Result outResult = this.LoadLocalString(ref outString, "ExpiredPlanAppl");
											if (outResult.IsNoDataFound){
												outString = "Expired Planning Application";
											}
											this.SetValidationMessage("ebPlanNumber", outString);
											// Replacing the result with NoDataFound skips the
											// final success step and keeps the expiry message in
											// place.
											result = Result.NoDataFound;
										}
									}
								}

								// Linking happens only for an unexpired application; when
								// bValidate is false, an expired one is simply not linked and no
								// message is shown.
								if (!bExpired && oProj != null)
								{
									// Clearing first keeps at most one associated planning
									// application on the project.
									oProj.AssociatedPlanningApplications.Clear();
									IPlanningProjectApplication oPlanProj =
										(IPlanningProjectApplication) 
                                            NewComponent("Welririx.CDR.Planning.PlanningProjectApplication");
									if (oPlanProj != null)
									{
										// Only the planning application key is copied onto the
										// link component.
										oPlanProj.PlanningApplication.PlanningApplicationKey =
											oPlanApp.PlanningApplicationKey;
										oProj.AssociatedPlanningApplications.Add(oPlanProj);
									}
									// The planning application's site is copied only when the
									// project's address, parcel and property keys are all 1 or
									// less, so an existing project site is not overwritten.
									// Address takes precedence over parcel, and parcel over
									// property.
									if (oProj.Address.AddressKey <= 1 &&
										oProj.Parcel.ParcelKey <= 1 &&
										oProj.Property.PropertyKey <= 1)
									{
										if (oPlanApp.Address.AddressKey > 1)
										{
                                            // PrimarySite is later written into the ddbSiteType
                                            // drop-down by ApplyConstraintOnSiteTab.
                                            this.PrimarySite = "address";

											oProj.Address.AddressKey = oPlanApp.Address.AddressKey;
											result = oProj.Address.LoadByKey();
											// The other two site kinds are cleared so the project
											// holds a single primary site.
											oProj.Parcel.Clear();
											oProj.Property.Clear();
											if (result.IsSuccess)
											{
												// Only the address path fills the linked location
												// and reloads the site grids; the parcel and
												// property paths just load by key.
												result = this.FillLinkedLocation(ApplicationSiteOption.Address, 
													oPlanApp.Address.AddressKey);
												if (result.IsSuccess)
												{
													result = LoadSitesGrids();
												}
											}
										}
										else if (oPlanApp.Parcel.ParcelKey > 1)
										{
                                            this.PrimarySite = "parcel";

											oProj.Parcel.ParcelKey = oPlanApp.Parcel.ParcelKey;
											result = oProj.Parcel.LoadByKey();
											oProj.Address.Clear();
											oProj.Property.Clear();
										}
										else if (oPlanApp.Property.PropertyKey > 1)
										{
                                            this.PrimarySite = "property";

											oProj.Property.PropertyKey = oPlanApp.Property.PropertyKey;
											result = oProj.Property.LoadByKey();
											oProj.Address.Clear();
											oProj.Parcel.Clear();
										}
									}
								}
							}
							else if (result.IsSuccess 
								&& result.Code == Result.NoDataFound.Code) 
							{
								// A planning number that loads no data sets an empty message on
								// the edit box and leaves the result successful.
								if (bValidate){
									string outString = "";
									this.SetValidationMessage(GetDecoratedName("ebPlanNumber"), outString);
								}
							}
						}
                        else if (bValidate)
                        {
                            this.SetValidationMessage(GetDecoratedName("ebPlanNumber"), "Invalid Planning Number");
                            result = Result.NoDataFound;
                        }
					}
                    else
                    {
                        // With a blank number the project keeps no planning applications.
                        oProj.AssociatedPlanningApplications.Clear();
                    }

					if (result.IsSuccess) 
					{
                        // On success, runs the single-control validation message step for the edit
                        // box and combines its result with the running one.
                        result += this.SetSingleControlValidationMessage(this.GetDecoratedName("ebPlanNumber"));
					}
				}
				catch (Exception ex)
				{
                    // Exceptions do not reach the caller; result keeps whatever value it had
                    // before the throw.
                    this.OpenErrorBox(ex);
				}
			}

			return result;
		}

		private Result ClearAllSiteInformation() 
		{
			// Clears the site data but leaves the child applets attached.
			return ClearAllSiteInformation(false);
		}

		/// <summary>
		/// Resets every site reference on the project. It clears the asset and address child
		/// applets, removing them as well when bRemoveChild is set, then clears address, parcel,
		/// property, asset, floor and room. It also zeroes the linear from/to values in feet and
		/// metres and clears the linked location. Each step overwrites result, so the returned
		/// value is that of ClearLinkedLocation, or Success when the project is not in CompList.
		/// </summary>
		private Result ClearAllSiteInformation(bool bRemoveChild)
		{
			Result result   = Result.Success;
			IProjectApplication       oProj = (IProjectApplication) this.CompList.GetByID(m_CDRProject);
			
			if (oProj != null)
			{
				// The asset applet is matched by a name prefix, while the address applet below is
				// matched by its full type id.
				VisualDelegate oAssetApplet = this.FindChildContaining("Welririx.AssetManagement.AssetControl_");
				if (oAssetApplet != null)
				{
                    result = CallChildApplet(oAssetApplet, "ClearAssetControl");
                    if (bRemoveChild)
                    {
                        RemoveChild(oAssetApplet.AppletID);
                    }
				}

				VisualDelegate oAddressApplet = this.FindChild("Welririx.Property.AddressFullApplet");
				if(oAddressApplet != null)
				{
					result = CallChildApplet(oAddressApplet, "ClearAddress");
					if (bRemoveChild)
					{
						RemoveChild(oAddressApplet.AppletID);
					}
				}

				oProj.Address.Clear();
				oProj.Parcel.Clear();
				oProj.Property.Clear();
				oProj.Asset.Clear();
				oProj.BuildingFloor.Clear();
				oProj.BuildingRoom.Clear();
				
				oProj.LinearFromFeet = 0;
				oProj.LinearFromMeters = 0;
                oProj.LinearToFeet = 0;
                oProj.LinearToMeters = 0;

				result = this.ClearLinkedLocation();
			}
			return result; 
		}

		/// <summary>
		/// Removes every associated property that is not a linked location and leaves
		/// linked-location entries in place. Matches are first copied to a separate collection, so
		/// the project's collection is not modified while it is being enumerated. Returns the last
		/// Remove result, or Success when nothing matched or the project is missing.
		/// </summary>
		private Result ClearAllAssocSites()
		{
			Result result = Result.Success;
			IProjectApplication oProj = (IProjectApplication) this.CompList.GetByID(m_CDRProject);
			
			if (oProj != null)
			{
				IAssociatedPropertyCollection oToRemove = 
					(IAssociatedPropertyCollection) NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection", this.CurrentUser);
					
				foreach (IAssociatedProperty oAssocProp in oProj.AssociatedProperties)
				{
					if(!oAssocProp.isLinkedLocation)
					{
						oToRemove.Add(oAssocProp);
					}
				}
				
				foreach (IAssociatedProperty oSites in oToRemove)
				{
					result = oProj.AssociatedProperties.Remove(oSites);
				}
				}

			return result;
		} //...ProjectApplet.ClearAllAssocSites()

		/// <summary>
		/// Empties the project's applicant collection. It first copies all applicants into a new
		/// collection and then removes each one from the project, so the collection is never
		/// changed during its own enumeration. Returns the last Remove result, or Success when
		/// there were none.
		/// </summary>
		private Result ClearAllApplicants()
		{
			Result result = Result.Success;

			IProjectApplication       oProj = (IProjectApplication) this.CompList.GetByID(m_CDRProject);

			if (oProj != null)
			{
				IApplicantCollection oAllApplicants =
					(IApplicantCollection) NewComponent("Welririx.CDR.Project.ApplicantCollection", this.CurrentUser);

				foreach (IApplicant oApplicant in oProj.Applicants)
				{
					oAllApplicants.Add(oApplicant);
				}

				foreach(IApplicant oApplicant in oAllApplicants)
				{
					result = oProj.Applicants.Remove(oApplicant);
				}
			}

			return result;
		} //...ProjectApplet.ClearAllApplicants()

		/// <summary>
		/// Loads the constraint for one control on the project's application type and returns its
		/// setting through the out parameter. The setting stays at the enum default when the
		/// constraint component or the project is missing, when the application type key is 1 or
		/// less, or when no row matches. The Load result, including NoDataFound, is passed back to
		/// the caller.
		/// </summary>
		private Result GetConstraintSetting(CDRConstraintControlEnum ctl, out CDRConstraintsEnum setting) 
		{
			Result result = Result.Success;
			setting = default(CDRConstraintsEnum);

			IProjectApplication oProj = (IProjectApplication) this.CompList.GetByID(m_CDRProject);
			IConstraint compConstraints = (IConstraint)ServerApplication.NewComponent(
				"Welririx.CDR.Project.Constraint", null, this.CurrentUser);

			if (compConstraints != null 
				&& oProj != null
				&& oProj.ApplicationType.ApplicationTypeKey > 1) 
			{
				// The two filters are combined: the control type must match and the application
				// type key must match.
				DBOperativeCollection operatives = new DBOperativeCollection();
				operatives.Add(new IDOperativeByCommonID(
					"CDR.Project", 
					"Constraint.ConstraintControlType", 
					ComparisonOperator.Equals, 
					ctl));
				operatives.Add(new IDOperativeByCommonID(
					"CDR.Project", 
					"Constraint.ApplicationTypeKey.ApplicationTypeKey", 
					ComparisonOperator.Equals, 
					oProj.ApplicationType.ApplicationTypeKey));
				result = compConstraints.Load(operatives);
				// A successful load that found no row leaves setting at its default value.
				if (result.IsSuccess && !result.IsNoDataFound) 
				{
					setting = compConstraints.Setting;
				}
			}
			return result;
		}

        /// <summary>
        /// Sets up the applicant tab from the NamedPlaceControl constraint. If the contact control
        /// applet is not yet a child, it is added (required or not), or for HIDDEN the slot is
        /// swapped for a blank view. If it already exists, it is sent SetRequired, or for HIDDEN it
        /// is sent LoadContact with 1 and then swapped out. The method then binds the primary
        /// applicant to the project's common application to configure the responsible-for-account
        /// checkbox, and reloads the applicants grid.
        /// </summary>
        private Result ApplyConstraintOnApplicantTab(bool hasTypeChanged = false)
        {
            Result result = Result.Success;
            
            /* Constraints for the Contact Control */
            string appletTypeId = "Welririx.Resources.ContactControlApplet";
            string appletDecorator = this.ContactTabDecorator + "uccApplicantSwap";
            string callbackId = "PrimaryApplicant.Contact.ContactKey";

            string appCompId = m_CDRProject;
            CDRConstraintsEnum outCstrValue;

            // The constraint value for Named Place will decide the visibility of the contact tap
            result = GetConstraintSetting(CDRConstraintControlEnum.NamedPlaceControl, out outCstrValue);

            // If the constraint lookup failed, the contact control is left as it is, but the
            // account checkbox setup and grid reload below still run.
            if (result.IsSuccess)
            {
                VisualDelegate uccApplicant = this.FindChild(appletTypeId);

                if (uccApplicant == null)
                {
                    // For HIDDEN no applet is added at all; the decorator's slot shows the blank
                    // page instead.
                    switch(outCstrValue)
                    {
                        // Contact Visible & Mandatory
                        case CDRConstraintsEnum.REQUIRED:
                            // The two flags passed to the new applet differ from the default case
                            // only in the first value, which is true here.
                            result = this.AddChildAppletEx(null, appletTypeId, appletDecorator, callbackId,
                                new object[] { true, false });
                            break;
                        // Hide the entire tab
                        case CDRConstraintsEnum.HIDDEN:
                            result += this.SwapView(appletDecorator, this.PagePath + "/ProjApplicationBlank.ascx");
                            break;
                        // Contact Disabled & Non-Mandatory
                        default:
                            result = this.AddChildAppletEx(null, appletTypeId, appletDecorator, callbackId, 
                                new object[] { false, false });
                            break;
                    }   
                }
                else
                {
                    switch (outCstrValue)
                    {
                        // Contact Visible & Mandatory
                        case CDRConstraintsEnum.REQUIRED:
                            result += this.CallChildApplet(uccApplicant, "SetRequired", new object[] { true });
                            break;
                        // Hide the entire Contacts tab
                        case CDRConstraintsEnum.HIDDEN:
                            result = this.CallChildApplet(uccApplicant, "LoadContact",
                                new object[] { 1 });

                            result += this.SwapView(appletDecorator, this.PagePath + "/ProjApplicationBlank.ascx");
                            break;
                        // Contact Disabled & Non-Mandatory
                        default:
                            result += this.CallChildApplet(uccApplicant, "SetRequired", new object[] { false });
                            break;
                    }   
                }
			}
			
			/* Primary applicant to record "Responsible for Account" on Main Contact.
			 * Check for the Common Application type setting and pass to checkbox
			 * represented by the applet controll RespAcctHolderCBCtrlId.
			 */
            ICommonApplication appComp = base.CompList.GetById<ICommonApplication>(appCompId);
            ICommonApplicant  applicantComp = base.CompList.GetById<ICommonApplicant>(m_COMPID_PRIMARYAPPLICANT);

			// Both components must be present; otherwise an error result naming this method is
			// added instead.
			if (appComp != null && applicantComp != null) {
				// The applicant must point at the application before the checkbox properties are
				// derived from the application's type.
				applicantComp.CommonApplication = appComp;
				result += base.SetRespAccountHolderCheckBoxProperties(appComp.CommonApplicationType,
					applicantComp, RespAcctHolderCBCtrlId, hasTypeChanged);
			} else {
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, 
					"ProjectApplication and/or Primay Applicant component is null in ApplyConstraintOnApplicantTab()");
			}

            // The grid is reloaded regardless of earlier failures, since each outcome is simply
            // combined into result.
            result += this.LoadApplicantsGrid();

            return result;
        }

		/// <summary>
		/// Maps a constraint to an edit box's Required, Enabled and Visible attributes. DISABLED
		/// and HIDDEN also blank the value so no stale entry stays behind, and HIDDEN leaves
		/// Required as it was. Any other setting leaves the control untouched. Always returns
		/// Success.
		/// </summary>
		private Result SetEditBoxConstraint(string ctlId, CDRConstraintsEnum setting) 
		{
			Result result = Result.Success;

			switch (setting) 
			{
				case CDRConstraintsEnum.REQUIRED: 
					this.SetControlAttribute(ctlId, "Required", true);
					this.EnableControl(ctlId, true);
                    this.SetControlAttribute(ctlId, "Visible", true);
					break;
				case CDRConstraintsEnum.DISABLED: 
					this.SetControlAttribute(ctlId, "Required", false);
					this.EnableControl(ctlId, false);
                    this.SetControlAttribute(ctlId, "Visible", true);
					this.SetControlValue(ctlId, string.Empty);
					break;
                case CDRConstraintsEnum.HIDDEN:
                    this.SetControlAttribute(ctlId, "Visible", false);
                    this.SetControlValue(ctlId, string.Empty);
                    break;
			}
			return result;
		}

		/// <summary>
		/// Sets up the Estimation controls according to Estimation key and ApplicationType
		/// </summary>
		/// <param name="oProj">Project application component.</param>
		/// <param name="nEstimate">Estimation type key.</param>
		public Result SetEstimationControls(IProjectApplication oProj, int nEstimate) 
		{
            Result result = Result.Success;
            // Nothing changes unless the application type key is above 1. If the type uses
            // estimation, only the estimate name is enabled. Otherwise, an estimate key above 1
            // enables the estimate name and locks the two size boxes. In any other case the size
            // boxes are editable and the estimate name is off; for example, nEstimate 0 without
            // UseEstimation gives that last case.
            if (oProj.ApplicationType.ApplicationTypeKey > 1)
            {
                if (oProj.ApplicationType.UseEstimation)
                {
                    this.EnableControl(this.GetDecoratedName("ebCalculatedVal"), false);
                    this.EnableControl(this.GetDecoratedName("ebEstimateName"), true);
                    this.EnableControl(this.GetDecoratedName("SquareFtEditBox"), false);
                    this.EnableControl(this.GetDecoratedName("UnitOfMeasureEditBox"), false);
                }
                else if (nEstimate > 1)
                {
                    // for the selected valuation type we want to enable the relevant fields
                    // so that the calculation can take place.

                    this.EnableControl(this.GetDecoratedName("ebEstimateName"), true);
                    this.EnableControl(this.GetDecoratedName("SquareFtEditBox"), false);
                    this.EnableControl(this.GetDecoratedName("UnitOfMeasureEditBox"), false);
                }
                else
                {
                    this.EnableControl(this.GetDecoratedName("ebEstimateName"), false);
                    this.EnableControl(this.GetDecoratedName("SquareFtEditBox"), true);
                    this.EnableControl(this.GetDecoratedName("UnitOfMeasureEditBox"), true);
                }
            }

            return result;
        } //...ProjectApplet.SetEstimationControls()

        // Will perform the required method calls for applying constraints here for the Job Desc Tab alone
        private Result ApplyConstraintOnJobDecsriptionTab()
        {
            // Each job-description box gets the setting of its own constraint in turn. Outcomes
            // are combined with +=, so a failed lookup does not stop the controls after it.
            Result result = Result.Success;
            
            CDRConstraintsEnum outSCValue = default(CDRConstraintsEnum);

            //Estimation Values - Constraint ID =5;
            result = GetConstraintSetting(CDRConstraintControlEnum.EstimationTypeControl, out outSCValue);
            // SetEditBoxConstraint is called unconditionally, so each box gets whatever value came
            // back from its lookup.
            result += SetEditBoxConstraint(this.GetDecoratedName("ebEstimateName"), outSCValue);

            //Work Type - Constraint ID =6;
            result += GetConstraintSetting(CDRConstraintControlEnum.WorkTypeControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("WorkTypeEditBox"), outSCValue);

            //Occupation Type - Constraint ID =7;
            result += GetConstraintSetting(CDRConstraintControlEnum.OccupationTypeControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("OccupancyTypeEditBox"), outSCValue);

            //Square Footage = Constraint ID =22;
            result += GetConstraintSetting(CDRConstraintControlEnum.NumberUnitsControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("SquareFtEditBox"), outSCValue);
            // UnitOfMeasureEditBox follows the number-of-units setting rather than a constraint of
            // its own.
            result += SetEditBoxConstraint(this.GetDecoratedName("UnitOfMeasureEditBox"), outSCValue);

            //Size Description(Unit of Measure) = Constraint ID =23;
            result += GetConstraintSetting(CDRConstraintControlEnum.MeasureUnitControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("SizeDescriptionEditBox"), outSCValue);

            //Phase Name = Constraint ID =18;
            result += GetConstraintSetting(CDRConstraintControlEnum.PhaseName, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("PhaseNameEditBox"), outSCValue);

            //Phase Number = Constraint ID =19;
            result += GetConstraintSetting(CDRConstraintControlEnum.PhaseNumber, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("PhaseNumberEditBox"), outSCValue);

            //Subdivision = Constraint ID =20;
            result += GetConstraintSetting(CDRConstraintControlEnum.SubdivisionInfo, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("SubdivisionEditBox"), outSCValue);

            //Priority = Constraint ID =10; 
            result += GetConstraintSetting(CDRConstraintControlEnum.PriorityControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("PriorityEditBox"), outSCValue);

            //No. of Plans = Constraint ID=11;
            result += GetConstraintSetting(CDRConstraintControlEnum.ActualPlanControl, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("NoOfPlanEditBox"), outSCValue);

            //No. of Pgs = Constraint ID =12;
            result += GetConstraintSetting(CDRConstraintControlEnum.NumberPages, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("NoOfPgEditBox"), outSCValue);

            //Declared Value = 3
            result += GetConstraintSetting(CDRConstraintControlEnum.EstimatedAmount, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("DeclaredValEditBox"), outSCValue);

            //Calculated Value = Constraint ID =4;
            result += GetConstraintSetting(CDRConstraintControlEnum.CalculatedAmount, out outSCValue);
            result += SetEditBoxConstraint(this.GetDecoratedName("ebCalculatedVal"), outSCValue);

            //Description of Work = Constraint ID =24;
            result += GetConstraintSetting(CDRConstraintControlEnum.CommentInfo, out outSCValue);
            // The description of work is a rich text control handled here directly. HIDDEN hides
            // the whole gbComments group and empties the project's Comments. Any unlisted setting
            // makes the control optional, enabled and visible.
            switch (outSCValue)
            {
                case CDRConstraintsEnum.REQUIRED:
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Required", true);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Enabled", true);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Visible", true);
                    break;
                case CDRConstraintsEnum.DISABLED:
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Required", false);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Enabled", false);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Visible", true);
                    this.SetControlValue(this.GetDecoratedName("HTMLDescOfWork"), string.Empty);
                    break;
                case CDRConstraintsEnum.HIDDEN:
                    this.SetControlAttribute(this.GetDecoratedName("gbComments"), "Visible", false);
                    IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
                    if (oProj != null)
                        oProj.Comments = string.Empty;
                    break;
                default:
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Required", false);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Enabled", true);
                    this.SetControlAttribute(this.GetDecoratedName("HTMLDescOfWork"), "Visible", true);
                    break;
            }

            //Need to get the Application Type and set the Constraints based on its Valuation Type.
            IProjectApplication oApp = (IProjectApplication)CompList.GetByID(m_CDRProject);
            // EstimationKey comes from applet state. SetEstimationControls runs after the
            // constraints, so its enable states are the last ones set on the estimate and size
            // boxes.
            int EstimationKey = (int)GetStateValue("EstimationKey");

            if (oApp != null)
            {
                result += SetEstimationControls(oApp, EstimationKey);
            }
            return result;
        }

        /// <summary>
        /// Applies the SiteInfo constraint to the primary site area and the ApplicationSite
        /// constraint to the associated-site grid, then reloads the site grids. The site type
        /// drop-down is first set to PrimarySite, which CheckPlanningNumber may have chosen.
        /// </summary>
        private Result ApplyConstraintOnSiteTab()
        {
            Result result = Result.Success;

            CDRConstraintsEnum outSCValue = default(CDRConstraintsEnum);
            CDRConstraintsEnum addrConstraintSetting = default(CDRConstraintsEnum);
            
            // Primay Site Selection
            if (this.GetDecoratedName("ddbSiteType") != null)
            {
                this.SetControlValue(
                    this.GetDecoratedName("ddbSiteType"),this.PrimarySite);
            }

            // Address constraint
            result = GetConstraintSetting(CDRConstraintControlEnum.SiteInfo, out addrConstraintSetting);
            
            if (result.IsSuccess)
            {
                switch (addrConstraintSetting)
                {
                    // REQUIRED and the default case differ in the flag sent to an existing address
                    // applet, and only REQUIRED also makes ddbSiteType visible. With no address
                    // applet, SwapInfoControl receives the setting instead.
                    case CDRConstraintsEnum.REQUIRED: 
                        VisualDelegate uccAddress = this.FindChild("Welririx.Property.AddressFullApplet");
                        if (uccAddress != null)
                        {
                            result += CallChildApplet(uccAddress, "SetRequired", new object[]{true});
                        }
                        else
                        {
                            this.SwapInfoControl(addrConstraintSetting);
                        }

                        result += this.Page.AddCommand(new CmdSetControlAttribute(
                            this.GetDecoratedName("ddbSiteType"),
                            "Visible", true));

                        break;

                    case CDRConstraintsEnum.HIDDEN:
                        // Hide Site-->Child grid, Site omposite and Linked Location
                        result += this.ClearAllSiteInformation(true);
                        result += this.SwapView(this.SiteTabDecorator + "ctlInfo", this.PagePath + "/ProjDetailBlankPage.ascx");

                        result += this.Page.AddCommand(new CmdSetControlAttribute(
                            this.GetDecoratedName("ddbSiteType"),
                            "Visible", false));
                        break;

                    default:
                        uccAddress = this.FindChild("Welririx.Property.AddressFullApplet");
                        if (uccAddress != null)
                        {
                            result += CallChildApplet(uccAddress, "SetRequired", new object[]{false});
                        }
                        else
                        {
                            this.SwapInfoControl(addrConstraintSetting);
                        }
                        break;
                }
            }

            // Associated Site constraint setting
            result = GetConstraintSetting(CDRConstraintControlEnum.ApplicationSite, out outSCValue);
            GridState grid = 
                (GridState)GetControlValue(this.GetDecoratedName("grAssocProp"));
            if (result.IsSuccess)
            {
                // When a stored GridState exists it is adjusted and refreshed; otherwise the Grid
                // control itself is found on the page and its flags are set directly.
                if (grid != null)
                {
                    
                    switch (outSCValue)
                    {
                        // Remove Ability for Associated Site grid to edit
                        case CDRConstraintsEnum.DISABLED:
                            grid.CanAdd = false;
                            grid.CanEdit = false;
                            grid.CanDelete = false;
                            break;
                        default:
                            grid.CanAdd = true;
                            grid.CanEdit = true;
                            grid.CanDelete = true;
                            break;
                   }
                    result += grid.Refresh(true);
                }
                else
                {
                    Grid asGrid = this.FindControl<Grid>(
                        this.GetDecoratedName("grAssocProp"));

                    if (asGrid != null)
                    {
                        switch (outSCValue)
                        {
                            // Remove Ability for Associated Site grid to edit
                            
                            case CDRConstraintsEnum.DISABLED:
                                asGrid.CanAdd = false;
                                asGrid.CanEdit = false;
                                asGrid.CanDelete = false;
                                break;
                            default:
                                asGrid.CanAdd = true;
                                asGrid.CanEdit = true;
                                asGrid.CanDelete = true;
                                break;
                        }
                    }
                }
            }

            // The site grids are reloaded in every case, whatever the lookups returned.
            result += this.LoadSitesGrids(); 
            
            return result;
        }

        /// <summary>
        /// Records one validation error at index ndx across three parallel tables: the error kind
        /// in slot 0, the message in slot 1 and the description in slot 2. Hashtable.Add throws if
        /// ndx is already present in a table, so each index can be used only once per list.
        /// </summary>
        private void AddToValidationList(Hashtable[] ValidationErrorList, 
               int ndx, eValidationErrors error, string msg, string desc) 
        {
            ValidationErrorList[0].Add(ndx, error);
            ValidationErrorList[1].Add(ndx, msg);
            ValidationErrorList[2].Add(ndx, desc);
        }

    }
    
    
    
    
}
