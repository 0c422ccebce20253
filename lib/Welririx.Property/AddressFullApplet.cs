using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Property
{
	/// <summary>
	/// The address of a site, embedded in an address control of its parent's view: the user
	/// enters the parts of an address, Find lists the addresses that match, and picking one
	/// (OnAddressSelect) makes it the address: its key is the PrimaryKey, the parent's bound path
	/// gets it, and the parent goes on: its Continue, or the method its AddressPickedEvent names,
	/// with the address's key (the event's source names this applet). Its view is the address
	/// lookup ProjAddrPopupUSOnly.ascx.
	/// </summary>
	public class AddressFullApplet : VisualApplet
	{
		private const string m_GRID = "Grid1";
		private const string m_SELECTED = "ebSelected";
		private const string m_VIEW = "ProjectApplicationApplet/ProjAddrPopupUSOnly.ascx";

		/// <summary>
		/// Full constructor
		/// </summary>
		public AddressFullApplet() : base()
		{
		}

		#region Properties
		/// <summary>Whether an address must be given.</summary>
		public bool Required
		{
			get { return GetStateValue("Required") is bool && (bool)GetStateValue("Required"); }
			set { SaveStateValue("Required", value); }
		}

		/// <summary>The key of the address picked; 1 for none.</summary>
		public int PrimaryKey
		{
			get { object v = GetStateValue("AddressKey"); return v is int && (int)v > 1 ? (int)v : 1; }
			set { SaveStateValue("AddressKey", value); }
		}
		#endregion

		#region Views
		public override Result InitView()
		{
			return base.InitView(false, m_VIEW);
		}

		public Result InitView(bool required)
		{
			Required = required;
			return InitView();
		}

		/// <summary>
		/// Shows the address the parent's bound path holds, if any.
		/// </summary>
		protected override Result InitialLoad()
		{
			VisualDelegate vd = OwnDelegate();
			object value;
			if (vd != null && Parent != null && Binding.TryGet(Parent.CompList, vd.Bind, out value))
			{
				int key = value is IComponent ? ((IComponent)value).Key : Converter.CastToInt(value);
				if (key > 1) PrimaryKey = key;
			}
			return ShowSelected();
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("Required");
			ClearStateValue("AddressKey");
		}
		#endregion

		#region Events
		/// <summary>
		/// Lists the addresses whose parts start with the parts entered.
		/// </summary>
		public Result OnAddressSearch()
		{
			GridState gs = HostValue(m_GRID) as GridState;
			if (gs == null) return Result.NoDataFound;
			try
			{
				System.Text.StringBuilder where = new System.Text.StringBuilder("1 = 1");
				ArrayList parms = new ArrayList();
				AddCriterion(where, parms, "streetnumber", "ebStNum");
				AddCriterion(where, parms, "streetname", "ebStName");
				AddCriterion(where, parms, "city", "ebCity");
				AddCriterion(where, parms, "zip", "ebZip");
				DataTable table = Database.Query(
					"SELECT addresskey AS \"Address.AddressKey\", fulladdress AS \"Address.FullAddress\" FROM address WHERE " + where + " ORDER BY fulladdress",
					parms.ToArray());
				gs.Fill(table);
				return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
				return Result.FromException(ex);
			}
		}

		private void AddCriterion(System.Text.StringBuilder where, ArrayList parms, string column, string control)
		{
			string value = Converter.CastToString(HostValue(control)).Trim();
			if (value.Length == 0) return;
			where.Append(" AND ").Append(column).Append(" ILIKE @p").Append(parms.Count);
			parms.Add(value + "%");
		}

		/// <summary>
		/// Makes the address of the row picked the address: the parent's bound path gets it (its
		/// key, then loaded) and the parent goes on (its AddressPickedEvent, Continue unless it
		/// names another; a parent without that method is not called).
		/// </summary>
		public Result OnAddressSelect(object key)
		{
			int k = Converter.CastToInt(UnwrapArray(key));
			if (k <= 1) return Result.NoDataFound;
			PrimaryKey = k;
			VisualDelegate vd = OwnDelegate();
			object address;
			if (vd != null && Parent != null && Parent.SetComponentProperty(vd.Bind + ".AddressKey", k).IsSuccess
				&& Binding.TryGet(Parent.CompList, vd.Bind, out address)) ((IComponent)address).LoadByKey();
			Result result = ShowSelected();
			// The parent goes on with the address picked (its AddressPickedEvent, where it has it).
			return result + ParentGoesOn(Parent == null ? null : Parent.AddressPickedEvent, k);
		}

		/// <summary>
		/// Takes the address away: no address is picked and the entered parts are emptied.
		/// </summary>
		public Result ClearAddress()
		{
			PrimaryKey = 1;
			foreach (string id in new string[] { "ebStNum", "ebStName", "ebSuffix", "ebStSub", "ebCity", "ebState", "ebZip", m_SELECTED })
			{
				string key = HostKey(id);
				if (key != null) HostContext.ControlValues[key] = "";
			}
			GridState gs = HostValue(m_GRID) as GridState;
			if (gs != null) gs.Clear();
			return Result.Success;
		}

		public Result SetRequired(bool required)
		{
			Required = required;
			return Result.Success;
		}

		/// <summary>
		/// A required address that was not picked fails, with a message.
		/// </summary>
		public Result OnValidate()
		{
			if (Required && PrimaryKey <= 1)
			{
				OpenMessageBox("An address is required.");
				return new Result(this, 3002, ResultSeverity.Error, "An address is required.");
			}
			return Result.Success;
		}
		#endregion

		#region Helpers
		private Result ShowSelected()
		{
			string key = HostKey(m_SELECTED);
			if (key == null) return Result.Success;
			IAddress address = (IAddress)ServerApplication.NewComponent(typeof(IAddress), CurrentUser);
			address.AddressKey = PrimaryKey;
			if (PrimaryKey > 1) address.LoadByKey();
			HostContext.ControlValues[key] = PrimaryKey > 1 ? address.FullAddress : "";
			return Result.Success;
		}

		private VisualDelegate OwnDelegate()
		{
			if (Parent == null) return null;
			foreach (VisualDelegate vd in Parent.ChildDelegates)
			{
				if (vd.AppletID == InstanceId) return vd;
			}
			return null;
		}

		/// <summary>The client ID of a control of the applet's view in the parent's page.</summary>
		private string HostKey(string id)
		{
			VisualDelegate vd = OwnDelegate();
			string container = vd == null ? null : vd.Container;
			foreach (object key in HostContext.ControlValues.Keys)
			{
				string k = key.ToString();
				if (k.EndsWith("_" + id) && (container == null || k.Contains(container))) return k;
			}
			return null;
		}

		private object HostValue(string id)
		{
			string key = HostKey(id);
			return key == null ? null : HostContext.ControlValues[key];
		}
		#endregion
	}

	/// <summary>
	/// A place for the address of a site: it starts the address applet (Moniker) embedded in the
	/// page's applet, bound to the page's path (Bind, the application's Address), and shows the
	/// applet's view inside itself.
	/// </summary>
	public class AddressControl : AddressControlBase, ISwapContainer
	{
		public string Bind { get; set; }
		public string Moniker { get; set; }
		public bool Required { get; set; }
		protected override string CssClassName { get { return "address"; } }
		public bool ShowsSwappedView { get { return true; } }

		public AddressControl()
		{
			Moniker = "Welririx.Property.AddressFullApplet";
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Welririx.UI.Web.Controls.Page page = Page as Welririx.UI.Web.Controls.Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			if (applet == null || applet.IsEmbedded) return;
			if (applet.EmbeddedChildIn(ID) == null && applet.FindChild(Moniker) == null)
			{
				applet.AddChildAppletEx(null, Moniker, ID, Bind, new object[] { Required });
			}
		}
	}
}
