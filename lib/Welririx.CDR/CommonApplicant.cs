using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// An applicant of an application of any product family as the start of a new application
	/// sees it: whether billing charges it (the responsible account holder), the application it
	/// belongs to, and whether it is the same party as another.
	/// </summary>
	public partial interface ICommonApplicant : IApplicant
	{
		bool IsRespAccountHolder { get; set; }
		ICommonApplication CommonApplication { get; set; }
		bool CompareApplicant(ICommonApplicant other);
	}
}
