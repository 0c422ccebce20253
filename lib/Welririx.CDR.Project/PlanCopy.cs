using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A plan copy of a project application, as the plan copy dialogs create it by name: a
	/// Welririx.CDR.PlanCopy (its row in plancopy, what it is in commonplancopy).
	/// </summary>
	public class PlanCopy : Welririx.CDR.PlanCopy
	{
	}

	/// <summary>
	/// The plan copies of a project application, as the plan copy dialogs create them by name:
	/// set ProjectApplication (its key), then Load. Its items are project plan copies.
	/// </summary>
	public class PlanCopyCollection : Welririx.CDR.PlanCopyCollection
	{
		public override Type ItemClass { get { return typeof(PlanCopy); } }
	}
}
