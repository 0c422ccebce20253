using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// Whether payments of the family are confirmed as they are taken; a set-up is loaded by its
	/// product family, which is its PrimaryKey.
	/// </summary>
	public partial interface ITemplateSetup
	{
		bool IsAutomaticConfirmationOn { get; set; }
	}

	public partial class TemplateSetup
	{
		public bool IsAutomaticConfirmationOn { get { return Get<bool>(); } set { Set(value); } }

		/// <summary>The product family of the set-up (LoadByKey loads by it).</summary>
		public override object PrimaryKey
		{
			get { return CDRProductFamily; }
			set { CDRProductFamily = (CDRProductFamily)Converter.ChangeType(value, typeof(CDRProductFamily)); }
		}
	}
}
