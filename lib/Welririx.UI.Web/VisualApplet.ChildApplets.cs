using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A page of an applet and the component it edits (its CompList ID): the main business object
	/// of the page.
	/// </summary>
	public class BusObjPageItem
	{
		public string Page;
		public string ClassName;
		public string ComponentID;

		public BusObjPageItem(string page, string className, string componentId)
		{
			Page = page;
			ClassName = className;
			ComponentID = componentId;
		}
	}

	/// <summary>The pages of an applet with the components they edit (BusObjPageItem each).</summary>
	public class BusObjPageCollection : ArrayList
	{
	}

	/// <summary>
	/// What a child applet has of its parent (ParentDelegate, CallParentDelegate), its fields kept
	/// across requests (SaveStateSettings after each request, RetrieveStateSettings before the
	/// next), the components it adds, and the main business objects of its pages.
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Parent
		/// <summary>The applet that started this one; null when none did.</summary>
		public VisualDelegate ParentDelegate
		{
			get { return Parent == null ? null : new VisualDelegate(Parent.InstanceId, Parent.VContext.Moniker); }
		}

		/// <summary>Calls a method of the applet that started this one.</summary>
		public Result CallParentDelegate(string methodName, params object[] args)
		{
			if (Parent == null) return Result.NoDataFound;
			return Parent.Invoke(methodName, args);
		}
		#endregion

		#region Opening applets from the view
		/// <summary>
		/// A link or button of the view that starts an applet on the record the view shows: its
		/// argument is "applet class|bind path of the record's key"
		/// ("Welririx.CDR.Project.ProjectViewTransactionApplet|ProjectApplication.ProjectApplicationKey").
		/// </summary>
		public Result OnOpenApplet(string argument)
		{
			string[] parts = (argument ?? "").Split('|');
			if (parts.Length < 2) return CallChildApplet(parts[0], null);
			object key;
			if (!Binding.TryGet(CompList, parts[1], out key) || key == null) return Result.NoDataFound;
			return CallChildApplet(parts[0], null, key);
		}

		/// <summary>
		/// A row's Open button of a grid that names an info viewer (its InfoViewer applet): starts
		/// it with the row's key. When it closes, the ZoomDelegate a column of the grid names is
		/// called.
		/// </summary>
		public Result OnOpenInfoViewer(object key)
		{
			GridState gs = VContext.SourceID == null ? null : VContext.ControlValues[VContext.SourceID] as GridState;
			if (gs == null || String.IsNullOrEmpty(gs.InfoViewer) || key == null) return Result.NoDataFound;
			string zoom = null;
			Grid grid = FindControl(VContext.SourceID) as Grid;
			if (grid != null)
			{
				foreach (GridColumn c in grid.Columns)
				{
					if (!String.IsNullOrEmpty(c.ZoomDelegate)) zoom = c.ZoomDelegate;
				}
			}
			EventDelegate callback = null;
			if (zoom != null) callback = delegate(object[] info) { return Invoke(zoom); };
			return CallChildApplet(gs.InfoViewer, callback, key);
		}
		#endregion

		#region Closing and saving

		/// <summary>A page's Close button: closes the window shown, or the applet, with no answer.</summary>
		public Result OnCloseWindow()
		{
			return CloseView();
		}

		/// <summary>Whether the view's changes have been saved.</summary>
		public bool IsClean
		{
			get { object v = GetStateValue("IsClean"); return !(v is bool) || (bool)v; }
			set { SaveStateValue("IsClean", value); }
		}

		/// <summary>
		/// Saves the main business objects of the page shown (GetMainBusObjPageCollection): each
		/// component the page edits is saved as a new row or as the changes of its row.
		/// </summary>
		public Result DefaultSaveRule()
		{
			BusObjPageCollection pages;
			Result result = GetMainBusObjPageCollection(out pages);
			if (result.HasFailed || pages == null) return result;
			string view = CurrentView ?? "";
			foreach (BusObjPageItem item in pages)
			{
				if (!view.EndsWith(item.Page, StringComparison.OrdinalIgnoreCase)) continue;
				BusinessComponent comp = CompList.GetByID(item.ComponentID) as BusinessComponent;
				if (comp != null) result += comp.SaveRow();
			}
			return result;
		}

		/// <summary>
		/// Shows the components again in the bound controls of the view (after another record was
		/// loaded into them): the controls take the components' values, not those last posted.
		/// </summary>
		public Result ToWindow(Hashtable data)
		{
			foreach (object key in new ArrayList(VContext.ControlBinds.Keys))
			{
				VContext.ShownValues.Remove(key);
				VContext.ControlValues.Remove(key);
			}
			return Result.Success;
		}
		#endregion

		#region State settings
		/// <summary>
		/// Reads the applet's fields back from its state values before a request is handled. The
		/// base class has none.
		/// </summary>
		protected virtual Result RetrieveStateSettings()
		{
			return Result.Success;
		}

		/// <summary>
		/// Keeps the applet's fields in its state values after a request (final: the applet is
		/// closing). The base class has none.
		/// </summary>
		protected virtual void SaveStateSettings(bool final)
		{
		}

		public Result RunRetrieveStateSettings()
		{
			return RetrieveStateSettings();
		}

		public void RunSaveStateSettings(bool final)
		{
			SaveStateSettings(final);
		}
		#endregion

		#region Components
		/// <summary>
		/// Keeps a component under an ID (replacing what the ID held). A component the parent handed
		/// the applet (one of its Arguments) is kept as a copy of the applet's own, with its loaded
		/// collections: the parent has the applet's changes only as the applet hands them back, or
		/// when it closes asking the parent to refresh and the copy is still of the same row.
		/// </summary>
		public Result AddComponent(object component, string id)
		{
			BusinessComponent handed = component as BusinessComponent;
			if (handed != null && Arguments != null && Array.IndexOf(Arguments, component) >= 0)
			{
				BusinessComponent copy = (BusinessComponent)ServerApplication.NewComponent(handed.GetType(), CurrentUser);
				copy.CopyFrom(handed);
				copy.CopyCollectionsFrom(handed);
				m_handedCopies.Add(new KeyValuePair<IComponent, IComponent>(handed, copy));
				component = copy;
			}
			return CompList.Add(component, id);
		}

		private readonly List<KeyValuePair<IComponent, IComponent>> m_handedCopies = new List<KeyValuePair<IComponent, IComponent>>();

		/// <summary>
		/// The components handed in take the changes of their copies of the same rows; a copy the
		/// applet moved to another row (the option page's Next) gives them to the item of that row
		/// in a collection handed in.
		/// </summary>
		internal void HandBackCopies()
		{
			foreach (KeyValuePair<IComponent, IComponent> p in m_handedCopies)
			{
				IComponent to = p.Key.Key == p.Value.Key ? p.Key : HandedItemOf(p.Value);
				if (to != null) to.CopyFrom(p.Value);
			}
		}

		/// <summary>The item of a collection handed in that is of the component's row; null if none.</summary>
		private IComponent HandedItemOf(IComponent comp)
		{
			foreach (object arg in Arguments)
			{
				IComponentCollection coll = arg as IComponentCollection;
				if (coll == null) continue;
				foreach (IComponent item in coll)
				{
					if (item.Key == comp.Key && item.GetType() == comp.GetType()) return item;
				}
			}
			return null;
		}

		/// <summary>
		/// The pages of the applet with the component each edits. The base class names none.
		/// </summary>
		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			return Result.Success;
		}
		#endregion
	}
}
