using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// The contact of an applicant, embedded in a container of its parent's view: a list of the
	/// contacts to pick from, bound to the parent's component path the parent gave it (the
	/// applicant's contact key). Its PrimaryKey is the key of the contact picked. Started with
	/// (required, licensed): a required contact must be picked (OnValidate); a licensed one is a
	/// licensed professional's.
	/// </summary>
	public class ContactControlApplet : VisualApplet
	{
		/// <summary>
		/// Full constructor
		/// </summary>
		public ContactControlApplet() : base()
		{
		}

		#region Properties
		/// <summary>Whether a contact must be picked.</summary>
		public bool Required
		{
			get { return GetStateValue("Required") is bool && (bool)GetStateValue("Required"); }
			set { SaveStateValue("Required", value); }
		}

		/// <summary>Whether the contact is a licensed professional's.</summary>
		public bool IsLicensed
		{
			get { return GetStateValue("IsLicensed") is bool && (bool)GetStateValue("IsLicensed"); }
			set { SaveStateValue("IsLicensed", value); }
		}

		/// <summary>The parent's component path the contact key is bound to.</summary>
		public string Bind
		{
			get
			{
				VisualDelegate vd = OwnDelegate();
				return vd == null ? null : vd.Bind;
			}
		}

		/// <summary>
		/// The key of the contact picked (what the parent's bound path holds); 1 for none.
		/// </summary>
		private int ContactKey
		{
			get
			{
				object value;
				if (Parent == null || !Binding.TryGet(Parent.CompList, Bind, out value)) return 1;
				int key = Converter.CastToInt(value);
				return key > 1 ? key : 1;
			}
		}

		/// <summary>
		/// The contact picked, loaded (an applicant takes it with its name); the key 1 for none.
		/// </summary>
		public object PrimaryKey
		{
			get
			{
				int key = ContactKey;
				if (key <= 1) return key;
				IContact contact = (IContact)ServerApplication.NewComponent(typeof(IContact), CurrentUser);
				contact.ContactKey = key;
				contact.LoadByKey();
				return contact;
			}
		}
		#endregion

		#region Views
		public override Result InitView()
		{
			return base.InitView(false, PagePath + "/ContactControl.ascx");
		}

		public Result InitView(bool required, bool licensed)
		{
			Required = required;
			IsLicensed = licensed;
			return InitView();
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("Required");
			ClearStateValue("IsLicensed");
		}
		#endregion

		#region Events
		/// <summary>
		/// Shows the contact of that key (1 or less: none) in the control and the parent's path.
		/// </summary>
		public Result LoadContact(object key)
		{
			int k = Converter.CastToInt(UnwrapArray(key));
			if (Parent == null) return Result.NoDataFound;
			Result result = Parent.SetComponentProperty(Bind, k > 1 ? k : 0);
			string id = ControlId();
			if (id != null) HostContext.ControlValues[id] = k > 1 ? k.ToString() : "";
			return result;
		}

		public Result SetRequired(bool required)
		{
			Required = required;
			return Result.Success;
		}

		/// <summary>
		/// A contact picked in the list (the parent's bound path has its key): the parent goes on,
		/// as with an address picked (its Continue, where it has it; the event's source names this
		/// applet).
		/// </summary>
		public Result OnContactPicked()
		{
			return ParentGoesOn("Continue");
		}

		/// <summary>
		/// A required contact that was not picked fails, with a message.
		/// </summary>
		public Result OnValidate()
		{
			if (Required && ContactKey <= 1)
			{
				OpenMessageBox("A contact is required.");
				return new Result(this, 3001, ResultSeverity.Error, "A contact is required.");
			}
			return Result.Success;
		}
		#endregion

		#region Helpers
		private VisualDelegate OwnDelegate()
		{
			if (Parent == null) return null;
			foreach (VisualDelegate vd in Parent.ChildDelegates)
			{
				if (vd.AppletID == InstanceId) return vd;
			}
			return null;
		}

		/// <summary>The client ID of the list of contacts in the parent's view.</summary>
		private string ControlId()
		{
			VisualDelegate vd = OwnDelegate();
			if (vd == null || vd.Container == null) return null;
			foreach (object key in HostContext.ControlValues.Keys)
			{
				string k = key.ToString();
				if (k.Contains(vd.Container) && k.EndsWith("_ddbContact")) return k;
			}
			return null;
		}
		#endregion
	}

	/// <summary>
	/// The view of ContactControlApplet (ContactControl.ascx): its list of contacts (ddbContact)
	/// is bound to the path of the applet embedded in the container the view is shown in; a
	/// licensed applet's list holds the contacts who hold a contractor's licence.
	/// </summary>
	public class ContactControl : System.Web.UI.UserControl
	{
		protected DropDownBox ddbContact;
		private ContactControlApplet m_contact;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Welririx.UI.Web.Controls.Page page = Page as Welririx.UI.Web.Controls.Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			System.Web.UI.Control container = Parent;
			m_contact = applet == null || container == null ? null : (applet.EmbeddedChildIn(container.ClientID) ?? applet.EmbeddedChildIn(container.ID)) as ContactControlApplet;
			if (m_contact == null)
			{
				Visible = false;
				return;
			}
			ddbContact.Bind = m_contact.Bind;
		}

		/// <summary>
		/// Lists the contacts once the applet's events have run (they may make it licensed).
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (m_contact == null) return;
			ddbContact.Controls.Add(new DropDownItem { Text = "", Value = "" });
			System.Data.DataTable contacts = Database.Query(
				"SELECT c.contactkey, i.lastname, i.firstname FROM contact c JOIN identity i ON i.identitykey = c.identitykey " +
				(m_contact.IsLicensed ? "WHERE EXISTS (SELECT 1 FROM contractorslicense l WHERE l.licenseekey = c.identitykey) " : "") + "ORDER BY i.lastname, i.firstname");
			foreach (System.Data.DataRow row in contacts.Rows)
			{
				ddbContact.Controls.Add(new DropDownItem { Text = row["lastname"] + ", " + row["firstname"], Value = Converter.CastToString(row["contactkey"]) });
			}
		}
	}
}
