using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The states of constraints: at a state key of 1 or less (Initial) an application has no
	/// state yet and no constraint applies.
	/// </summary>
	public enum CDRConstraintDefaultStates
	{
		Initial = 1
	}

	/// <summary>
	/// A state of an application's process as the viewers see it: whether it completes the process.
	/// </summary>
	public partial interface IApplicationProcessState : IComponent
	{
		bool IsCompletedProcessState { get; set; }
	}

	public partial interface IProcessState : IApplicationProcessState
	{
	}

	public partial class ProcessState
	{
		/// <summary>Whether an application in this state has completed its process.</summary>
		public bool IsCompletedProcessState { get { return Get<bool>(); } set { Set(value); } }
	}
}
