using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The picker of a detail type: lists the effective detail types of an application type and
	/// answers the parent with the description, the class name and the key of the type picked
	/// (the key third). Cancel answers nothing. The viewer passes the application type's key, the
	/// application's status code and true (opened as a picker).
	/// </summary>
	public class ProjApplicationDetailsPopupApplet : VisualApplet
	{
		private const string m_DETAILTYPES = "DetailTypes";
		private const string m_GRID = "gdDetailTypes";

		public ProjApplicationDetailsPopupApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ProjApplicationDetailsPopup.ascx");
		}

		/// <summary>
		/// Lists the detail types of the application type of that key.
		/// </summary>
		public Result InitView(int applicationTypeKey, string statusCode, bool popup)
		{
			IApplicationDetailTypeCollection types = (IApplicationDetailTypeCollection)NewComponent("Welririx.CDR.Project.ApplicationDetailTypeCollection");
			Result result = types.LoadWhere("applicationtypekey = @p0 AND iseffective", applicationTypeKey);
			if (result.HasFailed) return result;
			CompList.Add(types, m_DETAILTYPES);
			return result + InitView();
		}
		#endregion

		#region Events
		/// <summary>Closes with the type of the row picked.</summary>
		public Result OnSelect()
		{
			GridState gs = GetControlValue(GetDecoratedName(m_GRID)) as GridState;
			if (gs == null || gs.SelectedKey == null)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected"));
				return Result.NoDataFound;
			}
			IApplicationDetailType type = null;
			((IComponentCollection)CompList.GetByID(m_DETAILTYPES)).FindByKey<IApplicationDetailType>(gs.SelectedKey, ref type);
			if (type == null) return Result.NoDataFound;
			return CloseView(type.Description, type.ClassName, type.ApplicationDetailTypeKey);
		}

		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion
	}
}
