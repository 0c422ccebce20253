using System;
using Welririx.Core;

namespace Welririx.CDR
{
	/// <summary>
	/// A start of a new application that can begin from sites picked elsewhere (one site, or
	/// several to become associated sites or one application each).
	/// </summary>
	public interface ILocationBasedStartProcess
	{
		/// <summary>
		/// Starts with the sites of the list (addresses, parcels, properties, assets).
		/// </summary>
		Result InitView(ComponentList propList, bool isCreateMultiple, bool openNewWindow);
	}
}
