using System;
using System.Reflection;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet that shows its user control (PageUrl) for a record of its parent's (the key it
	/// is started with): it loads the record (LoadPrimaryComponent) and checks its page
	/// (OnValidate). Started as a child with the key, it shows its control in the host page.
	/// </summary>
	public abstract partial class ContainedVisualApplet : VisualApplet
	{
		protected ContainedVisualApplet()
		{
		}

		#region Properties
		/// <summary>The user control the applet shows.</summary>
		protected virtual string PageUrl { get { return null; } }

		/// <summary>The key of the parent's record the applet shows (a state value).</summary>
		public object PrimaryKey
		{
			get { return GetStateValue("PrimaryKey"); }
			set { SaveStateValue("PrimaryKey", value); }
		}

		/// <summary>
		/// The applet that started this one, with its instance as a number (AppletID) besides its
		/// instance ID; null when none did.
		/// </summary>
		public new ContainedParentDelegate ParentDelegate
		{
			get { return Parent == null ? null : new ContainedParentDelegate(Parent.InstanceId, Parent.VContext.Moniker); }
		}
		#endregion

		#region Values
		/// <summary>
		/// Sets the value of a control of the applet's user control, named by its ID (its client
		/// ID in the page that shows the control: GetDecoratedName).
		/// </summary>
		public new Result SetControlValue(string id, object value)
		{
			return base.SetControlValue(id == null ? null : GetDecoratedName(id), value);
		}
		#endregion

		#region Views
		/// <summary>Shows the applet's user control.</summary>
		public override Result InitView()
		{
			if (String.IsNullOrEmpty(PageUrl)) return new Result(this, 1, ResultSeverity.Error, GetType().Name + " has no page.");
			return InitView(false, PageUrl);
		}

		/// <summary>Shows the applet's user control for the record of that key.</summary>
		public virtual Result InitView(object key)
		{
			PrimaryKey = UnwrapArray(key);
			Result result = LoadPrimaryComponent();
			return result + InitView();
		}

		/// <summary>
		/// Shows the applet's user control for the record of that key; the container is the place
		/// of the parent's page the applet was started for (its controls stay the parent's).
		/// </summary>
		public virtual Result InitViewEx(object key, UserControlContainer ucc)
		{
			return InitView(key);
		}

		/// <summary>
		/// Loads the record the applet shows. The base class has none to load.
		/// </summary>
		protected virtual Result LoadPrimaryComponent()
		{
			return Result.Success;
		}

		/// <summary>
		/// Checks the applet's page before its parent saves: every required field filled.
		/// </summary>
		public virtual Result OnValidate()
		{
			return ValidatePageControls() ? Result.Success : new Result(this, 200, ResultSeverity.Error, "");
		}
		#endregion
	}

	/// <summary>
	/// The parent of a contained applet: its instance ID and class name, and its instance as a
	/// number (the digits of its instance ID).
	/// </summary>
	public class ContainedParentDelegate : VisualDelegate
	{
		public ContainedParentDelegate(string appletId, string moniker) : base(appletId, moniker)
		{
			long n = 0;
			string digits = appletId == null ? "" : appletId.TrimStart('A');
			Int64.TryParse(digits, System.Globalization.NumberStyles.HexNumber, null, out n);
			AppletID = n;
		}

		/// <summary>The parent's instance as a number.</summary>
		public new long AppletID;
	}
}
