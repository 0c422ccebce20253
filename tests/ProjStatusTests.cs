using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Welririx.CDR.Project;
using Welririx.Core;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 7, 16, 17, 18 and 26: the status code picker of a type, the change of status and
	// milestone, the check of an application's status, the application status page and the
	// supervisor override, with the rules they rest on.
	[Collection("site")]
	public class ProjStatusTests : SiteTests
	{
		public ProjStatusTests(TestSite site) : base(site)
		{
		}

		// A new application of that number, type, status and milestone; its key.
		private int NewApplication(string number, string type, string status, string milestone)
		{
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey, processstatekey) " +
				"SELECT @p0, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey, p.processstatekey FROM a, applicationtype t, projectstatuscode s, processstate p " +
				"WHERE t.applicationtype = @p1 AND s.code = @p2 AND p.applicationtypekey = t.applicationtypekey AND p.code = @p3 RETURNING projectapplicationkey",
				number, type, status, milestone);
		}

		private void NewReview(int application, string type, string status)
		{
			Scalar("INSERT INTO review (projectapplicationkey, reviewtype, status) VALUES (@p0, @p1, @p2)", application, type, status);
		}

		// "STATUS/MILESTONE" of the application as saved.
		private string StatusAndMilestone(int application)
		{
			return (string)Scalar("SELECT s.code || '/' || p.code FROM projectapplication a JOIN projectstatuscode s ON s.projectstatuscodekey = a.projectapplicationstatuskey " +
				"JOIN processstate p ON p.processstatekey = a.processstatekey WHERE a.projectapplicationkey = @p0", application);
		}

		// The last logged change of the application: "user/comments".
		private string LastLog(int application)
		{
			return (string)Scalar("SELECT username || '/' || coalesce(comments, '') FROM statuslog WHERE projectapplicationkey = @p0 ORDER BY statuslogkey DESC LIMIT 1", application);
		}

		// The index of the first row of the shown grid that has the text.
		private static int Row(Browser b, string text)
		{
			return b.Rows().FindIndex(r => r.Split('|').Contains(text));
		}

		// The sub rows of the grids (the items of the status checks), their cells joined by "|".
		private static string[] SubRows(Browser b)
		{
			return Regex.Matches(b.Html, "<tr class=\"subrow\"[^>]*>(.*?)</tr>").Cast<Match>()
				.Select(m => String.Join("|", Regex.Matches(m.Groups[1].Value, "<td>([^<]*)</td>").Cast<Match>().Select(c => c.Groups[1].Value))).ToArray();
		}

		[Fact]
		public void ChangeStatusAndMilestoneFromTheViewer()
		{
			int app = NewApplication("TST-STA-0001", "BUILDING", "OPEN", "INTAKE");
			Browser b = OpenViewer("TST-STA-0001");
			b.Post(Event(b, "|OnChangeStatusState"));
			Assert.EndsWith("/ProjChangeStatusState.aspx", b.Url.AbsolutePath);
			b.Post("ebProcessStatus|ProcessStatePopup");
			Assert.Equal(new[] { "INTAKE", "PLAN REVIEW", "ISSUANCE", "INSPECTION", "FINAL" }, b.Rows().Select(r => r.Split('|')[1]).ToArray());
			b.Post("_ctl0_gdSearch|OnSelect|" + Row(b, "PLAN REVIEW"));
			Assert.Equal("PLAN REVIEW", Field(b, "ebProcessStatus"));
			b.Post("ebApplicationStatus|OnRuleStatusSearch");
			b.Post("_ctl0_gdSearch|OnSelect|" + Row(b, "APPROVED"));
			Assert.Equal("APPROVED", Field(b, "ebApplicationStatus"));
			b.Post("button1|OnChangeStateStatusSave", "HTMLStatusLogComments", "Plans taken in");
			Assert.Equal("APPROVED/PLAN REVIEW", StatusAndMilestone(app));
			Assert.Equal("admin/Plans taken in", LastLog(app));
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			Assert.Equal("APPROVED", Field(b, "ebProcessStatus"));
			Assert.Equal("PLAN REVIEW", Field(b, "ebState"));
		}

		[Fact]
		public void StatusCodePopupListsTheCodesOfTheType()
		{
			// A code of the type that expired is left out.
			Scalar("WITH c AS (INSERT INTO projectstatuscode (code, description, effectivedate, expiredate) VALUES ('TSTRETIRED', 'Retired', '2000-01-01', '2020-01-01') " +
				"ON CONFLICT DO NOTHING RETURNING projectstatuscodekey) INSERT INTO statuscodelink (statuscodekey, applicationtypekeykey) " +
				"SELECT c.projectstatuscodekey, t.applicationtypekey FROM c, applicationtype t WHERE t.applicationtype = 'PLUMBING'");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_ebApplStatus|OnApplicationStatusPopup", "ebApplType", "PLUMBING");
			Assert.Equal(new[] { "FINALED", "ISSUED", "OPEN", "VOID" }, b.Rows().Select(r => r.Split('|')[0]).ToArray());
			b.Post("_ctl0_gdSearch|OnSelect|" + Row(b, "ISSUED"));
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Equal("ISSUED", Field(b, "ebApplStatus"));
		}

		[Fact]
		public void CheckStatusShowsTheChecksNotPassedAndShowAllWidensThem()
		{
			int app = NewApplication("TST-STA-0002", "BUILDING", "OPEN", "PLAN REVIEW");
			NewReview(app, "Structural", "Approved");
			NewReview(app, "Fire", "In review");
			Browser b = OpenViewer("TST-STA-0002");
			b.Post(Event(b, "|OnCheckStatus"));
			Assert.EndsWith("/ProjCheckApplicationStatus.aspx", b.Url.AbsolutePath);
			Assert.Contains("<td style=\"color:Red\">Failed</td>", b.Html);
			Assert.Equal(new[] { "Fire|In review" }, SubRows(b).Select(r => r.Split('|')[1] + "|" + r.Split('|')[6]).ToArray());
			Assert.DoesNotContain("Conditions met", b.Html);
			b.Post("btRefresh|OnShowAllChecked", "cbShowAll", "True");
			Assert.Equal(new[] { "Fire|In review", "Structural|Approved" }, SubRows(b).Select(r => r.Split('|')[1] + "|" + r.Split('|')[6]).OrderBy(r => r).ToArray());
			Assert.Contains("Conditions met", b.Html);
			Assert.Contains("Plan review fees paid", b.Html);
			Assert.DoesNotContain("Footing inspection passed", b.Html);
			Assert.Equal("OPEN/PLAN REVIEW", StatusAndMilestone(app));
		}

		[Fact]
		public void ApplicationStatusPageAfterAChangeFromTheSearch()
		{
			int app = NewApplication("TST-STA-0003", "ELECTRICAL", "OPEN", "INTAKE");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-STA-0003");
			b.Post(Event(b, "|OnChangeStatusState"), "_ctl0$gdSearch$sel", "0");
			b.Post("button1|OnChangeStateStatusSave", "ebApplicationStatus", "APPROVED", "ebProcessStatus", "ISSUANCE");
			Assert.EndsWith("/ProjectApplicationStatus.aspx", b.Url.AbsolutePath);
			Assert.Contains("Successfully changed the Application Status and Milestone for Application #TST-STA-0003", b.Html);
			Assert.Equal("APPROVED", Field(b, "ebStatus"));
			Assert.Equal("ISSUANCE", Field(b, "ebProcessState"));
			b.Post("btCheckStatus|OnCheckStatus");
			Assert.EndsWith("/ProjCheckApplicationStatus.aspx", b.Url.AbsolutePath);
			b.Post("btClose|OnCloseWindow");
			Assert.Contains("Successfully changed the Application Status and Milestone for Application #TST-STA-0003", b.Html);
			b.Post("btClose|OnAPStatusClose");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(app));
			// The viewer's Logs tab lists the change.
			Assert.Contains(OpenViewer("TST-STA-0003", "Rule_swpLogs").Rows(), r => r.EndsWith("|OPEN|APPROVED|ISSUANCE|admin"));
		}

		[Fact]
		public void SupervisorOverrideMovesTheApplicationOn()
		{
			int app = NewApplication("TST-STA-0004", "BUILDING", "OPEN", "PLAN REVIEW");
			Browser b = OpenViewer("TST-STA-0004");
			b.Post(Event(b, "|OnSupervisorOverride"));
			Assert.EndsWith("/ProjSupervisorOverride.aspx", b.Url.AbsolutePath);
			Assert.Equal("PLAN REVIEW", Field(b, "ebMilestoneFrom"));
			Assert.Equal("ISSUANCE", Field(b, "ebMilestoneTo"));
			Assert.Contains("id=\"ebUserName\" name=\"ebUserName\" value=\"admin\" disabled", b.Html);
			b.Post("btSave|OnSupervisorOverrideSave");
			Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(app));
			Assert.Equal("admin/Supervisor override", LastLog(app));
			Assert.Equal("APPROVED", Field(b, "ebProcessStatus"));
		}

		// The signed-in user without the override right (for a while) must name a supervisor: one
		// without the right is refused with the applet's message, as a wrong password is.
		[Fact]
		public void SupervisorOverrideNeedsTheSupervisorsRight()
		{
			int app = NewApplication("TST-STA-0005", "BUILDING", "OPEN", "PLAN REVIEW");
			const string admin = "(SELECT userkey FROM appuser WHERE username = 'admin')";
			Scalar("DELETE FROM accessright WHERE userkey = " + admin + " AND path = 'CDR/Project'");
			try
			{
				Scalar("INSERT INTO accessright (userkey, path) SELECT " + admin + ", p FROM (VALUES ('CDR/Project/Application Types'), " +
					"('CDR/Project/Status Codes/Application/View Application/View')) AS x (p)");
				Browser b = OpenViewer("TST-STA-0005");
				b.Post(Event(b, "|OnSupervisorOverride"));
				b.Post("btSave|OnSupervisorOverrideSave", "ebUserName", "clerk", "ebPassword", "counter");
				Assert.Contains("This user may not override the milestone of the application.", b.Messages());
				b.Post("btSave|OnSupervisorOverrideSave", "ebUserName", "super", "ebPassword", "wrong");
				Assert.Contains("The password is not correct.", b.Messages());
				Assert.Equal("OPEN/PLAN REVIEW", StatusAndMilestone(app));
				b.Post("btSave|OnSupervisorOverrideSave", "ebUserName", "super", "ebPassword", "override");
				Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(app));
				Assert.Equal("super/Supervisor override", LastLog(app));
			}
			finally
			{
				Scalar("DELETE FROM accessright WHERE userkey = " + admin + " AND path IN ('CDR/Project/Application Types', 'CDR/Project/Status Codes/Application/View Application/View')");
				Scalar("INSERT INTO accessright (userkey, path) SELECT " + admin + ", 'CDR/Project'");
			}
		}

		// A status the application's type does not allow is refused; nothing changes.
		[Fact]
		public void StatusMustBeOneTheTypeAllows()
		{
			int app = NewApplication("TST-STA-0006", "PLUMBING", "OPEN", "INTAKE");
			Browser b = OpenViewer("TST-STA-0006");
			b.Post(Event(b, "|OnChangeStatusState"));
			b.Post("button1|OnChangeStateStatusSave", "ebApplicationStatus", "APPROVED");
			Assert.Contains("Invalid Status Code", b.Messages());
			Assert.EndsWith("/ProjChangeStatusState.aspx", b.Url.AbsolutePath);
			Assert.Equal("OPEN/INTAKE", StatusAndMilestone(app));
		}

		// An application moves on from its milestone once it passes every effective check of it
		// (the withdrawn footing check does not count), and gets the status of the next one.
		[Fact]
		public void ApplicationMovesOnWhenItsChecksArePassed()
		{
			int app = NewApplication("TST-STA-0007", "BUILDING", "OPEN", "PLAN REVIEW");
			NewReview(app, "Structural", "Approved");
			Browser b = OpenViewer("TST-STA-0007");
			b.Post(Event(b, "|OnCheckStatus"));
			Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(app));
			Assert.Equal("ISSUANCE", Field(b, "ebProcessState"));
		}

		// Several applications at once: each gets the milestone of that code of its own type; a
		// milestone code one of them lacks changes none of them.
		[Fact]
		public void SeveralApplicationsChangeTogetherOrNotAtAll()
		{
			int building = NewApplication("TST-STA-0008", "BUILDING", "OPEN", "INTAKE");
			int electrical = NewApplication("TST-STA-0009", "ELECTRICAL", "OPEN", "INTAKE");
			ProjectApplication changes = new ProjectApplication();
			changes.ProjectApplicationStatus.Code = "APPROVED";
			changes.ProcessState.Code = "PLAN REVIEW";
			Result result = changes.UpdateStatusMilestoneForMultipleApplications(new ArrayList { building, electrical }, new StatusLog(), false);
			Assert.True(result.HasFailed);
			Assert.Equal("OPEN/INTAKE", StatusAndMilestone(building));
			changes.ProcessState.Code = "ISSUANCE";
			Assert.True(changes.UpdateStatusMilestoneForMultipleApplications(new ArrayList { building, electrical }, new StatusLog { Comments = "Both issued" }, false).IsSuccess);
			Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(building));
			Assert.Equal("APPROVED/ISSUANCE", StatusAndMilestone(electrical));
		}

		// Several applications of a type from the search: a milestone typed proposes the status it
		// gives for their type.
		[Fact]
		public void TypedMilestoneOfSeveralApplicationsProposesTheStatusOfTheirType()
		{
			int first = NewApplication("TST-STM-0001", "PLUMBING", "OPEN", "INTAKE");
			NewApplication("TST-STM-0002", "PLUMBING", "OPEN", "INTAKE");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-STM");
			b.Post(Event(b, "|OnChangeStatusState"), "_ctl0$gdSearch$sel", "0", "_ctl0$gdSearch$sel", "1");
			Assert.Contains("ebProcessStatus|OnProcessStateTextChanged", b.Html);
			b.Post("ebProcessStatus|OnProcessStateTextChanged", "ebProcessStatus", "ISSUANCE");
			Assert.Equal("ISSUED", Field(b, "ebApplicationStatus"));
			b.Post("button1|OnChangeStateStatusSave");
			Assert.Equal("ISSUED/ISSUANCE", StatusAndMilestone(first));
		}

		// The set-up of the next-milestone batch task accepts only codes that exist, and keeps them.
		[Fact]
		public void NextStateTaskSetUpChecksItsCodes()
		{
			Browser b = new Browser();
			b.Get("Default.aspx?start=Welririx.CDR.Project.ProcessNextStateControlApplet");
			b.Post("_ctl0_btValidate|OnValidate", "ebApplType", "NOSUCH");
			Assert.Contains("Invalid application type", b.Messages());
			b.Post("_ctl0_btValidate|OnValidate", "ebApplType", "BUILDING", "ebPriority", "NOSUCH");
			Assert.Contains("Invalid priority", b.Messages());
			b.Post("_ctl0_btValidate|OnValidate", "ebApplType", "BUILDING", "ebPriority", "RUSH", "ebNumOfRec", "25");
			Assert.Empty(b.Messages());
			// Started again from the main page, the set-up shows the settings kept at its OK.
			b.Get("Default.aspx?start=Welririx.CDR.Project.ProcessNextStateControlApplet");
			Assert.Equal("RUSH", Field(b, "ebPriority"));
		}
	}
}
