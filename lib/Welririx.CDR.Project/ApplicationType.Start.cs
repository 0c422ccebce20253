using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// An application type as the start of a new application uses it: the prefix of its
	/// applications' numbers, the details it asks for, whether its valuation comes from a job
	/// estimation, and from when to when applications of it can be started.
	/// </summary>
	public partial interface IApplicationType
	{
		string NumberPrefix { get; set; }
		bool UseEstimation { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		IApplicationDetailTypeCollection ApplicationDetailTypes { get; }
	}

	public partial class ApplicationType
	{
		#region Properties
		/// <summary>The start of the numbers of the type's applications, e.g. BLD.</summary>
		public string NumberPrefix { get { return Get<string>(); } set { Set(value); } }
		/// <summary>Whether the valuation of the type's applications comes from a job estimation.</summary>
		public bool UseEstimation { get { return Get<bool>(); } set { Set(value); } }
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>The day from which no application of the type can be started; none: never.</summary>
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>The details the type asks for.</summary>
		public IApplicationDetailTypeCollection ApplicationDetailTypes { get { return Children<IApplicationDetailTypeCollection>(); } }
		#endregion
	}
}
