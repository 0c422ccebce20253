using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// From when to when a status code can be given (no date: no limit on that side).
	/// </summary>
	public partial interface IProjectStatusCode
	{
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
	}

	public partial class ProjectStatusCode
	{
		#region Properties
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	/// <summary>
	/// A status code an application type allows: an application of the type can only be given the
	/// status codes linked to its type (a link with no type allows the code to every type). The
	/// type is the ApplicationTypeKey property (column applicationtypekeykey).
	/// </summary>
	public interface IStatusCodeLink : IComponent
	{
		int StatusCodeLinkKey { get; set; }
		IProjectStatusCode StatusCode { get; set; }
		IApplicationType ApplicationTypeKey { get; set; }
	}

	/// <summary>
	/// The links of status codes and application types; Load with no filter loads them all.
	/// </summary>
	public interface IStatusCodeLinkCollection : IComponentCollection
	{
	}

	public class StatusCodeLink : BusinessComponent, IStatusCodeLink
	{
		#region Properties
		public int StatusCodeLinkKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectStatusCode StatusCode { get { return Ref<IProjectStatusCode>(); } set { SetRef(value); } }
		/// <summary>The application type the status code is allowed to.</summary>
		public IApplicationType ApplicationTypeKey { get { return Ref<IApplicationType>(); } set { SetRef(value); } }
		#endregion
	}

	public class StatusCodeLinkCollection : ComponentCollection<StatusCodeLink>, IStatusCodeLinkCollection
	{
	}
}
