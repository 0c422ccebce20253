using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>
	/// A search shown as the view of its own window (InitView with the user control alone), and a
	/// search whose rows are the components its results grid holds (PerformSearchAddingWhereOps).
	/// </summary>
	public abstract partial class SearchApplet
	{
		/// <summary>Shows the search's user control as its view.</summary>
		public Result InitView(string view)
		{
			return InitView(false, view);
		}

		/// <summary>
		/// Runs the search with the form's criteria and those given. The rows are components of
		/// the applet's own namespace: those the first name of the results grid's key column
		/// (KeyBind) names ("ProjectApplication.ProjectApplicationKey": project applications).
		/// </summary>
		public Result PerformSearchAddingWhereOps(DBOperativeCollection whereOps)
		{
			GridState gs = null;
			foreach (DictionaryEntry de in VContext.ControlValues)
			{
				if (de.Key.ToString().EndsWith(SearchGridID) && de.Value is GridState) gs = (GridState)de.Value;
			}
			if (gs == null || String.IsNullOrEmpty(gs.KeyBind)) return new Result(this, 1, ResultSeverity.Error, "The search has no results grid.");
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery(GetType().Namespace.Substring("Welririx.".Length), gs.KeyBind.Split('.')[0]);
			return PerformSearch(whereOps ?? new DBOperativeCollection(), false, builder);
		}
	}
}
