using System;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// How a planning condition stands in the status of an application: a Failed one is shown in
	/// red.
	/// </summary>
	public enum PlanningStatus
	{
		Pending = 0,
		Passed = 1,
		Failed = 2
	}
}
