/*
 * Declares an application group's contract and the component behind it; each property keeps its
 * value through BusinessComponent's Get and Set.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// A named group of applications of one product family.
	/// </summary>
	public interface IApplicationGroup : IComponent
	{
		int ApplicationGroupKey { get; set; }
		string ApplicationGroupName { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
	}

	public class ApplicationGroup : BusinessComponent, IApplicationGroup
	{
		#region Properties
		public int ApplicationGroupKey { get { return Get<int>(); } set { Set(value); } }
		public string ApplicationGroupName { get { return Get<string>(); } set { Set(value); } }
		/// <summary>
		/// The group popup applet lists only the groups whose family equals the one it was given.
		/// </summary>
		public CDRProductFamily CDRProductFamily { get { return Get<CDRProductFamily>(); } set { Set(value); } }
		#endregion
	}
}
