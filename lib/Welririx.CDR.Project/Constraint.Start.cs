using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The application type a constraint of the start of a new application applies to.
	/// </summary>
	public partial interface IConstraint
	{
		IApplicationType ApplicationTypeKey { get; }
	}

	public partial class Constraint
	{
		/// <summary>
		/// The application type whose new applications the constraint governs (the path
		/// Constraint.ApplicationTypeKey.ApplicationTypeKey is its key).
		/// </summary>
		public IApplicationType ApplicationTypeKey { get { return Ref<IApplicationType>(); } }
	}
}
