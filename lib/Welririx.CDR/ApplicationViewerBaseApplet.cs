using System;
using System.Collections;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Project;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	/// <summary>
	/// A tab of an application viewer: the client ID of its page and the rule (applet method) that
	/// fills it.
	/// </summary>
	[Serializable]
	public class TabStruct
	{
		public string ClientId;
		public string Rule;

		public TabStruct(string clientId, string rule)
		{
			ClientId = clientId;
			Rule = rule;
		}
	}

	/// <summary>
	/// The base of the viewers of CDR applications: a header with the application's status, and a
	/// tab pane whose pages are filled by rules (Rule_swp...) when they are chosen; the tabs filled
	/// are remembered (TabIds) so they can be filled again for the next record. It has the fees
	/// tab every family shares, and the application's account and primary applicant.
	/// </summary>
	public abstract class ApplicationViewerBaseApplet : InfoViewerApplet
	{
		#region Constants
		private const string m_FEESTAB = "Fees";
		#endregion

		protected ApplicationViewerBaseApplet()
		{
		}

		#region Tabs
		/// <summary>The tabs filled so far: name -> TabStruct.</summary>
		protected HybridDictionary TabIds
		{
			get
			{
				HybridDictionary tabs = GetStateValue("TabIds") as HybridDictionary;
				if (tabs == null)
				{
					tabs = new HybridDictionary();
					SaveStateValue("TabIds", tabs);
				}
				return tabs;
			}
			set { SaveStateValue("TabIds", value); }
		}

		/// <summary>The client ID prefix of the controls of the tab pages.</summary>
		protected string TabDecorator
		{
			get { return GetStateValue("TabDecorator") as string ?? ""; }
			set { SaveStateValue("TabDecorator", value); }
		}

		/// <summary>The client ID prefix of the controls of the header.</summary>
		protected string DecoratorTabPane
		{
			get { return GetStateValue("DecoratorTabPane") as string ?? ""; }
			set { SaveStateValue("DecoratorTabPane", value); }
		}

		/// <summary>Set when the tab shown got hidden: the default tab is shown instead.</summary>
		protected bool UseDefaultTab
		{
			get { object v = GetStateValue("UseDefaultTab"); return v is bool && (bool)v; }
			set { SaveStateValue("UseDefaultTab", value); }
		}

		/// <summary>Remembers a tab filled: its page's client ID and the rule that fills it.</summary>
		protected Result AddTabId(string name, string clientId, string rule)
		{
			TabIds[name] = new TabStruct(clientId, rule);
			return Result.Success;
		}

		/// <summary>
		/// Sets the tabs the application's type and the user's rights allow. The base class has
		/// none to set.
		/// </summary>
		protected virtual Result SetAccessFromApType(TabPane tp)
		{
			return Result.Success;
		}
		#endregion

		#region Fees
		/// <summary>Whether the user has the billing licence (fees go to billing accounts).</summary>
		protected bool UseCDRBilling
		{
			get { object v = GetStateValue("UseCDRBilling"); return v is bool && (bool)v; }
			set { SaveStateValue("UseCDRBilling", value); }
		}

		/// <summary>The page of the fees tab's own tab pane shown last.</summary>
		protected string CurrentFeesSubtab
		{
			get { return GetStateValue("CurrentFeesSubtab") as string; }
			set { SaveStateValue("CurrentFeesSubtab", value); }
		}

		/// <summary>
		/// Fills the fees tab: the fees, fee transactions and payments of the application, with the
		/// billing version of the transactions when the user has the billing licence.
		/// </summary>
		public Result Rule_swpFees(params object[] keys)
		{
			Result result = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + (UseCDRBilling ? "/ProjApplViewerTabFeeTransactionsBilling.ascx" : "/ProjApplViewerTabFees.ascx"));
			SaveStateValue("CurrentTab", m_FEESTAB);
			AddTabId(m_FEESTAB, (string)keys[0], "Rule_swpFees");
			if (result.IsSuccess) result += SetAccessOnFeesArea();
			return result;
		}

		/// <summary>Sets what the user may do on the fees tab. The base class allows all.</summary>
		protected virtual Result SetAccessOnFeesArea()
		{
			return Result.Success;
		}

		/// <summary>
		/// After fees changed: the application is loaded again and the fee grids show it.
		/// </summary>
		public Result UpdateFees(params object[] vals)
		{
			Result result = OnApplicationReload();
			return result + RefreshFeeGrids();
		}

		/// <summary>Fills the fee grids again from the application's collections.</summary>
		protected Result RefreshFeeGrids()
		{
			foreach (string grid in new string[] { "gFees", "gFeeTransactions", "gFeePayments", "gAllFees", "gDepositAccts" })
			{
				GridState gs = GetControlValueContaining(grid) as GridState;
				if (gs != null) gs.Refresh(true);
			}
			return Result.Success;
		}
		#endregion

		#region Application
		/// <summary>
		/// The common application row of the application shown (fees and accounts point at it).
		/// </summary>
		protected virtual IApplication GetCDRApplicationObject()
		{
			return null;
		}

		/// <summary>The primary applicant of the application shown.</summary>
		protected virtual Welririx.CDR.IApplicant GetPrimaryApplicant()
		{
			return null;
		}

		/// <summary>
		/// Called when a child applet closed: loads the application again and shows it.
		/// </summary>
		public virtual Result OnApplicationReload(params object[] keys)
		{
			return Result.Success;
		}

		/// <summary>
		/// Sets the header's texts (status, milestone, unpaid fees). The base class sets the title
		/// of the page from the application's product family.
		/// </summary>
		protected virtual Result SetHeaderAreaText()
		{
			return Result.Success;
		}

		/// <summary>
		/// Sets the browser's title to the title of the viewer's information group box.
		/// </summary>
		protected Result SetViewerTitle()
		{
			return Page.AddCommand(new CmdRenderScript("var g=wFind('GBInformation');if(g){var t=g.querySelector('.groupboxtitle');if(t)document.title=t.textContent;}"));
		}

		/// <summary>
		/// Shows the number of the account responsible for the application's fees; an account
		/// of 1 or less is none.
		/// </summary>
		protected Result SetAccountNumber(int account)
		{
			return SetControlValueContaining("labelAccountNumber", account > 1 ? Converter.CastToString(account) : "");
		}

		/// <summary>The name of the primary applicant, who answers for the application's account.</summary>
		protected string GetResponsibleAccountHolderName()
		{
			Welririx.CDR.IApplicant applicant = GetPrimaryApplicant();
			if (applicant == null || applicant.Contact == null) return "";
			IIdentity identity = applicant.Contact.Identity;
			return ((identity.FirstName ?? "") + " " + (identity.LastName ?? "")).Trim();
		}

		/// <summary>
		/// Shows an applicants grid's responsible account holder column only where fees go to
		/// billing accounts (the billing licence); its primary applicant column is shown otherwise.
		/// </summary>
		protected Result ShowHideRespAccountHolderGridColumn(GridState gs, ICommonApplicationType applicationType, string primaryApplicantColumnId, string respAccountHolderColumnId)
		{
			if (gs == null) return Result.NoDataFound;
			foreach (GridState.ColumnInfo c in gs.Columns)
			{
				if (c.ID == respAccountHolderColumnId) c.Visible = UseCDRBilling;
				if (c.ID == primaryApplicantColumnId) c.Visible = true;
			}
			return Result.Success;
		}
		#endregion

		#region Search group box
		/// <summary>Remembers the client ID of the viewer's search group box.</summary>
		protected Result RegisterSearchGB()
		{
			SaveStateValue("SearchGBID", GetDecoratedName("GBSearch"));
			return Result.Success;
		}

		/// <summary>Collapses the search group box to its title once a record is found.</summary>
		protected Result CollapseSearchGB()
		{
			string id = GetStateValue("SearchGBID") as string ?? "GBSearch";
			return Page.AddCommand(new CmdSetControlAttribute(id, "class", "groupbox collapsed"));
		}
		#endregion

		#region Constraints
		/// <summary>The constraints of a milestone (process state).</summary>
		protected T GetConstraints<T>(int milestoneKey) where T : class, IConstraintCollection
		{
			T constraints = (T)NewComponent(typeof(ConstraintCollection).FullName);
			constraints.Milestone = milestoneKey;
			if (milestoneKey > 1) constraints.Load();
			return constraints;
		}
		#endregion

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("TabIds");
			ClearStateValue("DecoratorTabPane");
			ClearStateValue("UseDefaultTab");
			ClearStateValue("UseCDRBilling");
			ClearStateValue("CurrentFeesSubtab");
			ClearStateValue("SearchGBID");
			ClearStateValue("CurrentTab");
		}
	}
}
