using System;
using System.Collections;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// How a page checks its controls before a save: None checks no required field; the other
	/// modes check that every required field is filled.
	/// </summary>
	public enum PageValidationMode
	{
		FullPage = 0,
		Blue = 1,
		None = 2
	}

	/// <summary>
	/// The applet's reach into the controls of the page it shows: values by type, a control by ID,
	/// enabling, showing and attributes, validation messages, and deleting the rows of a grid.
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Values
		/// <summary>The value of the control of that client ID, as the type asked for.</summary>
		public T GetControlValue<T>(string id)
		{
			object v = id == null ? null : VContext.ControlValues[id];
			if (v is T) return (T)v;
			return (T)Converter.ChangeType(v, typeof(T));
		}

		/// <summary>The value of the first control whose client ID contains the text.</summary>
		public object GetControlValContaining(string part)
		{
			return part == null ? null : GetControlValueContaining(part);
		}

		public T GetControlValContaining<T>(string part)
		{
			object v = GetControlValContaining(part);
			if (v is T) return (T)v;
			return (T)Converter.ChangeType(v, typeof(T));
		}
		#endregion

		#region Controls
		/// <summary>The control of that ID or client ID on the page, as the type asked for.</summary>
		public T FindControl<T>(string id) where T : Control
		{
			return FindControl(id) as T;
		}

		/// <summary>
		/// The control a name stands for; "_Outer" names the frame of a control: the control itself.
		/// </summary>
		private Control FindOuterControl(string id)
		{
			if (id == null) return null;
			Control c = FindControl(id);
			if (c == null && id.EndsWith("_Outer")) c = FindControl(id.Substring(0, id.Length - "_Outer".Length));
			return c;
		}

		/// <summary>Enables or disables a control of the page.</summary>
		public Result EnableControl(string id, bool enabled)
		{
			WebControl c = FindOuterControl(id) as WebControl;
			if (c != null) c.Enabled = enabled;
			else if (Page != null) Page.AddCommand(new CmdSetInternalButtonDisabled(id, !enabled));
			return Result.Success;
		}

		/// <summary>Shows or hides a control of the page.</summary>
		public Result ShowControl(string id, bool show)
		{
			Control c = FindOuterControl(id);
			if (c != null) c.Visible = show;
			else if (Page != null) Page.AddCommand(new CmdSetControlAttribute(id, "Visible", show));
			return Result.Success;
		}

		/// <summary>
		/// Sets a property of a control of the page (or, without such a property, an attribute of
		/// its element); a control not on the page gets it in the browser.
		/// </summary>
		public Result SetControlAttribute(string id, string attribute, object value)
		{
			Control c = FindOuterControl(id);
			if (c == null)
			{
				if (Page != null) Page.AddCommand(new CmdSetControlAttribute(id, attribute, value));
				return Result.Success;
			}
			PropertyInfo p = c.GetType().GetProperty(attribute, BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.CanWrite)
			{
				p.SetValue(c, Converter.ChangeType(value, p.PropertyType), null);
			}
			else if (c is WebControl)
			{
				((WebControl)c).Attributes[attribute] = Converter.CastToString(value);
			}
			return Result.Success;
		}

		/// <summary>
		/// Enables or disables a behaviour of a control: the property of that name, or else the
		/// element attribute named second.
		/// </summary>
		public Result SetControlAttribute(string id, string attribute, string elementAttribute, bool enabled)
		{
			Control c = FindOuterControl(id);
			if (c != null && c.GetType().GetProperty(attribute, BindingFlags.Public | BindingFlags.Instance) == null)
			{
				return SetControlAttribute(id, elementAttribute, enabled);
			}
			return SetControlAttribute(id, attribute, enabled);
		}
		#endregion

		#region Validation
		/// <summary>How the page is checked before a save.</summary>
		public PageValidationMode PageValidationMode
		{
			get { object v = GetStateValue("PageValidationMode"); return v is PageValidationMode ? (PageValidationMode)v : PageValidationMode.FullPage; }
			set { SaveStateValue("PageValidationMode", value); }
		}

		/// <summary>
		/// Shows a message about the value of a control.
		/// </summary>
		public Result SetValidationMessage(string id, string message)
		{
			if (!String.IsNullOrEmpty(message)) OpenMessageBox(message);
			// On a grid it refuses the first row marked for deletion (see DeleteGridRows).
			GridState gs = id == null ? null : VContext.ControlValues[id] as GridState;
			if (gs != null && gs.SelectedRows.Count > 0) gs.SelectedRows[0].Selected = false;
			return Result.Success;
		}

		/// <summary>
		/// True when every required field of the page is filled and every date box holds a date
		/// or nothing; each field that does not gets a message. With PageValidationMode.None
		/// no required field is checked (date boxes are); nothing is checked for a button that
		/// does not check the page (ValidatesPageControls false).
		/// </summary>
		public bool ValidatePageControls()
		{
			if (Page == null) return true;
			Welririx.UI.Web.Controls.Button pressed = VContext.SourceID == null ? null : FindControl(VContext.SourceID) as Welririx.UI.Web.Controls.Button;
			if (pressed != null && !pressed.ValidatesPageControls) return true;
			bool valid = true;
			foreach (EditBox box in Page.ControlsOf<EditBox>())
			{
				if (box.Visible && !box.HoldsValidDate(VContext.ControlValues[box.ClientID]))
				{
					SetValidationMessage(box.ClientID, (box.Title ?? box.ID) + " is not a valid date.");
					valid = false;
					continue;
				}
				if (PageValidationMode == PageValidationMode.None || !box.Required || !box.Visible) continue;
				if (Converter.CastToString(VContext.ControlValues[box.ClientID]).Trim().Length > 0) continue;
				SetValidationMessage(box.ClientID, (box.Title ?? box.ID) + " is required.");
				valid = false;
			}
			return valid;
		}
		#endregion

		#region Grids
		/// <summary>
		/// Deletes the component of the first row marked for deletion (the selected rows) of a grid
		/// bound to a collection, and takes it out of the collection: an applet that checks the
		/// marked rows in turn lets each go with a call, and refuses one with a message on the grid
		/// (SetValidationMessage), which unmarks it.
		/// </summary>
		protected virtual Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;
			IComponentCollection coll = gs == null ? null : Binding.ResolveCollection(CompList, gs.Bind);
			if (coll == null) return Result.NoDataFound;
			foreach (object key in gs.DeletedKeys)
			{
				int k = Converter.CastToInt(key);
				if (k <= 1) continue;
				result += BusinessComponent.DeleteByKey(((ComponentCollection)coll).ItemClass, k);
				foreach (IComponent item in new ArrayList((ICollection)((ComponentCollection)coll).Items))
				{
					if (item.Key == k) ((ComponentCollection)coll).Remove(item);
				}
				break;
			}
			gs.Refresh(true);
			return result;
		}
		#endregion
	}
}
