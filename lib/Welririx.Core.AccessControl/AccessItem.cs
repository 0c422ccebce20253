using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// A right of the rights tree that other rows name by its number (AccessId): its path, such as
	/// "CDR/Project/Application Types/BUILDING/Application Details/Plan Check/View".
	/// </summary>
	public interface IAccessItem : IComponent
	{
		int AccessId { get; set; }
		string Path { get; set; }
	}

	[Table("accessitem", Key = "AccessId")]
	public class AccessItem : BusinessComponent, IAccessItem
	{
		#region Properties
		public int AccessId { get { return Get<int>(); } set { Set(value); } }
		public string Path { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
