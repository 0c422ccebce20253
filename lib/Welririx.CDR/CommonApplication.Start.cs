using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// An application of any product family as the start of a new application sees it: the
	/// contacts linked to it (its applicants), and its primary applicant.
	/// </summary>
	public partial interface ICommonApplication
	{
		IComponentCollection ContactLinks { get; }
		Result GetPrimaryApplicant(ref ICommonApplicant applicant);
	}
}

namespace Welririx.CDR.Project
{
	public partial class ProjectApplication
	{
		/// <summary>The applicants, as the common screens link contacts to an application.</summary>
		IComponentCollection ICommonApplication.ContactLinks { get { return Applicants; } }
	}
}
