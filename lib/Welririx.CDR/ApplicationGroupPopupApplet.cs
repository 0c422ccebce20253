using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR
{
	/// <summary>
	/// Picks an application group of a product family: the groups of the family whose name starts
	/// with the text given are listed at once; the one picked goes back in the grid (columns
	/// ApplicationGroup.ApplicationGroupKey and ApplicationGroup.ApplicationGroupName).
	/// </summary>
	public class ApplicationGroupPopupApplet : SearchApplet
	{
		#region Constants
		private const string m_FAMILY = "ProductFamily";
		#endregion

		public ApplicationGroupPopupApplet()
		{
			DefaultTitle = "Application Groups";
		}

		#region Views
		/// <summary>Lists the groups of the family.</summary>
		public override Result InitView()
		{
			return InitView(true, CDRProductFamily.Project, "");
		}

		public Result InitView(bool modal, CDRProductFamily family)
		{
			return InitView(modal, family, "");
		}

		/// <summary>
		/// Lists the groups of the family whose name starts with the name given (all with none).
		/// </summary>
		public Result InitView(bool modal, CDRProductFamily family, string groupName)
		{
			SaveStateValue(m_FAMILY, family);
			SetControlValue(GetDecoratedName("ebGroupName"), (groupName ?? "").Trim());
			return InitView(modal, PagePath + "/ApplicationGroupPopup.ascx", new DBOperativeCollection());
		}
		#endregion

		#region Search
		/// <summary>The groups of the family that the form's criteria select.</summary>
		protected override Result PerformSearch(DBOperativeCollection opWhere, bool formOnly)
		{
			DBOperativeCollection where = new DBOperativeCollection();
			if (opWhere != null) foreach (IDOperative op in opWhere) where.Add(op);
			object family = GetStateValue(m_FAMILY);
			where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroup.CDRProductFamily", ComparisonOperator.Equal, family is CDRProductFamily ? family : CDRProductFamily.Project));
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("CDR", "ApplicationGroup");
			builder.AddOrderBy(new IDOperative("CDR", "ApplicationGroup.ApplicationGroupName"));
			return PerformSearch(where, formOnly, builder);
		}

		protected override void CleanUpStateSettings()
		{
			ClearStateValue(m_FAMILY);
			base.CleanUpStateSettings();
		}
		#endregion
	}
}
