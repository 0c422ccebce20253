using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// A contact: a person or firm the program deals with, named by its identity.
	/// </summary>
	public interface IContact : IComponent
	{
		int ContactKey { get; set; }
		IIdentity Identity { get; }
	}

	public class Contact : BusinessComponent, IContact
	{
		#region Properties
		public int ContactKey { get { return Get<int>(); } set { Set(value); } }
		public IIdentity Identity { get { return Ref<IIdentity>(); } }
		#endregion
	}
}
