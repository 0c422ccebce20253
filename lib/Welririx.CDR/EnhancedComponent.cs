using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	/// <summary>
	/// A component an agency added to a standard one (its own fields on a detail).
	/// </summary>
	public interface IEnhancedComponent : IComponent
	{
	}

	/// <summary>
	/// Swaps the user controls of page extensions into a container of the page.
	/// </summary>
	public class CmdSwapAgencyView : Command
	{
		private readonly string m_container;
		public CmdSwapAgencyView(string containerId) { m_container = containerId; }
		public override string Script { get { return ""; } }
	}

	/// <summary>
	/// Copies the details of an application (with what agencies added to them) for a new one.
	/// </summary>
	public class CopyEnhancedCompDetails
	{
		private readonly VisualApplet m_applet;

		public CopyEnhancedCompDetails(VisualApplet applet)
		{
			m_applet = applet;
		}

		/// <summary>
		/// Adds to the target a new component with the values of each item of the source (its key
		/// too when asked); the detail types (TTypes) say nothing more here, as no agency added to
		/// them.
		/// </summary>
		public Result CopyStartDetails<TTypes>(IComponentCollection target, IComponentCollection source, bool copyKeys)
		{
			Result result = Result.Success;
			if (target == null || source == null) return Result.NoDataFound;
			foreach (IComponent item in source)
			{
				BusinessComponent copy = (BusinessComponent)ServerApplication.NewComponent(item.GetType(), m_applet.CurrentUser);
				result += copy.CopyFrom(item);
				if (!copyKeys) copy.Key = 0;
				((ComponentCollection)target).Add(copy);
			}
			return result;
		}
	}
}
