using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet that shows one record on its page (PageUrl) and pages through the records of the
	/// grid it was opened from: InitInfoViewer takes the record's key and the keys of the rows of
	/// the parent's grid, InfoNext/PreviousButtonClicked load the next or previous of them into the
	/// component the viewer shows.
	/// </summary>
	public abstract class InfoViewerApplet : VisualApplet
	{
		#region State keys
		private const string m_STATE_Keys = "InfoViewerKeys";
		private const string m_STATE_Index = "InfoViewerIndex";
		private const string m_STATE_Component = "InfoViewerComponentName";
		#endregion

		protected InfoViewerApplet()
		{
		}

		#region Properties
		/// <summary>The page the viewer shows.</summary>
		protected virtual string PageUrl { get { return null; } }

		/// <summary>Whether the user may see the record shown.</summary>
		public bool HasViewAccess
		{
			get { object v = GetStateValue("HasViewAccess"); return v is bool && (bool)v; }
			set { SaveStateValue("HasViewAccess", value); }
		}

		/// <summary>The keys of the records the viewer pages through.</summary>
		public ArrayList InfoViewerKeys
		{
			get { return GetStateValue(m_STATE_Keys) as ArrayList ?? new ArrayList(); }
		}

		/// <summary>The position of the record shown among InfoViewerKeys.</summary>
		public int InfoViewerIndex
		{
			get { object v = GetStateValue(m_STATE_Index); return v is int ? (int)v : 0; }
		}
		#endregion

		#region Views
		/// <summary>Shows the viewer's page.</summary>
		public override Result InitView()
		{
			if (String.IsNullOrEmpty(PageUrl)) return new Result(this, 1, ResultSeverity.Error, GetType().Name + " has no page.");
			return SetViewPage(PageUrl);
		}

		/// <summary>Shows the record of that key.</summary>
		public virtual Result InitView(object key)
		{
			Result result = InitInfoViewer(UnwrapArray(key), null);
			return result + InitView();
		}

		/// <summary>
		/// Takes the key of the record to show and the component (CompList ID) it is loaded into;
		/// the records to page through are the rows of the parent's grid the viewer was opened from
		/// (its event's source), or this one alone.
		/// </summary>
		public virtual Result InitInfoViewer(object key, string componentName)
		{
			key = UnwrapArray(key);
			ArrayList keys = new ArrayList();
			VisualApplet parent = Parent;
			GridState grid = parent == null || parent.VContext.SourceID == null ? null : parent.VContext.ControlValues[parent.VContext.SourceID] as GridState;
			if (grid != null)
			{
				string bind = grid.PrimaryColumn;
				foreach (GridState.GridRow row in grid.Rows)
				{
					GridState.GridCell cell = row.Cells[bind];
					if (cell != null && cell.Value != null) keys.Add(cell.Value);
				}
			}
			int index = -1;
			for (int i = 0; i < keys.Count; i++)
			{
				if (Converter.CastToString(keys[i]) == Converter.CastToString(key)) index = i;
			}
			if (index < 0)
			{
				keys.Clear();
				keys.Add(key);
				index = 0;
			}
			SaveStateValue(m_STATE_Keys, keys);
			SaveStateValue(m_STATE_Index, index);
			SaveStateValue(m_STATE_Component, componentName);
			SaveStateValue("InfoViewerInitVal", key);
			return Result.Success;
		}

		/// <summary>
		/// Loads the next record into the component the viewer shows; no data found at the last.
		/// </summary>
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			return MoveTo(InfoViewerIndex + 1);
		}

		/// <summary>
		/// Loads the previous record into the component the viewer shows; no data found at the
		/// first.
		/// </summary>
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			return MoveTo(InfoViewerIndex - 1);
		}

		private Result MoveTo(int index)
		{
			ArrayList keys = InfoViewerKeys;
			if (index < 0 || index >= keys.Count) return Result.NoDataFound;
			SaveStateValue(m_STATE_Index, index);
			IComponent comp = CompList.GetByID((string)GetStateValue(m_STATE_Component) ?? "") as IComponent;
			if (comp == null) return Result.Success;
			comp.Clear();
			comp.Key = Converter.CastToInt(keys[index]);
			return comp.LoadByKey();
		}

		/// <summary>Closes the viewer: back to the applet that opened it.</summary>
		public Result OnInfoViewerClose()
		{
			return CloseView();
		}
		#endregion

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_STATE_Keys);
			ClearStateValue(m_STATE_Index);
			ClearStateValue(m_STATE_Component);
			ClearStateValue("InfoViewerInitVal");
		}
	}
}
