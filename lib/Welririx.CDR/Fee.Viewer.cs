using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// What a fee is for, as the fees tab of a viewer lists it.
	/// </summary>
	public partial interface IFee
	{
		string Description { get; set; }
	}

	public partial class Fee
	{
		public string Description { get { return Get<string>(); } set { Set(value); } }
	}
}
