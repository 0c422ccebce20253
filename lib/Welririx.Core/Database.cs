using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Xml;
using Npgsql;

namespace Welririx.Core
{
	/// <summary>
	/// The PostgreSQL connection of the program. The connection string is the "Welririx"
	/// connection string of web.config; the WELRIRIX_CONNECTION environment variable overrides
	/// it, and a caller with no web.config (the tests) reads web/web.config of the checkout.
	/// A transaction begun on a thread is used by every command of that thread until it ends.
	/// </summary>
	public static class Database
	{
		/// <summary>The key that means "no record": keys of real rows are greater.</summary>
		public const int m_iDEFAULT_KEY = 1;

		[ThreadStatic] private static NpgsqlConnection t_connection;
		[ThreadStatic] private static NpgsqlTransaction t_transaction;
		[ThreadStatic] private static List<Action> t_onRollBack;
		private static string s_connectionString;

		public static string ConnectionString
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("WELRIRIX_CONNECTION");
				if (!String.IsNullOrEmpty(env)) return env;
				if (s_connectionString == null)
				{
					ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["Welririx"];
					s_connectionString = cs != null ? cs.ConnectionString : ReadWebConfig();
				}
				return s_connectionString;
			}
		}

		private static string ReadWebConfig()
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			for (; dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "web", "web.config");
				if (File.Exists(path))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(path);
					XmlElement node = (XmlElement)doc.SelectSingleNode("/configuration/connectionStrings/add[@name='Welririx']");
					if (node != null) return node.GetAttribute("connectionString");
				}
			}
			throw new ConfigurationErrorsException("No Welririx connection string.");
		}

		/// <summary>
		/// Opens a command on the thread's transaction, or on a new connection that the caller
		/// disposes with the command (see Run).
		/// </summary>
		private static NpgsqlCommand NewCommand(string sql, IList<object> parameters, out bool ownsConnection)
		{
			NpgsqlConnection conn = t_connection;
			ownsConnection = conn == null;
			if (ownsConnection)
			{
				conn = new NpgsqlConnection(ConnectionString);
				conn.Open();
			}
			NpgsqlCommand cmd = new NpgsqlCommand(sql, conn, t_transaction);
			if (parameters != null)
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					object v = parameters[i];
					if (v != null && v.GetType().IsEnum) v = Convert.ToInt32(v);
					cmd.Parameters.AddWithValue("p" + i, v ?? DBNull.Value);
				}
			}
			return cmd;
		}

		/// <summary>
		/// Runs a query and returns its rows as a DataTable. Parameters are named @p0, @p1...
		/// </summary>
		public static DataTable Query(string sql, IList<object> parameters)
		{
			bool owns;
			NpgsqlCommand cmd = NewCommand(sql, parameters, out owns);
			try
			{
				DataTable table = new DataTable();
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					table.Load(reader);
				}
				return table;
			}
			finally
			{
				if (owns) cmd.Connection.Dispose();
				cmd.Dispose();
			}
		}

		public static DataTable Query(string sql, params object[] parameters)
		{
			return Query(sql, (IList<object>)parameters);
		}

		public static object Scalar(string sql, params object[] parameters)
		{
			bool owns;
			NpgsqlCommand cmd = NewCommand(sql, parameters, out owns);
			try { return cmd.ExecuteScalar(); }
			finally { if (owns) cmd.Connection.Dispose(); cmd.Dispose(); }
		}

		public static int Execute(string sql, IList<object> parameters)
		{
			bool owns;
			NpgsqlCommand cmd = NewCommand(sql, parameters, out owns);
			try { return cmd.ExecuteNonQuery(); }
			finally { if (owns) cmd.Connection.Dispose(); cmd.Dispose(); }
		}

		#region Transactions
		public static bool InTransaction { get { return t_transaction != null; } }

		public static Result BeginTransaction()
		{
			if (t_transaction != null) return new Result(2001, ResultSeverity.Error, "A transaction is already open.");
			t_connection = new NpgsqlConnection(ConnectionString);
			t_connection.Open();
			t_transaction = t_connection.BeginTransaction();
			return Result.Success;
		}

		/// <summary>
		/// Runs the work in a transaction of its own (or in the caller's, when one is open):
		/// committed when it succeeds, rolled back when it fails or throws.
		/// </summary>
		public static Result InOneTransaction(Func<Result> work)
		{
			bool own = !InTransaction;
			if (own)
			{
				Result begun = BeginTransaction();
				if (begun.HasFailed) return begun;
			}
			try
			{
				Result result = work();
				if (own) result += result.HasFailed ? RollBackTransaction() : CommitTransaction();
				return result;
			}
			catch (System.Exception ex)
			{
				if (own && InTransaction) RollBackTransaction();
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Runs the action if the open transaction is rolled back (an object saved in it takes
		/// back what it was before); with no transaction open, never.
		/// </summary>
		public static void OnRollBack(Action undo)
		{
			if (t_transaction == null) return;
			if (t_onRollBack == null) t_onRollBack = new List<Action>();
			t_onRollBack.Insert(0, undo);
		}

		public static Result CommitTransaction()
		{
			return EndTransaction(true);
		}

		public static Result RollBackTransaction()
		{
			return EndTransaction(false);
		}

		private static Result EndTransaction(bool commit)
		{
			if (t_transaction == null) return new Result(2002, ResultSeverity.Error, "No transaction is open.");
			try
			{
				if (commit) t_transaction.Commit(); else t_transaction.Rollback();
				return Result.Success;
			}
			finally
			{
				t_transaction.Dispose();
				t_connection.Dispose();
				t_transaction = null;
				t_connection = null;
				List<Action> undo = t_onRollBack;
				t_onRollBack = null;
				if (!commit && undo != null) foreach (Action a in undo) a();
			}
		}
		#endregion
	}
}
