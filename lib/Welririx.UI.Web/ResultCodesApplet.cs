using System;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The codes of the results applets give.
	/// </summary>
	public static class ResultCodesApplet
	{
		/// <summary>A component the applet needs is not in its CompList.</summary>
		public const long NULLComponent = 3000;
	}
}
