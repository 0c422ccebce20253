using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using Welririx.CDR;
using Welririx.Core.Business;

namespace Welririx.Core
{
	public static partial class ServerApplication
	{
		#region Handlers
		/// <summary>
		/// Calls the handler of that key (table handler): the public static method it names, with
		/// the user and the component, whose answer is returned in result. No data found when there
		/// is no such handler.
		/// </summary>
		public static Result InvokeSpecificEvent(int handlerKey, object user, ref object result, object component)
		{
			result = null;
			if (handlerKey <= 1) return Result.NoDataFound;
			IHandler handler = (IHandler)NewComponent(typeof(IHandler), user);
			handler.HandlerKey = handlerKey;
			Result r = handler.LoadByKey();
			if (r.HasFailed || r.IsNoDataFound) return r;
			return Invoke(handler.ClassName, handler.MethodName, user, ref result, component);
		}

		/// <summary>
		/// Calls the event of that name of every agency extension of a component class: the
		/// handlers registered for the class and event (table agencyevent), in their order; the
		/// first one that fails ends it. With none registered it succeeds.
		/// </summary>
		public static Result InvokeAllAgencyEvents(string className, string eventName, object user, ref object result, object component)
		{
			result = null;
			try
			{
				DataTable handlers = Database.Query(
					"SELECT h.classname, h.methodname FROM agencyevent e JOIN handler h ON h.handlerkey = e.handlerkey" +
					" WHERE e.classname = @p0 AND e.eventname = @p1 ORDER BY e.agencyeventkey", className, eventName);
				foreach (DataRow row in handlers.Rows)
				{
					Result r = Invoke((string)row[0], (string)row[1], user, ref result, component);
					if (!r.IsSuccess || r.Severity != ResultSeverity.Success) return r;
				}
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		private static Result Invoke(string className, string methodName, object user, ref object result, object component)
		{
			Type t = FindType(className);
			MethodInfo m = t == null ? null : t.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) return new Result(className, 2030, ResultSeverity.Error, "No handler " + className + "." + methodName + ".");
			try
			{
				object answer = m.Invoke(null, new object[] { user, component });
				Result r = answer as Result;
				if (r != null) return r;
				result = answer;
				return Result.Success;
			}
			catch (TargetInvocationException ex)
			{
				return Result.FromException(ex.InnerException);
			}
		}
		#endregion

		#region Log
		/// <summary>
		/// Writes an entry to the program's log (the trace of the server).
		/// </summary>
		public static void LogEntry(ResultSeverity severity, string message)
		{
			Trace.WriteLine(severity + ": " + message, "Welririx");
		}
		#endregion
	}
}
