using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// What an applet does when the user picks an address in an address control embedded in its
	/// view, or names a site by its identifying value (a parcel by its parcel ID) in a field.
	/// </summary>
	public abstract partial class VisualApplet
	{
		/// <summary>
		/// The method of this applet that an embedded address control calls, with the key of the
		/// address, after the user picked one: Continue, the applet goes on with what waited on the
		/// address (the control names itself as the event's source). An applet that keeps the
		/// address itself names its own method; an applet without the method named is not called.
		/// </summary>
		public virtual string AddressPickedEvent
		{
			get { return "Continue"; }
		}

		/// <summary>
		/// After a pick in this embedded applet the parent goes on: the event's source names this
		/// applet, and the parent's method of that name is called, where it has one.
		/// </summary>
		protected Result ParentGoesOn(string methodName, params object[] args)
		{
			if (Parent == null) return Result.Success;
			Parent.VContext.SourceID = VContext.Moniker + "_" + InstanceId;
			if (methodName == null || !Parent.GetType().GetMethods().Any(m => m.Name == methodName)) return Result.Success;
			return CallParentDelegate(methodName, args);
		}

		/// <summary>
		/// A field of the view that names a component by its identifying value (its bind path
		/// "AssociatedProperty.Parcel.ParcelID": the parcel of that parcel ID): the component is
		/// loaded by the value the field holds and takes the key of its row. A value no row has
		/// leaves it without a key and says so; an empty field leaves it empty.
		/// </summary>
		public Result OnFindByID()
		{
			string source = VContext.SourceID;
			string bind = source == null ? null : VContext.ControlBinds[source] as string;
			int dot = bind == null ? -1 : bind.LastIndexOf('.');
			if (dot < 0) return Result.NoDataFound;
			string ownerPath = bind.Substring(0, dot);
			object owner;
			if (ownerPath.IndexOf('.') < 0) owner = CompList.GetByID(ownerPath);
			else if (!Binding.TryGet(CompList, ownerPath, out owner)) owner = null;
			IComponent comp = owner as IComponent;
			if (comp == null) return Result.NoDataFound;
			string value = Converter.CastToString(VContext.ControlValues[source]).Trim();
			object user = comp.CurrentUser;
			comp.Clear();
			comp.CurrentUser = user;
			if (value.Length == 0) return Result.Success;
			Binding.TrySet(CompList, bind, value);
			Result result = comp.LoadByID();
			if (result.IsNoDataFound) OpenMessageBox("No " + comp.GetType().Name + " has the " + bind.Substring(dot + 1) + " " + value + ".");
			return result;
		}
	}
}
