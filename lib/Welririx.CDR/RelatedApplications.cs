using System;

namespace Welririx.CDR
{
	/// <summary>
	/// What a user may do with the links of an application to the applications of one product
	/// family.
	/// </summary>
	[Serializable]
	public struct FamilyStruct
	{
		public int Family;
		public bool bCanAdd;
		public bool bCanDelete;
		public bool bCanEdit;
	}

	/// <summary>
	/// The settings of a grid of the applications (of other product families) an application is
	/// linked to: its title, what it allows, and the rights by family.
	/// </summary>
	[Serializable]
	public class RelatedApplications
	{
		public string GridTitle;
		public bool bGridCanAdd;
		public bool bGridCanUpdate;
		public bool bGridCanDelete;
		public FamilyStruct[] Families;
	}
}
