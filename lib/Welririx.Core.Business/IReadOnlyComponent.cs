using System;
using Welririx.Core;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Components this program shows and loads but does not save (another module keeps them up).
	/// </summary>
	public interface IReadOnlyComponent
	{
		Result Load();
	}
}
