using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	/// <summary>
	/// The base of the applets that start a new application of a CDR product family: the
	/// application component they build (MainComponent), its applicants (the grid that shows
	/// them, and the primary applicant kept on its own), the tabs of the start page, and the
	/// responsible account holder of billing. The tabs of the start page are Sites, Applicants,
	/// Job Description and Details; a tab filled for the first time runs its select event.
	/// </summary>
	public abstract class CDRStartApplicationAppletBase : VisualApplet
	{
		#region Constants
		private const string m_TABPANE = "tpApplInfo";
		private const string m_BILLING = "CDR Billing";
		#endregion

		protected CDRStartApplicationAppletBase()
		{
		}

		#region Properties
		/// <summary>The ID in CompList of the application being started.</summary>
		protected string MainComponent
		{
			get { return (string)GetStateValue("MainComponent"); }
			set { SaveStateValue("MainComponent", value); }
		}

		/// <summary>The ID of the grid of the application's applicants.</summary>
		protected string ApplicantsGrid
		{
			get { return (string)GetStateValue("ApplicantsGrid"); }
			set { SaveStateValue("ApplicantsGrid", value); }
		}

		/// <summary>The ID in CompList of the primary applicant.</summary>
		protected string PrimaryApplicantId
		{
			get { return (string)GetStateValue("PrimaryApplicantId"); }
			set { SaveStateValue("PrimaryApplicantId", value); }
		}

		/// <summary>
		/// The select event of each tab of the start page, by the ID of its page.
		/// </summary>
		protected virtual IDictionary TabSelectEvents
		{
			get
			{
				Hashtable events = new Hashtable();
				events["tpgApplSites"] = "OnSelectSitesTab";
				events["tpgApplApplicants"] = "OnSelectApplicantsTab";
				events["tpgApplJobDescription"] = "OnSelectJobDescriptionTab";
				events["tpgApplDetails"] = "OnSelectWorkbenchTab";
				return events;
			}
		}
		#endregion

		#region Start
		/// <summary>
		/// Clears the names of the components before the applet sets them up.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			MainComponent = null;
			ApplicantsGrid = null;
			PrimaryApplicantId = null;
			return base.SetDefaultValues();
		}

		/// <summary>
		/// A view put into a container was shown for the first time: a tab of the start page runs
		/// its select event.
		/// </summary>
		protected override Result InitialLoad(string id)
		{
			Result result = base.InitialLoad(id);
			string method = id == null ? null : (string)TabSelectEvents[id];
			if (method != null)
			{
				result += Invoke(method);
			}
			return result;
		}

		/// <summary>
		/// Makes the start tab (Sites) the current page of the start page's tabs.
		/// </summary>
		protected virtual Result SetInitialTab(IComponent application)
		{
			SaveStateValue("CurrentTabSelect", "tpgApplSites");
			return SetCurrentTab(GetDecoratedName(m_TABPANE), "tpgApplSites");
		}
		#endregion

		#region Applicants
		/// <summary>
		/// Shows the column of the responsible account holder in the applicants grid only when
		/// billing is licensed (the holder is the applicant billing charges); the primary column is
		/// always shown.
		/// </summary>
		protected Result ShowHideRespAccountHolderGridColumn(string gridId, ICommonApplicationType applicationType, string primaryColumnId, string respAccountHolderColumnId)
		{
			GridState gs = GetControlValueContaining(gridId) as GridState;
			if (gs == null) return Result.NoDataFound;
			bool show = CurrentUser.HasPurchasedServerLicense(m_BILLING);
			foreach (GridState.ColumnInfo c in gs.Columns)
			{
				if (c.ID == respAccountHolderColumnId) c.Visible = show;
				if (c.ID == primaryColumnId) c.Visible = true;
			}
			return Result.Success;
		}

		/// <summary>
		/// Shows the "responsible for the account" box of the primary applicant only when billing
		/// is licensed; a changed type, or no billing, unticks it.
		/// </summary>
		protected Result SetRespAccountHolderCheckBoxProperties(ICommonApplicationType applicationType, ICommonApplicant applicant, string checkBoxId, bool hasTypeChanged)
		{
			bool show = CurrentUser.HasPurchasedServerLicense(m_BILLING);
			if (hasTypeChanged || !show) applicant.IsRespAccountHolder = false;
			return ShowControl(GetDecoratedName(checkBoxId), show);
		}

		/// <summary>
		/// Whether the responsible account holder has changed since the applicants were chosen.
		/// The base class has no applicants to compare.
		/// </summary>
		protected virtual Result HasResponsibleAccountHolderChanged(ref bool hasRespAccountHolderChanged)
		{
			hasRespAccountHolderChanged = false;
			return Result.Success;
		}

		/// <summary>
		/// After the applicants changed and no primary applicant is left: the primary applicant
		/// kept under that ID is a new one, responsible for no account.
		/// </summary>
		protected Result ResetAccountHolder(ICommonApplication application, string primaryApplicantId)
		{
			ICommonApplicant old = CompList.GetByID(primaryApplicantId) as ICommonApplicant;
			if (old == null) return Result.NoDataFound;
			ICommonApplicant fresh = (ICommonApplicant)ServerApplication.NewComponent(old.GetType(), CurrentUser);
			fresh.IsRespAccountHolder = false;
			fresh.CommonApplication = application;
			CompList.RemoveByID(primaryApplicantId);
			CompList.Add(fresh, primaryApplicantId);
			return Result.Success;
		}

		/// <summary>
		/// Takes the applicants of the selected rows of the grid out of the collection (they are
		/// not saved yet) and shows the grid again.
		/// </summary>
		protected Result DeleteApplicant(IComponentCollection applicants, string gridId)
		{
			GridState gs = GetControlValueContaining(gridId) as GridState;
			if (gs == null || applicants == null) return Result.NoDataFound;
			Result result = Result.Success;
			foreach (object key in gs.DeletedKeys)
			{
				result += ((ComponentCollection)applicants).RemoveByKey(Converter.CastToInt(key));
			}
			gs.Refresh(true);
			return result;
		}

		/// <summary>
		/// The page extensions (agency pages) the start page shows. The program has none.
		/// </summary>
		protected virtual Result GetAgencyPageExtension(out AgencyPageExtensionColl coll, out string linkedPageName)
		{
			coll = new AgencyPageExtensionColl();
			linkedPageName = null;
			return Result.NoDataFound;
		}
		#endregion
	}
}
