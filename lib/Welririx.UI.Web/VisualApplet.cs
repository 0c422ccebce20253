using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Security.Authentication;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An embedded applet as its parent knows it: its instance ID and class name.
	/// </summary>
	public class VisualDelegate
	{
		public string AppletID;
		public string Moniker;
		/// <summary>The component path an embedded applet's key goes to.</summary>
		public string Bind;
		/// <summary>The container of the parent's view an embedded applet's view is shown in.</summary>
		public string Container;
		public VisualDelegate(string appletId, string moniker)
		{
			AppletID = appletId;
			Moniker = moniker;
		}
	}

	/// <summary>
	/// The base of every applet: a process a user runs on pages and user controls. The applet
	/// object lives in the session with its components (CompList), its state values and the
	/// values of its controls; it shows one view (a user control in the host page, or a page)
	/// with modal pages stacked over it; it starts child applets and gets their answer in a
	/// callback when they close. The page dispatches each button to the applet method it names.
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Members
		private VisualContext m_context;
		private readonly ComponentList m_compList = new ComponentList();
		private readonly List<string> m_modalStack = new List<string>();
		private readonly List<string> m_messages = new List<string>();
		private readonly List<PageCommand> m_commands = new List<PageCommand>();
		private readonly List<VisualDelegate> m_children = new List<VisualDelegate>();
		private string m_view;
		private bool m_needsInitialLoad;
		#endregion

		protected VisualApplet()
		{
		}

		#region Context
		public VisualContext VContext
		{
			get { return m_context; }
			set { m_context = value; m_compList.CurrentUser = value == null ? null : value.CurrentUser; }
		}
		public VisualContext Context { get { return m_context; } }
		public User CurrentUser { get { return m_context == null ? null : m_context.CurrentUser; } }
		public Welririx.UI.Web.Controls.Page Page { get { return m_context == null ? null : m_context.Page; } }
		public ComponentList CompList { get { return m_compList; } }
		public string InstanceId { get { return m_context.InstanceId; } }
		/// <summary>The applet that started this one, and the method that takes its answer.</summary>
		public VisualApplet Parent { get; internal set; }
		public EventDelegate Callback { get; internal set; }
		/// <summary>The arguments the parent passed when it started this applet.</summary>
		public object[] Arguments { get; internal set; }
		public bool IsClosed { get; private set; }
		/// <summary>Set when an event starts a child or closes this applet: the one to show next.</summary>
		public VisualApplet NextApplet { get; internal set; }
		public List<VisualDelegate> ChildDelegates { get { return m_children; } }
		public IList<string> Messages { get { return m_messages; } }
		/// <summary>The commands the next page shown runs in the browser.</summary>
		public List<PageCommand> Commands { get { return m_commands; } }

		/// <summary>
		/// The folder of the module's markup: the project module's pages are under
		/// ProjectApplicationApplet, the common CDR pages under CDRCommonApplet.
		/// </summary>
		public virtual string PagePath
		{
			get
			{
				string ns = GetType().Namespace;
				if (ns == "Welririx.CDR.Project") return "ProjectApplicationApplet";
				if (ns == "Welririx.CDR") return "CDRCommonApplet";
				return ns.Replace('.', '/');
			}
		}
		#endregion

		#region Views
		public abstract Result InitView();

		/// <summary>
		/// Sets the view the applet shows: a user control (.ascx) in the host page, or a page.
		/// </summary>
		public virtual Result InitView(bool modal, string view)
		{
			m_view = view;
			m_modalStack.Clear();
			m_needsInitialLoad = true;
			return Result.Success;
		}

		/// <summary>The view or modal page shown now.</summary>
		public string CurrentView
		{
			get { return m_modalStack.Count > 0 ? m_modalStack[m_modalStack.Count - 1] : m_view; }
		}

		/// <summary>
		/// The address of the view shown now: a user control is shown in the host page.
		/// </summary>
		public string CurrentUrl
		{
			get
			{
				string view = CurrentView ?? "";
				string page = view.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase) ? "Applet.aspx" : view;
				return "~/" + page + (page.IndexOf('?') < 0 ? "?" : "&") + "id=" + InstanceId;
			}
		}

		/// <summary>True once after the view changed: the page then calls InitialLoad.</summary>
		public bool TakeInitialLoad()
		{
			bool b = m_needsInitialLoad;
			m_needsInitialLoad = false;
			return b;
		}

		/// <summary>
		/// Fills the view when it is first shown. The base class has nothing to fill.
		/// </summary>
		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		public Result RunInitialLoad()
		{
			return InitialLoad();
		}

		/// <summary>
		/// Opens a page of this applet over its view (the same window, until CloseModalView): anew,
		/// with none of the values its controls had when it was last shown.
		/// </summary>
		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			foreach (string id in (VContext.ViewControls[url] as List<string>) ?? new List<string>())
			{
				VContext.ControlValues.Remove(id);
				VContext.ShownValues.Remove(id);
			}
			m_modalStack.Add(url);
			m_needsInitialLoad = true;
			return Result.Success;
		}

		/// <summary>
		/// Closes the modal page shown now and calls the named method of this applet with the
		/// arguments given.
		/// </summary>
		public Result CloseModalView(string methodName, params object[] args)
		{
			if (m_modalStack.Count == 0 || (m_modalStack.Count == 1 && String.IsNullOrEmpty(m_view))) return CloseView(methodName, args);
			m_modalStack.RemoveAt(m_modalStack.Count - 1);
			return Invoke(methodName, args);
		}

		/// <summary>
		/// Closes the modal page shown now; with none, or when it is the applet's only window (a
		/// child applet's page), closes the applet with that answer.
		/// </summary>
		public Result CloseModalView(params object[] info)
		{
			if (m_modalStack.Count == 0 || (m_modalStack.Count == 1 && String.IsNullOrEmpty(m_view))) return CloseView(info);
			m_modalStack.RemoveAt(m_modalStack.Count - 1);
			return Result.Success;
		}

		/// <summary>
		/// Closes the window shown now: a modal page of the applet, or else (also when that page is
		/// the applet's only window) the applet itself, handing the answer to the parent's callback.
		/// </summary>
		public virtual Result CloseView(params object[] info)
		{
			Result result = Result.Success;
			if (m_modalStack.Count > 1 || (m_modalStack.Count == 1 && !String.IsNullOrEmpty(m_view)))
			{
				m_modalStack.RemoveAt(m_modalStack.Count - 1);
				return result;
			}
			m_modalStack.Clear();
			SaveStateSettings(true);
			CleanUp();
			IsClosed = true;
			NextApplet = Parent;
			if (Parent != null)
			{
				Parent.NextApplet = null;
				// What the applet said as it closed ("Successfully created...") is shown with the
				// parent's page.
				foreach (string message in m_messages) Parent.m_messages.Add(message);
				m_messages.Clear();
				if (Callback != null)
				{
					try { result = Callback(info ?? new object[0]) ?? Result.Success; }
					catch (Exception ex) { Parent.OpenErrorBox(ex); }
				}
			}
			return result;
		}
		#endregion

		#region Child applets
		/// <summary>
		/// Starts the applet of that class as a child; its answer comes to the callback when it
		/// closes. An applet that is not installed is reported to the user.
		/// </summary>
		public Result CallChildApplet(string className, EventDelegate callback, params object[] args)
		{
			VisualApplet child;
			Result result = AppletManager.Create(className, VContext.Session, CurrentUser, out child);
			if (child == null)
			{
				OpenMessageBox("The applet " + className + " is not installed.");
				return result;
			}
			child.Parent = this;
			child.Callback = callback;
			child.Arguments = args ?? new object[0];
			// A child opened from a box knows the box, with its text, as it starts (a popup searches
			// by what was typed there).
			string source = VContext.SourceID;
			bool fromBox = source != null && VContext.ControlValues[source] is string;
			if (fromBox)
			{
				child.VContext.SourceID = source;
				child.VContext.ControlValues[source] = VContext.ControlValues[source];
			}
			result = child.RunInitView(child.Arguments);
			if (fromBox) child.VContext.ControlValues.Remove(source);
			if (!child.IsClosed && String.IsNullOrEmpty(child.CurrentView))
			{
				// A child that shows nothing (its start failed) is dropped; its messages are shown here.
				foreach (string message in child.Messages) OpenMessageBox(message);
				AppletManager.Remove(VContext.Session, child);
				return result;
			}
			child.SaveStateSettings(false);
			if (result.IsSuccess) NextApplet = child;
			return result;
		}

		public VisualDelegate FindChild(string moniker)
		{
			foreach (VisualDelegate vd in m_children)
			{
				if (vd.Moniker == moniker) return vd;
			}
			return null;
		}

		/// <summary>
		/// The applet instance a context names, from the session.
		/// </summary>
		public static Result GetAppletInstance(out VisualApplet applet, VisualContext vc)
		{
			applet = AppletManager.Find(vc.Session, vc.AppletID);
			return applet == null ? Result.NoDataFound : Result.Success;
		}

		/// <summary>
		/// Adds an embedded applet's search criteria. Applets with search fields override it.
		/// </summary>
		public virtual Result GetSearchParams(IDictionaryEnumerator values, string ns, string path, object a, DBOperativeCollection ops, object b, bool c)
		{
			return Result.Success;
		}

		public virtual Result GetSearchParams(string ns, string path, object a, DBOperativeCollection ops, object b, bool c)
		{
			return Result.Success;
		}
		#endregion

		#region Events
		/// <summary>
		/// Calls the public method of that name: with the arguments, or with none.
		/// </summary>
		public Result Invoke(string methodName, params object[] args)
		{
			if (String.IsNullOrEmpty(methodName)) return Result.Success;
			args = args ?? new object[0];
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] call;
				if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) call = new object[] { args };
				else if (ps.Length == args.Length) call = args;
				else if (ps.Length == 0) call = new object[0];
				else continue;
				try
				{
					object r = m.Invoke(this, call);
					return r as Result ?? Result.Success;
				}
				catch (TargetInvocationException ex)
				{
					OpenErrorBox(ex.InnerException);
					return Result.FromException(ex.InnerException);
				}
			}
			Result embedded;
			if (InvokeEmbedded(methodName, args, out embedded)) return embedded;
			return new Result(this, 1, ResultSeverity.Error, "No method " + methodName + " in " + GetType().Name + ".");
		}
		#endregion

		#region State
		private string StateKey(string key)
		{
			return InstanceId + ":" + key;
		}
		public void SaveStateValue(string key, object value)
		{
			VContext.Session[StateKey(key)] = value;
		}
		public object GetStateValue(string key)
		{
			return VContext.Session[StateKey(key)];
		}
		public void ClearStateValue(string key)
		{
			VContext.Session.Remove(StateKey(key));
		}
		/// <summary>
		/// Clears the state the applet keeps when it closes.
		/// </summary>
		protected virtual void CleanUpStateSettings()
		{
		}
		#endregion

		#region Components
		public object NewComponent(string className)
		{
			return ServerApplication.NewComponent(className, null, CurrentUser);
		}
		public object NewComponent(string className, object user)
		{
			return ServerApplication.NewComponent(className, null, user);
		}
		public T NewComponent<T>()
		{
			return (T)ServerApplication.NewComponent(typeof(T), CurrentUser);
		}
		#endregion

		#region Controls
		public System.Web.UI.Control FindControl(string id)
		{
			return Page == null ? null : Page.FindControlDeep(id);
		}

		/// <summary>
		/// The client ID of the control with that ID in this view.
		/// </summary>
		public string GetDecoratedName(string id)
		{
			// The control on the page first: a value kept under the bare ID (SetControlValue("ebX"))
			// must not stand for the control of a user control ("_ctl0_ebX").
			System.Web.UI.Control c = FindControl(id);
			if (c != null) return c.ClientID;
			foreach (object key in VContext.ControlValues.Keys)
			{
				string k = key.ToString();
				if (k == id || k.EndsWith("_" + id)) return k;
			}
			return "_ctl0_" + id;
		}

		/// <summary>
		/// The value of the control of that client ID ("" when it has none, null for a grid that
		/// has no grid state yet); null for no ID.
		/// </summary>
		public object GetControlValue(string id)
		{
			if (String.IsNullOrEmpty(id)) return null;
			return VContext.ControlValues[id] ?? (FindControl(id) is Grid ? null : "");
		}

		/// <summary>
		/// The value of the first control whose client ID contains the text; null if none.
		/// </summary>
		public object GetControlValueContaining(string part)
		{
			string key = KeyContaining(part);
			return key == null ? null : VContext.ControlValues[key];
		}

		private string KeyContaining(string part)
		{
			// A client ID that ends with the text (the control's own ID) goes before one that has
			// it inside (a tab "tpgConditions" holding a grid "gPlanConds" for "gConditions").
			string found = null;
			bool foundEnds = false;
			foreach (object key in VContext.ControlValues.Keys)
			{
				string k = key.ToString();
				if (k.IndexOf(part, StringComparison.Ordinal) < 0) continue;
				bool ends = k == part || k.EndsWith("_" + part, StringComparison.Ordinal);
				if (found == null || (ends && !foundEnds) || (ends == foundEnds && k.Length < found.Length))
				{
					found = k;
					foundEnds = ends;
				}
			}
			return found;
		}

		public Result SetControlValue(string id, object value)
		{
			if (id == null) return Result.NoDataFound;
			VContext.ControlValues[id] = value;
			return Result.Success;
		}

		public Result SetControlValueContaining(string part, object value)
		{
			string key = KeyContaining(part);
			return key == null ? Result.NoDataFound : SetControlValue(key, value);
		}

		/// <summary>
		/// Empties the form: each control the applet does not handle in OnClearingControlValue
		/// is blanked, a grid keeps its columns and loses its rows, and an embedded child applet
		/// loses what was picked in it (its PrimaryKey: an address).
		/// </summary>
		public Result ForcedClearForm()
		{
			ArrayList keys = new ArrayList(VContext.ControlValues.Keys);
			foreach (string key in keys)
			{
				object value = VContext.ControlValues[key];
				if (OnClearingControlValue(key, value)) continue;
				GridState gs = VContext.ControlValues[key] as GridState;
				if (gs != null) gs.Clear();
				else VContext.ControlValues[key] = "";
			}
			foreach (VisualDelegate vd in m_children)
			{
				if (vd.Container != null) SetDelegateProperty(vd, "PrimaryKey", 1);
			}
			return Result.Success;
		}

		/// <summary>
		/// Returns true where the applet has set the control's value itself and it is not to be
		/// blanked.
		/// </summary>
		protected virtual bool OnClearingControlValue(string sControlID, object objCurrentValue)
		{
			return false;
		}
		#endregion

		#region Messages
		public Result OpenMessageBox(string message)
		{
			// An embedded applet's view is on its parent's page: its messages show there.
			if (IsEmbedded && Parent != null) return Parent.OpenMessageBox(message);
			m_messages.Add(message);
			return Result.Success;
		}

		public void OpenErrorBox(Exception ex)
		{
			m_messages.Add("Error: " + (ex == null ? "" : ex.Message));
		}

		/// <summary>
		/// The text of a string of this applet (or of every applet, "*"), from the localstring table.
		/// </summary>
		public Result LoadLocalString(ref string text, string key)
		{
			try
			{
				DataTable t = Database.Query("SELECT text FROM localstring WHERE stringkey = @p0 AND appletname IN (@p1, '*') ORDER BY appletname DESC", key, GetType().Name);
				if (t.Rows.Count == 0) return Result.NoDataFound;
				text = (string)t.Rows[0][0];
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		public string LoadLocalString(string key)
		{
			string text = "";
			LoadLocalString(ref text, key);
			return text;
		}
		#endregion
	}
}
