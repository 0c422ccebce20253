using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Security.Authentication;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Creates applets by class name and keeps them in the session by instance ID.
	/// </summary>
	public static class AppletManager
	{
		private const string AppletsKey = "Welririx.Applets";

		private static Dictionary<string, VisualApplet> Applets(Hashtable session)
		{
			Dictionary<string, VisualApplet> applets = session[AppletsKey] as Dictionary<string, VisualApplet>;
			if (applets == null)
			{
				applets = new Dictionary<string, VisualApplet>();
				session[AppletsKey] = applets;
			}
			return applets;
		}

		/// <summary>
		/// A new applet of the class of that full name, kept in the session; null with a failed
		/// result when no such applet is installed.
		/// </summary>
		public static Result Create(string className, Hashtable session, User user, out VisualApplet applet)
		{
			applet = null;
			Type t = ServerApplication.FindType(className);
			if (t == null || !typeof(VisualApplet).IsAssignableFrom(t) || t.IsAbstract)
			{
				return new Result(className, 1, ResultSeverity.Error, "The applet " + className + " is not installed.");
			}
			applet = (VisualApplet)Activator.CreateInstance(t);
			string id = "A" + Guid.NewGuid().ToString("N").Substring(0, 12);
			applet.VContext = new VisualContext(session, user, id, className);
			Applets(session)[id] = applet;
			return applet.RunSetDefaultValues();
		}

		/// <summary>
		/// Starts an applet with no parent: creates it and sets its view. The set-up of a batch
		/// task (ITaskApplet) is handed the settings kept for it (KeepTaskConfig).
		/// </summary>
		public static Result Start(string className, Hashtable session, User user, out VisualApplet applet)
		{
			Result result = Create(className, session, user, out applet);
			ITaskApplet task = applet as ITaskApplet;
			if (task != null) result = task.InitViewEx(null, null, Converter.CastToString(Database.Scalar("SELECT taskconfig FROM batchtask WHERE applet = @p0", className)));
			else if (applet != null) result = applet.InitView();
			if (applet != null) applet.RunSaveStateSettings(false);
			return result;
		}

		/// <summary>
		/// Keeps the settings the set-up of a batch task gives back (its TaskConfig) for its next
		/// start.
		/// </summary>
		public static void KeepTaskConfig(ITaskApplet task)
		{
			Database.Execute("INSERT INTO batchtask (applet, taskconfig) VALUES (@p0, @p1) ON CONFLICT (applet) DO UPDATE SET taskconfig = EXCLUDED.taskconfig",
				new object[] { task.GetType().FullName, task.TaskConfig });
		}

		public static VisualApplet Find(Hashtable session, string id)
		{
			VisualApplet applet;
			return id != null && Applets(session).TryGetValue(id, out applet) ? applet : null;
		}

		public static void Remove(Hashtable session, VisualApplet applet)
		{
			Applets(session).Remove(applet.InstanceId);
		}
	}
}
