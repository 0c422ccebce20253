using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
	/// <summary>
	/// A billing account: the fees of the applications it answers for are billed to it.
	/// </summary>
	public interface IAccount : IComponent
	{
		int AccountKey { get; set; }
		string Number { get; set; }
		Welririx.Resources.IIdentity Identity { get; }
	}

	public class Account : BusinessComponent, IAccount
	{
		#region Properties
		public int AccountKey { get { return Get<int>(); } set { Set(value); } }
		public string Number { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The person or company the account is billed to.</summary>
		public Welririx.Resources.IIdentity Identity { get { return Ref<Welririx.Resources.IIdentity>(); } }
		#endregion
	}
}
