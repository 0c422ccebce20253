using System;
using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// The picker of a contact's contractor licences: lists the licences issued to the identity
	/// the parent names (its key), and answers the parent's callback with the grid of the list,
	/// the licence picked selected (its column "ContractorsLicense.ContractorsLicenseKey" holds
	/// the licence's key). Cancel closes it with no answer.
	/// </summary>
	public class ContactLicensePopupApplet : VisualApplet
	{
		private const string m_GRID = "gdLicenses";

		/// <summary>
		/// Full constructor
		/// </summary>
		public ContactLicensePopupApplet() : base()
		{
		}

		#region Properties
		/// <summary>The key of the identity whose licences are listed.</summary>
		protected int IdentityKey
		{
			get { return Converter.CastToInt(GetStateValue("IdentityKey")); }
			set { SaveStateValue("IdentityKey", value); }
		}
		#endregion

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ContactLicensePopup.ascx");
		}

		/// <summary>Lists the licences of the identity of that key.</summary>
		public Result InitView(int identityKey)
		{
			IdentityKey = identityKey;
			return InitView();
		}

		/// <summary>
		/// Lists the identity's licences (the inactive ones too, marked so), in the order of their
		/// numbers.
		/// </summary>
		protected override Result InitialLoad()
		{
			GridState gs = GetControlValueContaining(m_GRID) as GridState;
			if (gs == null) return Result.NoDataFound;
			try
			{
				DataTable licenses = Database.Query(
					"SELECT l.contractorslicensekey AS \"ContractorsLicense.ContractorsLicenseKey\", l.licensenumber AS \"ContractorsLicense.LicenseNumber\"," +
					" t.code AS \"ContractorsLicense.LicenseType.Code\", l.expiredate AS \"ContractorsLicense.ExpireDate\"," +
					" CASE WHEN l.isinactive THEN 'Yes' ELSE 'No' END AS \"ContractorsLicense.IsInactive\"" +
					" FROM contractorslicense l LEFT JOIN licensetype t ON t.licensetypekey = l.licensetypekey" +
					" WHERE l.licenseekey = @p0 ORDER BY l.licensenumber", IdentityKey);
				gs.Fill(licenses);
				if (licenses.Rows.Count == 0) OpenMessageBox(LoadLocalString("NoLicenses", new string[] { "The contact holds no licences." }));
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("IdentityKey");
		}
		#endregion

		#region Events
		/// <summary>Closes the popup with the grid, the licence picked selected.</summary>
		public Result OnSelect()
		{
			GridState gs = GetControlValueContaining(m_GRID) as GridState;
			if (gs == null || gs.SelectedRows.Count == 0)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected", new string[] { "Select a row from the grid." }));
				return Result.NoDataFound;
			}
			return CloseView(gs);
		}

		/// <summary>Closes the popup with no answer.</summary>
		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion
	}
}
