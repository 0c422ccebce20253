using System;
using System.IO;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Once per run: drops and recreates database welririx_test, loads db/schema.sql and
	// db/data.sql into it, and points WELRIRIX_CONNECTION (read first by the framework) at it.
	public class TestDatabase
	{
		const string DefaultConnection =
			"Host=127.0.0.1;Port=5432;Username=welririx;Password=welririx;Database=welririx_test";

		public string ConnectionString { get; }

		public TestDatabase()
		{
			var builder = new NpgsqlConnectionStringBuilder(
				Environment.GetEnvironmentVariable("WELRIRIX_CONNECTION") ?? DefaultConnection);
			var name = builder.Database;
			ConnectionString = builder.ConnectionString;
			builder.Database = "postgres";
			builder.Pooling = false;
			using (var conn = new NpgsqlConnection(builder.ConnectionString))
			{
				conn.Open();
				Execute(conn, "DROP DATABASE IF EXISTS \"" + name + "\" WITH (FORCE)");
				Execute(conn, "CREATE DATABASE \"" + name + "\"");
			}
			var root = RepoRoot();
			using (var conn = new NpgsqlConnection(ConnectionString))
			{
				conn.Open();
				foreach (var file in new[] { "schema.sql", "data.sql" })
				{
					var path = Path.Combine(root, "db", file);
					if (File.Exists(path))
						Execute(conn, File.ReadAllText(path));
				}
			}
			NpgsqlConnection.ClearAllPools();
			Environment.SetEnvironmentVariable("WELRIRIX_CONNECTION", ConnectionString);
		}

		public NpgsqlConnection Open()
		{
			var conn = new NpgsqlConnection(ConnectionString);
			conn.Open();
			return conn;
		}

		static void Execute(NpgsqlConnection conn, string sql)
		{
			using (var cmd = new NpgsqlCommand(sql, conn))
				cmd.ExecuteNonQuery();
		}

		// The folder holding Welririx.csproj, found by walking up from the test assembly's folder
		// (CodeBase, not Location: xunit shadow-copies the assembly elsewhere).
		public static string RepoRoot()
		{
			var here = new Uri(typeof(TestDatabase).Assembly.CodeBase).LocalPath;
			var dir = new DirectoryInfo(Path.GetDirectoryName(here));
			for (; dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "Welririx.csproj")))
					return dir.FullName;
			throw new InvalidOperationException("Welririx.csproj not found above the test assembly");
		}
	}

}
