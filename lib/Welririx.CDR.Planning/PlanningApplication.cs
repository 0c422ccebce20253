/*
 * Gives a planning application its key and application number; the Start partial adds its site and
 * expiry, and each PlanningProjectApplication refers to one.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A planning application, known by its application number.
	/// </summary>
	public partial interface IPlanningApplication : IComponent
	{
		/// <summary>
		/// A project link's load, add and condition count act only when this key exceeds 1.
		/// </summary>
		int PlanningApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	public partial class PlanningApplication : BusinessComponent, IPlanningApplication
	{
		#region Properties
		public int PlanningApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public string ApplicationNumber { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
