using System;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core
{
	/// <summary>
	/// Creates business components and applets by their full class name.
	/// </summary>
	public static partial class ServerApplication
	{
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		/// <summary>
		/// The class of that full name in the loaded assemblies, or null.
		/// </summary>
		public static Type FindType(string fullName)
		{
			if (String.IsNullOrEmpty(fullName)) return null;
			lock (s_types)
			{
				Type t;
				if (s_types.TryGetValue(fullName, out t)) return t;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					t = a.GetType(fullName, false);
					if (t != null) break;
				}
				s_types[fullName] = t;
				return t;
			}
		}

		/// <summary>
		/// The class that stands for a component interface: the class of the same name without
		/// the "I" in the same namespace, else the one class that implements it.
		/// </summary>
		public static Type ResolveClass(Type type)
		{
			if (!type.IsInterface && !type.IsAbstract) return type;
			Type t = FindType(type.Namespace + "." + type.Name.Substring(1));
			if (t != null && type.IsAssignableFrom(t) && !t.IsAbstract) return t;
			foreach (Type c in type.Assembly.GetTypes())
			{
				if (!c.IsAbstract && !c.IsInterface && type.IsAssignableFrom(c)) return c;
			}
			throw new TypeLoadException("No class implements " + type.FullName + ".");
		}

		public static object NewComponent(Type type, object user)
		{
			object o = Activator.CreateInstance(ResolveClass(type));
			if (o is IComponent) ((IComponent)o).CurrentUser = user;
			if (o is IComponentCollection) ((IComponentCollection)o).CurrentUser = user;
			return o;
		}

		/// <summary>
		/// A new business component (or collection) of the class of that full name; null when no
		/// such class is installed.
		/// </summary>
		public static object NewComponent(string className, object args, object user)
		{
			Type t = FindType(className);
			return t == null ? null : NewComponent(t, user);
		}

		public static object NewComponent(string className, object user)
		{
			return NewComponent(className, null, user);
		}

		public static DateTime GetDateToday()
		{
			return DateTime.Today;
		}

		public static DateTime GetDateNow()
		{
			return DateTime.Now;
		}
	}
}
