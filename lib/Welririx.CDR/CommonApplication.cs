using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR
{
	/// <summary>
	/// The type of an application of any product family (a project application's type).
	/// </summary>
	public partial interface ICommonApplicationType : IComponent
	{
		string Description { get; set; }
	}

	/// <summary>
	/// An application of any product family, as the common screens see it: its type.
	/// </summary>
	public partial interface ICommonApplication : IComponent
	{
		ICommonApplicationType CommonApplicationType { get; }
	}

	/// <summary>
	/// A party to an application of any product family: its contact, and whether it is the
	/// application's primary applicant.
	/// </summary>
	public interface IApplicant : IComponent
	{
		IContact Contact { get; set; }
		bool IsPrimaryApplicant { get; set; }
	}
}
