using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A state (milestone) of the process of an application type; the states of a type follow
	/// each other in the order of their sequence numbers.
	/// </summary>
	public partial interface IProcessState : IComponent
	{
		int ProcessStateKey { get; set; }
		IApplicationType ApplicationType { get; }
		int SequenceNumber { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public partial class ProcessState : BusinessComponent, IProcessState
	{
		#region Properties
		public int ProcessStateKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The application type whose process this state belongs to.
		/// </summary>
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } }
		public int SequenceNumber { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
