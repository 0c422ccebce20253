/*
 * Tests the condition pages the same way. Each test inserts its own applications, and conditions
 * where it needs them, with Scalar, then drives the viewer or the search page with Browser posts.
 * It reads the result back through Conditions, which flattens an application's conditions into one
 * string. Refusals are checked on both sides: a message on the page and an unchanged table.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 8, 19 and 23: the condition type popup, the conditions of an application in the viewer
	// (add, change, approve several, delete) and the copy of planning conditions to the members of
	// a group from the search, with the rules they rest on.
	[Collection("site")]
	public class ProjConditionTests : SiteTests
	{
		public ProjConditionTests(TestSite site) : base(site)
		{
		}

		// A condition of that type on the application, not approved.
		private void NewCondition(int application, string type)
		{
			// The insert runs through a SELECT on the code, so an unknown type code inserts no row
			// rather than failing. Approval code and approver stay null.
			Scalar("INSERT INTO projectcondition (projectapplicationkey, conditiontypekey) " +
				"SELECT @p0, conditiontypekey FROM conditiontype WHERE code = @p1", application, type);
		}

		// The conditions of an application: "TYPE/APPROVAL/approver's employee ID" in key order.
		private string Conditions(int application)
		{
			// Approval code and approver come through LEFT JOINs, so an unapproved condition still
			// shows, as "SETBACK//", while an approved one reads like "HOURS/MET/E050". With no
			// conditions, the outer coalesce gives an empty string.
			return (string)Scalar("SELECT coalesce(string_agg(t.code || '/' || coalesce(a.code, '') || '/' || coalesce(e.employeeid, ''), ' ' ORDER BY c.conditionkey), '') " +
				"FROM projectcondition c JOIN conditiontype t USING (conditiontypekey) LEFT JOIN approvalcode a USING (approvalcodekey) " +
				"LEFT JOIN employee e ON e.employeekey = c.approvedbykey WHERE c.projectapplicationkey = @p0", application);
		}

		[Fact]
		public void TypePopupListsTheEffectiveTypesOfTheApplicationsTypeAndFillsThePick()
		{
			NewApplication("TST-CND-0801");
			Browser b = OpenViewer("TST-CND-0801", "Rule_swpConditions");
			b.Post(Event(b, "gConditions|OnConditionAdd"));
			b.Post("ebConditionType|ProjConditionTypePopup");
			b.Post("_ctl0_btSearch|PerformSearch");
			// Only the first column of each row is compared, in the order shown; the filter typed
			// next narrows the list to one row.
			Assert.Equal(new[] { "SETBACK", "HOURS", "VARIANCE" }, b.Rows().Select(r => r.Split('|')[0]));
			b.Post("_ctl0_btSearch|PerformSearch", "ebConditionType", "VAR");
			Assert.Equal("VARIANCE|Variance from the zoning code|True", b.Rows().Single());
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.EndsWith("/ProjCondition.aspx", b.Url.AbsolutePath);
			Assert.Equal("VARIANCE", Field(b, "ebConditionType"));
		}

		[Fact]
		public void ConditionsAreAddedChangedApprovedTogetherAndDeletedInTheViewer()
		{
			int application = NewApplication("TST-CND-1901");
			Browser b = OpenViewer("TST-CND-1901", "Rule_swpConditions");
			foreach (string type in new[] { "SETBACK", "HOURS" })
			{
				b.Post(Event(b, "gConditions|OnConditionAdd"));
				// Each pass posts an add and then a save, so both conditions carry the same
				// comment.
				b.Post("btSave|OnConditionSave", "ebConditionType", type, "HTMLComments2", "Given at intake");
			}
			Assert.Equal("SETBACK// HOURS//", Conditions(application));
			// Changes the second row and assigns an employee; the grid's second row then shows
			// that employee's name.
			b.Post(Event(b, "gConditions|OnConditionChange|1"));
			b.Post("btSaveClose|OnConditionSaveClose", "ebAssignedTo", "E200");
			Assert.Contains("Omar Haddad", b.Rows()[1]);
			// Both grid rows are selected, with the selection field sent twice with 0 and 1, and
			// approved in one step. Both then carry the same approval and approver.
			b.Post(Event(b, "lbApprove|OnMultiCondApprv"), Rows(b, "gConditions"), "0", Rows(b, "gConditions"), "1");
			Assert.EndsWith("/ProjConditionMultiApproval.aspx", b.Url.AbsolutePath);
			b.Post("btApprove|OnConditionSave", "ebApproval", "MET", "HTMLComments1", "Met on site");
			Assert.Equal("SETBACK/MET/E050 HOURS/MET/E050", Conditions(application));
			Assert.Equal(2, b.Rows().Count(r => r.Contains("|MET|")));
			// The comments joined with HTML line breaks show as lines, in the grid and in the box.
			Assert.Contains("<td>Given at intake<br /><br />Met on site</td>", b.Html);
			// Deleting row 0 removes SETBACK, first in key order, and leaves HOURS.
			b.Post(Event(b, "gConditions|OnConditionDelete"), Rows(b, "gConditions"), "0");
			Assert.Equal("HOURS/MET/E050", Conditions(application));
			Assert.Single(b.Rows(), r => r.StartsWith("HOURS|"));
			b.Post(Event(b, "gConditions|OnConditionChange|0"));
			// In the edit box the same comments come back with newline characters where the grid
			// had br tags.
			Assert.Contains(">Given at intake\n\nMet on site</textarea>", b.Html);
		}

		[Fact]
		public void PlanningConditionsPickedAreCopiedToTheMembersOfAGroup()
		{
			int source = NewApplication("TST-GRP-2301");
			int first = NewApplication("TST-GRP-2302");
			int second = NewApplication("TST-GRP-2303");
			// Only the second and third applications join the group and the source stays outside
			// it, so the search by group name returns two rows.
			Scalar("WITH g AS (INSERT INTO applicationgroup (applicationgroupname, cdrproductfamily) VALUES ('TST group 23', 2) RETURNING applicationgroupkey) " +
				"INSERT INTO applicationgrouplink (applicationkey, applicationgroupkey) SELECT p.applicationkey, g.applicationgroupkey FROM projectapplication p, g " +
				"WHERE p.projectapplicationkey IN (@p0, @p1)", first, second);
			// Three draft conditions on the source. Picking rows 0 and 2 below must give
			// Landscaping and Fencing, so the grid lists them in this order.
			Scalar("INSERT INTO planningcondition (projectapplicationkey, statuskey, conditiontext) SELECT @p0, s.planningconditionstatuskey, x.t " +
				"FROM planningconditionstatus s, (VALUES (1, 'Landscaping'), (2, 'Street trees'), (3, 'Fencing')) AS x (n, t) WHERE s.code = 'DRAFT' ORDER BY x.n", source);
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebGroupName", "TST group 23");
			Assert.Equal(2, b.Rows().Count);
			b.Post("_ctl0_mcCopyPlanningCondition|OnCopyPlanningConditions", Rows(b, "gdSearch"), "0", Rows(b, "gdSearch"), "1");
			Assert.EndsWith("/ProjGroupPlanCopyConditions.aspx", b.Url.AbsolutePath);
			// Typing the source number loads its planning conditions into the grid before the
			// copy.
			b.Post("ebAppNo|OnApplicationChanged", "ebAppNo", "TST-GRP-2301");
			b.Post("btnCopy|OnCopyConditions", Rows(b, "gPlanConds"), "0", Rows(b, "gPlanConds"), "2");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			foreach (int member in new[] { first, second })
			{
				// Each member must hold exactly the two picked texts, still in draft. Sorting by
				// text makes the expected string "Fencing Landscaping" whatever the insert order.
				Assert.Equal("Fencing Landscaping", Scalar("SELECT string_agg(c.conditiontext, ' ' ORDER BY c.conditiontext) FROM planningcondition c " +
					"JOIN planningconditionstatus s ON s.planningconditionstatuskey = c.statuskey WHERE c.projectapplicationkey = @p0 AND s.code = 'DRAFT'", member));
			}
			// The copy leaves the source at its three conditions.
			Assert.Equal(3L, Scalar("SELECT count(*) FROM planningcondition WHERE projectapplicationkey = @p0", source));
		}

		[Fact]
		public void ConditionWithoutTypeIsRefusedAndNothingIsSaved()
		{
			int application = NewApplication("TST-CND-1902");
			Browser b = OpenViewer("TST-CND-1902", "Rule_swpConditions");
			b.Post(Event(b, "gConditions|OnConditionAdd"));
			b.Post("btSave|OnConditionSave", "ebAssignedTo", "E200", "HTMLComments2", "No type");
			// Without a type, the save is refused, the page stays on the condition form and no row
			// is written.
			Assert.Contains("Condition type is required.", b.Messages());
			Assert.EndsWith("/ProjCondition.aspx", b.Url.AbsolutePath);
			Assert.Equal(0L, Scalar("SELECT count(*) FROM projectcondition WHERE projectapplicationkey = @p0", application));
			// Refused for an unknown employee, then saved with the type and employee typed over.
			b.Post("btSave|OnConditionSave", "ebConditionType", "SETBACK", "ebAssignedTo", "E999");
			Assert.Contains("There is no employee E999.", b.Messages());
			b.Post("btSave|OnConditionSave", "ebConditionType", "HOURS", "ebAssignedTo", "E100");
			// The type and employee typed for the retry replace the refused ones. With no approval
			// code given, the approval and approver stay empty.
			Assert.Equal("HOURS//", Conditions(application));
			// In an edit too, the type typed after a refused one is saved, and a type picked shows its description.
			b.Post(Event(b, "gConditions|OnConditionChange|0"));
			b.Post("btSave|OnConditionSave", "ebConditionType", "NOPE");
			Assert.Contains("There is no condition type NOPE.", b.Messages());
			b.Post("btSave|OnConditionSave", "ebConditionType", "SETBACK");
			Assert.Equal("SETBACK//", Conditions(application));
			b.Post("ebConditionType|ProjConditionTypePopup");
			// The popup search is filtered by the code typed, and its first row is picked.
			b.Post("_ctl0_btSearch|PerformSearch", "ebConditionType", "HOURS");
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.Contains("Work hours 7 to 18", b.Html);
		}

		[Fact]
		public void ApprovalCodeNoRowHasIsRefusedAndNothingIsSaved()
		{
			int application = NewApplication("TST-CND-1903");
			Browser b = OpenViewer("TST-CND-1903", "Rule_swpConditions");
			b.Post(Event(b, "gConditions|OnConditionAdd"));
			b.Post("btSave|OnConditionSave", "ebConditionType", "HOURS", "ebApproval", "NOPE");
			// An unknown approval code refuses the whole save, valid type included.
			Assert.Contains("There is no approval code NOPE.", b.Messages());
			Assert.Equal("", Conditions(application));
		}

		[Fact]
		public void ApprovalOfATypeThatNeedsASupervisorTakesASupervisorsPassword()
		{
			int application = NewApplication("TST-CND-1904");
			Browser b = OpenViewer("TST-CND-1904", "Rule_swpConditions");
			b.Post(Event(b, "gConditions|OnConditionAdd"));
			b.Post("btSave|OnConditionSave", "ebConditionType", "VARIANCE", "ebApproval", "MET");
			// A VARIANCE approval sends the save to the supervisor page instead of storing it.
			Assert.EndsWith("/ProjConditionSupervisor.aspx", b.Url.AbsolutePath);
			b.Post("btApprove|OnConditionSuperSave", "ebUserName", "admin", "ebPassword", "approve");
			Assert.Contains("This user name does not belong to a supervisor", b.Messages());
			b.Post("btApprove|OnConditionSuperSave", "ebUserName", "lcarter", "ebPassword", "wrong");
			Assert.Contains("Invalid Password", b.Messages());
			// A user who is not a supervisor and a wrong password are each refused, and nothing is
			// stored in the meantime.
			Assert.Equal("", Conditions(application));
			b.Post("btApprove|OnConditionSuperSave", "ebUserName", "lcarter", "ebPassword", "approve");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			// With the supervisor's password, the condition is stored as approved, with the
			// supervisor as approver, and isapproved is set.
			Assert.Equal("VARIANCE/MET/E300", Conditions(application));
			Assert.Equal(true, Scalar("SELECT isapproved FROM projectcondition WHERE projectapplicationkey = @p0", application));
		}

		[Fact]
		public void ApprovingSeveralWithATypeThatNeedsASupervisorGoesThroughTheSupervisor()
		{
			int application = NewApplication("TST-CND-1905");
			NewCondition(application, "VARIANCE");
			NewCondition(application, "SETBACK");
			Browser b = OpenViewer("TST-CND-1905", "Rule_swpConditions");
			// Approving both conditions together, one of them VARIANCE, also goes to the
			// supervisor page. Neither condition is approved until the password is given.
			b.Post(Event(b, "lbApprove|OnMultiCondApprv"), Rows(b, "gConditions"), "0", Rows(b, "gConditions"), "1");
			b.Post("btApprove|OnConditionSave", "ebApproval", "MET");
			Assert.EndsWith("/ProjConditionSupervisor.aspx", b.Url.AbsolutePath);
			Assert.Equal("VARIANCE// SETBACK//", Conditions(application));
			b.Post("btApprove|OnConditionSuperSave", "ebUserName", "lcarter", "ebPassword", "approve");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			// After the supervisor signs in, the approvers differ: VARIANCE gets the supervisor,
			// and SETBACK gets the same approver as the plain approval in the other test.
			Assert.Equal("VARIANCE/MET/E300 SETBACK/MET/E050", Conditions(application));
		}
	}
}
