using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The base of applets: what an applet can ask of the child applets it knows by their
	/// delegates.
	/// </summary>
	public abstract class Applet
	{
		/// <summary>The value of a public property of a child applet; null when it has none.</summary>
		public object GetDelegateProperty(VisualDelegate child, string property)
		{
			VisualApplet self = this as VisualApplet;
			return self == null ? null : self.GetDelegateProperty(child, property);
		}
	}

	/// <summary>
	/// What a start of a new application needs of an applet: child applets embedded in a
	/// container of its view (an address or contact control), with their properties and the
	/// component path each is bound to; calls to the parent; the applet's clean-up when it closes;
	/// tabs, titles and texts.
	/// </summary>
	public abstract partial class VisualApplet : Applet
	{
		#region Embedded child applets
		/// <summary>
		/// Whether the applet shows its view inside a container of its parent's view.
		/// </summary>
		public bool IsEmbedded { get; private set; }

		/// <summary>
		/// The context whose page shows the applet's view (and holds its controls' values): the
		/// parent's for an embedded applet.
		/// </summary>
		public VisualContext HostContext
		{
			get { return IsEmbedded && Parent != null ? Parent.HostContext : VContext; }
		}

		/// <summary>
		/// Starts an applet of that class embedded in the container of that ID (or client ID) of
		/// this applet's view, bound to a component path of this applet (its PrimaryKey goes
		/// there), with the arguments for its InitView. Its view is swapped into the container.
		/// </summary>
		public Result AddChildAppletEx(VisualDelegate parent, string moniker, string containerId, string bind, object[] args)
		{
			VisualApplet owner = parent == null ? this : AppletManager.Find(VContext.Session, parent.AppletID) ?? this;
			VisualApplet child;
			Result result = AppletManager.Create(moniker, VContext.Session, CurrentUser, out child);
			if (child == null)
			{
				OpenMessageBox("The applet " + moniker + " is not installed.");
				return result;
			}
			child.Parent = owner;
			child.IsEmbedded = true;
			child.Arguments = args ?? new object[0];
			VisualDelegate vd = new VisualDelegate(child.InstanceId, moniker);
			vd.Bind = bind;
			vd.Container = containerId;
			owner.m_children.Add(vd);
			result = child.RunInitView(child.Arguments);
			if (result.IsSuccess && !String.IsNullOrEmpty(child.CurrentView)) result += owner.SwapView(containerId, child.CurrentView);
			return result;
		}

		/// <summary>
		/// Ends the embedded child applet of that instance ID and forgets it.
		/// </summary>
		public Result RemoveChild(string appletId)
		{
			int n = m_children.RemoveAll(vd => vd.AppletID == appletId);
			VisualApplet child = AppletManager.Find(VContext.Session, appletId);
			if (child != null)
			{
				child.CleanUpStateSettings();
				child.IsClosed = true;
				AppletManager.Remove(VContext.Session, child);
			}
			return n > 0 ? Result.Success : Result.NoDataFound;
		}

		/// <summary>
		/// The first child applet whose instance ID or class name contains the text.
		/// </summary>
		public VisualDelegate FindChildContaining(string part)
		{
			foreach (VisualDelegate vd in m_children)
			{
				if ((vd.AppletID != null && vd.AppletID.Contains(part)) || (vd.Moniker != null && vd.Moniker.Contains(part))) return vd;
			}
			return null;
		}

		/// <summary>
		/// The embedded child applet shown in the container of that ID or client ID; null if none.
		/// </summary>
		public VisualApplet EmbeddedChildIn(string containerId)
		{
			if (containerId == null) return null;
			foreach (VisualDelegate vd in m_children)
			{
				if (vd.Container == null) continue;
				if (vd.Container == containerId || containerId.EndsWith("_" + vd.Container) || vd.Container.EndsWith("_" + containerId))
				{
					return AppletManager.Find(VContext.Session, vd.AppletID);
				}
			}
			return null;
		}

		/// <summary>
		/// Sets a public property of a child applet.
		/// </summary>
		public Result SetDelegateProperty(VisualDelegate child, string property, object value)
		{
			VisualApplet applet = child == null ? null : AppletManager.Find(VContext.Session, child.AppletID);
			if (applet == null) return Result.NoDataFound;
			PropertyInfo p = applet.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
			if (p == null || !p.CanWrite) return Result.NoDataFound;
			p.SetValue(applet, Converter.ChangeType(value, p.PropertyType), null);
			return Result.Success;
		}

		/// <summary>
		/// Sets the property a component path of this applet names ("PrimaryApplicant.Contact" or
		/// "PrimaryApplicant.Contact.ContactKey") to the value: a component, or a value converted
		/// to the property's type.
		/// </summary>
		public Result SetComponentProperty(string path, object value)
		{
			if (String.IsNullOrEmpty(path)) return Result.NoDataFound;
			int dot = path.LastIndexOf('.');
			if (dot < 0) return Result.NoDataFound;
			object owner;
			string ownerPath = path.Substring(0, dot);
			if (ownerPath.IndexOf('.') < 0) owner = CompList.GetByID(ownerPath);
			else if (!Binding.TryGet(CompList, ownerPath, out owner)) owner = null;
			if (owner == null) return Result.NoDataFound;
			PropertyInfo p = owner.GetType().GetProperty(path.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
			if (p == null || !p.CanWrite) return Result.NoDataFound;
			// A component given for a key (a contact picked, for a ContactKey) gives its key.
			if (value is IComponent && !p.PropertyType.IsInstanceOfType(value)) value = ((IComponent)value).Key;
			try
			{
				p.SetValue(owner, p.PropertyType.IsInstanceOfType(value) ? value : Converter.ChangeType(value, p.PropertyType), null);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Has each embedded child applet check what was entered in it (its OnValidate, where it
		/// has one), and puts its key into the component path it is bound to.
		/// </summary>
		public Result ValidateChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualDelegate vd in new List<VisualDelegate>(m_children))
			{
				VisualApplet child = AppletManager.Find(VContext.Session, vd.AppletID);
				if (child == null || !child.IsEmbedded) continue;
				if (child.GetType().GetMethod("OnValidate", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
				{
					result += child.Invoke("OnValidate");
				}
				if (!String.IsNullOrEmpty(vd.Bind) && child.GetType().GetProperty("PrimaryKey") != null)
				{
					SetComponentProperty(vd.Bind, GetDelegateProperty(vd, "PrimaryKey"));
				}
			}
			return result;
		}

		/// <summary>
		/// An event of a control of an embedded child applet's view goes to that child: the one
		/// whose container holds the control, or else the one that has the method.
		/// </summary>
		private bool InvokeEmbedded(string methodName, object[] args, out Result result)
		{
			result = null;
			VisualApplet target = null;
			string source = VContext.SourceID ?? "";
			foreach (VisualDelegate vd in m_children)
			{
				VisualApplet child = AppletManager.Find(VContext.Session, vd.AppletID);
				if (child == null || !child.IsEmbedded || child.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance) == null) continue;
				if (target == null || (vd.Container != null && source.Contains(vd.Container))) target = child;
			}
			if (target == null) return false;
			target.VContext.SourceID = VContext.SourceID;
			target.VContext.Page = VContext.Page;
			result = target.Invoke(methodName, args);
			return true;
		}
		#endregion

		#region Closing
		/// <summary>
		/// Releases what the applet keeps when it closes: its state values (CleanUpStateSettings).
		/// </summary>
		public virtual Result CleanUp()
		{
			CleanUpStateSettings();
			return Result.Success;
		}

		/// <summary>
		/// Closes the window shown now: the page opened over the view, or else the applet.
		/// </summary>
		public Result CloseWindow()
		{
			return CloseModalView();
		}

		/// <summary>
		/// Ends the applet with no answer to a parent and goes to the main page.
		/// </summary>
		public Result ReturnToHomePage()
		{
			Result result = CleanUp();
			IsClosed = true;
			NextApplet = null;
			AppletManager.Remove(VContext.Session, this);
			return result;
		}
		#endregion

		#region State
		/// <summary>
		/// A state value as the type asked for; the type's default when there is none.
		/// </summary>
		public T GetStateValue<T>(string key)
		{
			object v = GetStateValue(key);
			return v is T ? (T)v : default(T);
		}

		/// <summary>
		/// Whether the next page the applet shows is shown anew, with the values it holds now.
		/// </summary>
		public bool PerformToWindow
		{
			get { return GetStateValue("PerformToWindow") is bool && (bool)GetStateValue("PerformToWindow"); }
			set { SaveStateValue("PerformToWindow", value); }
		}
		#endregion

		#region Views
		/// <summary>
		/// Sets the page the applet shows; with forceInitialLoad false the page's InitialLoad is
		/// still run when it is first shown, as for any new view.
		/// </summary>
		public Result SetViewPage(string url, bool forceInitialLoad)
		{
			return SetViewPage(url);
		}

		/// <summary>
		/// The title of the applet's pages.
		/// </summary>
		public Result SetViewTabTitle(string title)
		{
			SaveStateValue("ViewTabTitle", title);
			if (Page != null) Page.HeaderTitle = title;
			return Result.Success;
		}

		/// <summary>
		/// Makes the page of that ID (or client ID) of a tab pane the current one.
		/// </summary>
		public Result SetCurrentTab(string paneId, string tabId)
		{
			TabPane pane = FindControl(paneId) as TabPane;
			if (pane == null) return Result.NoDataFound;
			foreach (TabPage page in pane.Pages)
			{
				if (page.ID == tabId || page.ClientID == tabId)
				{
					pane.Current = page;
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}
		#endregion

		#region Messages and texts
		public void OpenErrorBox(Result result)
		{
			OpenMessageBox("Error: " + (result == null ? "" : result.Description));
		}

		/// <summary>
		/// The text of a string of the applet class given (or of every applet); empty when none.
		/// </summary>
		public string LoadLocalString(string key, Type appletType)
		{
			try
			{
				System.Data.DataTable t = Database.Query("SELECT text FROM localstring WHERE stringkey = @p0 AND appletname IN (@p1, '*') ORDER BY appletname DESC", key, appletType == null ? "*" : appletType.Name);
				return t.Rows.Count == 0 ? "" : (string)t.Rows[0][0];
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// The text of a string of this applet; the first of the defaults when there is none.
		/// </summary>
		public string LoadLocalString(string key, string[] defaults)
		{
			string text = "";
			Result result = LoadLocalString(ref text, key);
			if (result.IsNoDataFound || result.HasFailed) text = defaults != null && defaults.Length > 0 ? defaults[0] : "";
			return text;
		}
		#endregion
	}
}
