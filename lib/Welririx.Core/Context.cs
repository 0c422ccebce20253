using System;

namespace Welririx.Core
{
	/// <summary>
	/// What a call runs in: the instance of the applet (or process) it belongs to. Keys of the
	/// session that belong to one instance start with its InstanceId.
	/// </summary>
	public class Context
	{
		public string InstanceId { get; set; }
	}
}
