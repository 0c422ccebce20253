using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The list of what keeps a new application from being saved: the parent passes its primary
	/// site kind and the errors of its checks (three tables by index: the kind of error, the
	/// message, a description). OK closes it; the parent's page shows again for the user to mend
	/// them.
	/// </summary>
	public class StartProjErrorsApplet : VisualApplet
	{
		private const string m_GRID = "_ctl0_gdErrors";

		/// <summary>
		/// Full constructor
		/// </summary>
		public StartProjErrorsApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/StartProjErrors.ascx");
		}

		public Result InitView(string primarySite, Hashtable[] errors)
		{
			SaveStateValue("Errors", errors);
			SaveStateValue("PrimarySite", primarySite);
			return InitView();
		}

		/// <summary>
		/// Lists the errors in the order of their indexes.
		/// </summary>
		protected override Result InitialLoad()
		{
			GridState gs = GetControlValue(m_GRID) as GridState;
			Hashtable[] errors = GetStateValue("Errors") as Hashtable[];
			if (gs == null || errors == null || errors.Length < 2) return Result.NoDataFound;
			DataTable table = new DataTable();
			table.Columns.Add("Error");
			table.Columns.Add("Message");
			table.Columns.Add("Description");
			ArrayList indexes = new ArrayList(errors[1].Keys);
			indexes.Sort();
			foreach (object i in indexes)
			{
				table.Rows.Add(Converter.CastToString(errors[0][i]), Converter.CastToString(errors[1][i]), errors.Length > 2 ? Converter.CastToString(errors[2][i]) : "");
			}
			gs.Fill(table);
			return Result.Success;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("Errors");
			ClearStateValue("PrimarySite");
		}
		#endregion

		#region Events
		public Result OnOK()
		{
			return CloseView();
		}
		#endregion
	}
}
