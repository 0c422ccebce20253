namespace Welririx.UI.Web.Events
{
	/// <summary>
	/// A method of an applet that takes the answer of a child applet or window when it closes.
	/// </summary>
	public delegate Welririx.Core.Result EventDelegate(params object[] info);
}
