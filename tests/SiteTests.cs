using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace Welririx.Tests
{
	// What the tests of the served site share: the site, and the reading of its database and pages.
	public abstract class SiteTests
	{
		protected const string Search = "Default.aspx?start=Welririx.CDR.Project.SearchProjApplicationsApplet";
		protected const string Viewer = "Default.aspx?start=Welririx.CDR.Project.ProjApplicationViewerApplet";
		protected readonly TestSite m_site;

		protected SiteTests(TestSite site)
		{
			m_site = site;
		}

		protected object Scalar(string sql, params object[] values)
		{
			using (NpgsqlConnection conn = m_site.Database.Open())
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
			{
				for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
				return cmd.ExecuteScalar();
			}
		}

		// A new OPEN building application of that number (no expiry); its key.
		protected int NewApplication(string number)
		{
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey) " +
				"SELECT @p0, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey FROM a, applicationtype t, projectstatuscode s " +
				"WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' RETURNING projectapplicationkey", number);
		}

		// The viewer of the main page on the application of that number, on the tab a rule fills.
		protected static Browser OpenViewer(string number, string tabRule = null)
		{
			Browser b = new Browser();
			b.Get(Viewer);
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", number);
			if (tabRule != null) b.Post(Event(b, "|" + tabRule));
			return b;
		}

		// The value of the input whose name ends with the ID.
		protected static string Field(Browser b, string id)
		{
			return b.Fields().AllKeys.Where(k => k.EndsWith("$" + id) || k == id).Select(k => b.Fields()[k]).LastOrDefault();
		}

		// The event value of the button whose value ends with the text ("|Rule_swpLogs").
		protected static string Event(Browser b, string end)
		{
			return Regex.Matches(b.Html, "name=\"__WEVENT\" value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).First(v => v.EndsWith(end));
		}

		// The name of a grid's row check boxes.
		protected static string Rows(Browser b, string grid)
		{
			return Regex.Match(b.Html, "name=\"([^\"]*" + grid + "\\$sel)\"").Groups[1].Value;
		}
	}
}
