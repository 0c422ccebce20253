using System;
using System.Collections.Generic;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A page extension: the user control (ControlPath, table pageextension) an agency added for
	/// a class of its own (ClassName), with the component it extends (ParentComponent) and the
	/// component it edits (ChildComponent).
	/// </summary>
	public class AgencyPageExtension
	{
		public string ClassName { get; set; }
		public string ControlPath { get; set; }
		public IComponent ParentComponent { get; set; }
		public IComponent ChildComponent { get; set; }
	}

	/// <summary>Page extensions, in the order they were asked for.</summary>
	public class AgencyPageExtensionColl : List<AgencyPageExtension>
	{
	}
}
