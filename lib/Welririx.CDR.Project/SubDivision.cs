/*
 * Declares a plan or subdivision as a business component. The interface names its key, code and
 * description, and the class stores each of them through the base class's Get and Set.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A plan/subdivision a project application lies in.
	/// </summary>
	public interface ISubDivision : IComponent
	{
		int SubDivisionKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class SubDivision : BusinessComponent, ISubDivision
	{
		#region Properties
		public int SubDivisionKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
