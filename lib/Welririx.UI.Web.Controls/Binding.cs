using System;
using System.Collections;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Bind paths of controls: the first name is the ID of a component (or collection) in the
	/// applet's CompList, each further name a property ("ProjectApplication.ApplicationType.Code").
	/// A grid bound to a collection has columns bound to paths of its items.
	/// </summary>
	public static class Binding
	{
		/// <summary>The bind path of a control that shows a value; null when it has none.</summary>
		public static string BindOf(IBoundControl c)
		{
			if (c is EditBox) return ((EditBox)c).Bind;
			if (c is Label) return ((Label)c).Bind;
			if (c is CheckBox) return ((CheckBox)c).Bind;
			if (c is DropDownBox) return ((DropDownBox)c).Bind;
			return null;
		}

		/// <summary>The bind path of a control whose posted value goes into its component.</summary>
		public static string PutBindOf(IBoundControl c)
		{
			EditBox box = c as EditBox;
			if (box != null) return box.ReadOnly ? null : box.Bind;
			if (c is CheckBox) return ((CheckBox)c).Bind;
			if (c is DropDownBox) return ((DropDownBox)c).Bind;
			return null;
		}

		/// <summary>The value at the end of a path that starts at an object; null on the way stops it.</summary>
		public static object ValueOf(object root, string path)
		{
			object o = root;
			if (String.IsNullOrEmpty(path)) return o;
			foreach (string name in path.Split('.'))
			{
				if (o == null) return null;
				PropertyInfo p = PropertyOf(o.GetType(), name);
				if (p == null) return null;
				o = p.GetValue(o, null);
			}
			return o;
		}

		private static PropertyInfo PropertyOf(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}

		/// <summary>The value a bind path names among the components; false when it names none.</summary>
		public static bool TryGet(ComponentList list, string path, out object value)
		{
			value = null;
			if (list == null || String.IsNullOrEmpty(path)) return false;
			string[] names = path.Split(new char[] { '.' }, 2);
			object root = list.GetByID(names[0]);
			if (root == null || names.Length < 2) return false;
			try
			{
				string[] rest = names[1].Split('.');
				object o = root;
				foreach (string name in rest)
				{
					if (o == null) return true;
					PropertyInfo p = PropertyOf(o.GetType(), name);
					if (p == null) return false;
					o = p.GetValue(o, null);
				}
				value = o;
				return true;
			}
			catch (TargetInvocationException)
			{
				return false;
			}
		}

		/// <summary>Sets the property a bind path names to a value converted to its type.</summary>
		public static bool TrySet(ComponentList list, string path, object value)
		{
			if (list == null || String.IsNullOrEmpty(path)) return false;
			int dot = path.LastIndexOf('.');
			if (dot < 0) return false;
			object owner;
			string ownerPath = path.Substring(0, dot);
			if (ownerPath.IndexOf('.') < 0) owner = list.GetByID(ownerPath);
			else if (!TryGet(list, ownerPath, out owner)) return false;
			if (owner == null || value is GridState) return false;
			return SetProperty(owner, path.Substring(dot + 1), value);
		}

		/// <summary>Sets the property a path names that starts at an object (the item of a grid's row).</summary>
		public static bool TrySetValueOf(object root, string path, object value)
		{
			int dot = path.LastIndexOf('.');
			object owner = dot < 0 ? root : ValueOf(root, path.Substring(0, dot));
			return owner != null && SetProperty(owner, path.Substring(dot + 1), value);
		}

		/// <summary>Sets a scalar property of an object to a value converted to its type.</summary>
		private static bool SetProperty(object owner, string name, object value)
		{
			PropertyInfo p = PropertyOf(owner.GetType(), name);
			if (p == null || !p.CanWrite || !ComponentMeta.IsScalar(p.PropertyType)) return false;
			try
			{
				object v = Converter.ChangeType(value is string && ((string)value).Length == 0 && p.PropertyType != typeof(string) ? null : value, p.PropertyType);
				object old = p.GetValue(owner, null);
				if (!Equals(old, v) && !(old == null && "".Equals(v))) p.SetValue(owner, v, null);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>The collection a bind path names among the components; null when none.</summary>
		public static IComponentCollection ResolveCollection(ComponentList list, string path)
		{
			if (list == null || String.IsNullOrEmpty(path)) return null;
			object o;
			if (path.IndexOf('.') < 0) o = list.GetByID(path);
			else if (!TryGet(list, path, out o)) return null;
			return o as IComponentCollection;
		}

		/// <summary>A value as a control shows it: no date is an empty text.</summary>
		public static string Format(object value)
		{
			if (value is DateTime && ((DateTime)value) == DateTime.MinValue) return "";
			if (value is IComponent) return Converter.CastToString(((IComponent)value).Key);
			return Converter.CastToString(value);
		}
	}
}
