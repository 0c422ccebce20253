using System;
using Welririx.Core.Business;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// The status codes of code enforcement cases. Code enforcement is another module: this program
	/// holds no class of these, so a collection asked for by name is not created.
	/// </summary>
	public interface IStatusCodeCollection : IComponentCollection
	{
	}
}
