using System;
using System.Data;
using Welririx.CDR.Building;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR
{
	/// <summary>
	/// The base of the applets that change the sites of a saved application of a CDR product
	/// family: the application component they change (MainComponent), started with the
	/// application's key (InitView(key)); the system's search popup on a site of the application
	/// and the value it answers (SystemPopupSearch, SystemPopupClosed); the address picked in the
	/// embedded address control (OnAddressPopupClosed of the applet); and, when billing is
	/// licensed, the change of the billing account that a change of the primary site brings:
	/// whether the account changes (HasAccountChanged, which asks how with ChangeAccount), how
	/// its fee transactions move (ChangeAccountTransferType, TransferRequiresApproval), and the
	/// save of the account (UpdateAccountKey).
	/// </summary>
	public abstract class CDRChangeSiteAppletBase : VisualApplet
	{
		#region Constants
		/// <summary>The code of the result of HasAccountChanged when the account changes.</summary>
		public const long AccountChanged = 2290988;
		#endregion

		protected CDRChangeSiteAppletBase()
		{
		}

		#region Properties
		/// <summary>The ID in CompList of the application whose sites change.</summary>
		protected string MainComponent
		{
			get { return (string)GetStateValue("MainComponent"); }
			set { SaveStateValue("MainComponent", value); }
		}

		/// <summary>
		/// How the fee transactions move when the billing account changes; None until the user
		/// has chosen.
		/// </summary>
		protected BillingAccountChangeTransferType ChangeAccountTransferType
		{
			get { object v = GetStateValue("ChangeAccountTransferType"); return v is BillingAccountChangeTransferType ? (BillingAccountChangeTransferType)v : BillingAccountChangeTransferType.None; }
			set { SaveStateValue("ChangeAccountTransferType", value); }
		}

		/// <summary>
		/// A pick in the embedded address control goes to the applet's OnAddressPopupClosed(key):
		/// the applet keeps the primary site itself and takes the linked sites of the address.
		/// </summary>
		public override string AddressPickedEvent
		{
			get { return "OnAddressPopupClosed"; }
		}
		#endregion

		#region Start
		/// <summary>
		/// Clears the name of the application component and the transfer type before the applet
		/// sets them up.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			MainComponent = null;
			ChangeAccountTransferType = BillingAccountChangeTransferType.None;
			return base.SetDefaultValues();
		}

		/// <summary>
		/// The sites of an application change only for a saved application: started without its
		/// key the applet shows nothing.
		/// </summary>
		public override Result InitView()
		{
			return new Result(this, 1, ResultSeverity.Error, GetType().Name + " is started with the key of an application.");
		}

		/// <summary>
		/// Loads the application of that key into the main component and opens the page of its
		/// sites.
		/// </summary>
		public abstract Result InitView(object key);

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("MainComponent");
			ClearStateValue("ChangeAccountTransferType");
		}
		#endregion

		#region System popup
		/// <summary>
		/// Opens the system's search popup on the components an object path ends in
		/// ("ProjectApplication.Parcel.ParcelID": parcels by parcel ID); the callback gets the
		/// popup's grid with the row the user picked.
		/// </summary>
		public Result SystemPopupSearch(string className, string path, EventDelegate callback)
		{
			return CallChildApplet("Welririx.Search.SystemPopupSearchApplet", callback, className, path);
		}

		/// <summary>
		/// The answer of the system's search popup: the value of the row picked (its shown column)
		/// goes into the field that opened the popup. No row picked leaves the field as it was.
		/// </summary>
		public Result SystemPopupClosed(params object[] info)
		{
			GridState gs = info != null && info.Length > 0 ? info[0] as GridState : null;
			if (gs == null || gs.SelectedRows.Count == 0 || String.IsNullOrEmpty(VContext.SourceID)) return Result.NoDataFound;
			GridState.GridRow row = gs.SelectedRows[0];
			foreach (GridState.GridCell cell in row.Cells)
			{
				if (cell.Column.Visible) return SetControlValue(VContext.SourceID, Converter.CastToString(cell.Value));
			}
			return Result.NoDataFound;
		}
		#endregion

		#region Billing account
		/// <summary>
		/// Asks how the fee transactions move to the new billing account. The applet of a family
		/// opens its options page; the base class asks nothing.
		/// </summary>
		protected virtual void ChangeAccount()
		{
		}

		/// <summary>
		/// Whether the way the fee transactions move needs a supervisor's approval: moving fee
		/// transactions to another account does; moving none does not.
		/// </summary>
		protected bool TransferRequiresApproval()
		{
			return ChangeAccountTransferType == BillingAccountChangeTransferType.MoveAllFeeTransactions
				|| ChangeAccountTransferType == BillingAccountChangeTransferType.MoveUnpaidFeeTransactions;
		}

		/// <summary>
		/// Whether the change of sites changes the billing account of the application: it does for
		/// an application with an account whose type keeps the account with the primary site
		/// (CDRAccountTypeConfiguration.PrimarySiteRequired). Then the user is asked how the fee
		/// transactions move (ChangeAccount) and the result has the code AccountChanged; otherwise
		/// it succeeds with code 0.
		/// </summary>
		protected Result HasAccountChanged(ICommonApplication application, short accountTypeConfiguration)
		{
			if (application == null) return Result.NoDataFound;
			if ((CDRAccountTypeConfiguration)accountTypeConfiguration != CDRAccountTypeConfiguration.PrimarySiteRequired) return Result.Success;
			if (application.Application.Account <= Database.m_iDEFAULT_KEY) return Result.Success;
			ChangeAccountTransferType = BillingAccountChangeTransferType.None;
			ChangeAccount();
			return new Result(this, AccountChanged, ResultSeverity.Success, "The billing account of the application changes.");
		}

		/// <summary>
		/// Saves the billing account the application row holds.
		/// </summary>
		protected Result UpdateAccountKey(ICommonApplication application)
		{
			if (application == null || application.Application.ApplicationKey <= Database.m_iDEFAULT_KEY) return Result.NoDataFound;
			try
			{
				int account = application.Application.Account;
				Database.Execute("UPDATE application SET account = @p0 WHERE applicationkey = @p1",
					new object[] { account > Database.m_iDEFAULT_KEY ? (object)account : null, application.Application.ApplicationKey });
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion
	}
}
