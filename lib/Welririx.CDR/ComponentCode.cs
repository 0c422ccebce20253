using System;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// A component known by its code (a characteristic group, a use group): the code is what
	/// other rows and the screens name it by.
	/// </summary>
	public interface IComponentCode : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}
}
