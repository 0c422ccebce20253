/*
 * Declares a contact's name as a component, with the class keeping the key and both names through
 * the base component's Get and Set.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// The name of a contact.
	/// </summary>
	public partial interface IIdentity : IComponent
	{
		int IdentityKey { get; set; }
		string FirstName { get; set; }
		string LastName { get; set; }
	}

	public partial class Identity : BusinessComponent, IIdentity
	{
		#region Properties
		public int IdentityKey { get { return Get<int>(); } set { Set(value); } }
		public string FirstName { get { return Get<string>(); } set { Set(value); } }
		public string LastName { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
