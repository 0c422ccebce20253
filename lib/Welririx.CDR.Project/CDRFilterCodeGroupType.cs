using System;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The groups of filter codes the filter-code popup lists (work types, occupancy types and
	/// the codes allowed for an application type or work type).
	/// </summary>
	public enum CDRFilterCodeGroupType
	{
		WorkType = 1,
		OccupancyType = 2,
		ApplicationTypeOccupancyType = 3,
		ApplicationTypeWorkType = 4,
		ApplicationUse = 5,
		ApplicationWork = 6,
		ApplicationWorkTypeOccupancyType = 7,
		OccupancyType_NoFilterByWorkType = 8,
		cdrFilterCodeGroupTypeAppType = 9,
		cdrFilterCodeGroupTypeAppTypeOccType = 10,
		cdrFilterCodeGroupTypeWorkTypeFilterCode = 11
	}
}
