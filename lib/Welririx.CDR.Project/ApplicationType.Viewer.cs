using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The code an application type is known by, as every family's types have one.
	/// </summary>
	public interface IApplicationTypeBase : IComponent
	{
		string ApplicationType { get; set; }
	}

	/// <summary>
	/// The standard operating procedure of a type (a text or the address of one) and whether a
	/// supervisor may move its applications on to the next state.
	/// </summary>
	public partial interface IApplicationType : IApplicationTypeBase
	{
		string StandardOperatingProcedure { get; set; }
		bool HasSupervisorOverride { get; set; }
	}

	public partial class ApplicationType
	{
		public string StandardOperatingProcedure { get { return Get<string>(); } set { Set(value); } }
		public bool HasSupervisorOverride { get { return Get<bool>(); } set { Set(value); } }
	}
}
