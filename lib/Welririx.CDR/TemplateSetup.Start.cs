using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// What the set-up of a product family says of starting a new application: the kind of
	/// site asked for first, and the tab the start page opens on.
	/// </summary>
	public partial interface ITemplateSetup
	{
		ApplicationSiteOption PropertyOption { get; set; }
		CDRStartTab StartTab { get; set; }
	}

	public partial class TemplateSetup
	{
		public ApplicationSiteOption PropertyOption { get { return Get<ApplicationSiteOption>(); } set { Set(value); } }
		public CDRStartTab StartTab { get { return Get<CDRStartTab>(); } set { Set(value); } }
	}
}
