using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

namespace Welririx.Tests
{
	// The site as start.sh serves it (nginx -> fastcgi-mono-server4 -> web/), on its own ports
	// and on the test database: the build is copied into web/bin, the processes end with the run.
	public class TestSite : IDisposable
	{
		// WELRIRIX_TEST_PORT moves the site (and its fastcgi port, 1000 above) for a second run.
		public static readonly int Port = Int32.Parse(Environment.GetEnvironmentVariable("WELRIRIX_TEST_PORT") ?? "18080");
		public static readonly string Url = "http://127.0.0.1:" + Port + "/";
		public readonly TestDatabase Database;
		private readonly string m_run;
		private readonly Process m_mono;

		public TestSite()
		{
			Database = new TestDatabase();
			string root = TestDatabase.RepoRoot();
			string web = Path.Combine(root, "web");
			m_run = Path.Combine(root, ".run", "test");
			Directory.CreateDirectory(Path.Combine(m_run, "tmp"));
			Directory.CreateDirectory(Path.Combine(web, "bin"));
			string build = Path.GetDirectoryName(new Uri(typeof(Welririx.Core.Result).Assembly.CodeBase).LocalPath);
			foreach (string dll in Directory.GetFiles(build, "*.dll"))
			{
				string name = Path.GetFileName(dll);
				if (name.StartsWith("xunit") || name.StartsWith("Microsoft.VisualStudio.") || name.StartsWith("Microsoft.TestPlatform.")
					|| name.StartsWith("testhost") || name.StartsWith("Welririx.Tests")) continue;
				File.Copy(dll, Path.Combine(web, "bin", name), true);
			}
			Stop();
			File.WriteAllText(Path.Combine(m_run, "nginx.conf"), String.Format(
				"worker_processes 1; pid {0}/nginx.pid; error_log {0}/nginx-error.log;\n" +
				"events {{ worker_connections 64; }}\n" +
				"http {{ include /etc/nginx/mime.types; access_log off; client_body_temp_path {0}/tmp/b; fastcgi_temp_path {0}/tmp/f;\n" +
				" proxy_temp_path {0}/tmp/p; uwsgi_temp_path {0}/tmp/u; scgi_temp_path {0}/tmp/s;\n" +
				" server {{ listen 127.0.0.1:{2}; root {1}; index Default.aspx;\n" +
				"  location / {{ fastcgi_pass 127.0.0.1:{3}; fastcgi_index Default.aspx; include /etc/nginx/fastcgi_params;\n" +
				"   fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name; fastcgi_param PATH_INFO \"\"; }} }} }}\n",
				m_run, web, Port, Port + 1000));
			ProcessStartInfo mono = new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + web + "/ /socket=tcp:127.0.0.1:" + (Port + 1000))
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			mono.EnvironmentVariables["WELRIRIX_CONNECTION"] = Database.ConnectionString;
			mono.EnvironmentVariables["MONO_IOMAP"] = "all";
			m_mono = Process.Start(mono);
			m_mono.OutputDataReceived += (s, e) => { };
			m_mono.ErrorDataReceived += (s, e) => { };
			m_mono.BeginOutputReadLine();
			m_mono.BeginErrorReadLine();
			File.WriteAllText(Path.Combine(m_run, "mono.pid"), m_mono.Id.ToString());
			Process.Start("nginx", "-c " + Path.Combine(m_run, "nginx.conf")).WaitForExit();
			// The first request compiles the markup: wait for the main page to answer.
			for (int i = 0; ; i++)
			{
				try
				{
					using (WebClient wc = new WebClient()) wc.DownloadString(Url + "Default.aspx");
					break;
				}
				catch (WebException)
				{
					if (i > 120)
					{
						Dispose();
						throw;
					}
					Thread.Sleep(500);
				}
			}
		}

		// Ends the site's processes, and those an earlier run left, by their pid files.
		private void Stop()
		{
			foreach (string pidFile in new[] { "nginx.pid", "mono.pid" })
			{
				string path = Path.Combine(m_run, pidFile);
				if (!File.Exists(path)) continue;
				// TERM, not KILL: nginx's master then ends its workers too.
				Process.Start("kill", File.ReadAllText(path).Trim()).WaitForExit();
				File.Delete(path);
			}
			for (int i = 0; i < 50 && File.Exists(Path.Combine(m_run, "nginx.pid")); i++) Thread.Sleep(100);
		}

		public void Dispose()
		{
			Stop();
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<TestSite> { }
}
