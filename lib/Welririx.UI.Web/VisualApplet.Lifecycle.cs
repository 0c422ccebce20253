using System;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The start of an applet (its default values, then the InitView that fits the arguments its
	/// parent passed), calls of its methods by name, and the embedded child applets.
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Start
		/// <summary>
		/// Sets up the applet's components and state when it is created, before its InitView.
		/// The base class has nothing to set up.
		/// </summary>
		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public Result RunSetDefaultValues()
		{
			return SetDefaultValues();
		}

		/// <summary>
		/// Starts the applet with the arguments its parent passed: the public InitView whose
		/// parameters take them (the one with the most exact types), or InitView() with none.
		/// </summary>
		public Result RunInitView(object[] args)
		{
			if (args == null || args.Length == 0) return InitView();
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != "InitView" || m.DeclaringType == typeof(VisualApplet)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				int score = 0;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					Type t = ps[i].ParameterType;
					if (args[i] == null) fits = !t.IsValueType;
					else if (t == typeof(object)) score += 0;
					else if (t.IsInstanceOfType(args[i])) score += 2;
					else fits = false;
				}
				if (fits && score > bestScore)
				{
					best = m;
					bestScore = score;
				}
			}
			if (best == null) return InitView();
			try
			{
				return best.Invoke(this, args) as Result ?? Result.Success;
			}
			catch (TargetInvocationException ex)
			{
				OpenErrorBox(ex.InnerException);
				return Result.FromException(ex.InnerException);
			}
		}

		/// <summary>
		/// The one value of an array of one (callers pass a key as it is or wrapped in an array).
		/// </summary>
		protected static object UnwrapArray(object value)
		{
			object[] array = value as object[];
			return array != null && array.Length == 1 ? array[0] : value;
		}
		#endregion

		#region Calls by name
		/// <summary>
		/// Calls the method of that name of the applet a context names, with the arguments.
		/// </summary>
		public static Result CallEventProc(VisualContext vc, string methodName, object source, params object[] args)
		{
			VisualApplet applet;
			Result result = GetAppletInstance(out applet, vc);
			if (applet == null) return result;
			return applet.Invoke(methodName, args ?? new object[0]);
		}

		/// <summary>
		/// Calls a method of an embedded child applet.
		/// </summary>
		public Result CallChildApplet(VisualDelegate child, string methodName, params object[] args)
		{
			VisualApplet applet = child == null ? null : AppletManager.Find(VContext.Session, child.AppletID);
			if (applet == null) return Result.NoDataFound;
			// An embedded child's view is on this applet's page.
			applet.VContext.Page = VContext.Page;
			return applet.Invoke(methodName, args);
		}

		/// <summary>
		/// Has the embedded child applets show the applet's components again.
		/// </summary>
		protected Result ToChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualDelegate child in m_children)
			{
				result += CallChildApplet(child, "InitialLoad");
			}
			return result;
		}
		#endregion

		#region Messages
		/// <summary>
		/// Shows a message; the kind of box is the browser's plain message here.
		/// </summary>
		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
		{
			return OpenMessageBox(message);
		}

		/// <summary>
		/// The text of a string of this applet with its {0}, {1}... filled from the values.
		/// </summary>
		public Result LoadLocalString(ref string text, string key, string[] values)
		{
			Result result = LoadLocalString(ref text, key);
			if (result.IsSuccess && !result.IsNoDataFound && text != null && values != null)
			{
				text = String.Format(text, (object[])values);
			}
			return result;
		}
		#endregion
	}
}
