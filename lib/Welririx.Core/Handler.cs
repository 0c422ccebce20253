using System;
using System.Data;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core
{
	/// <summary>
	/// A method the program calls by the key of its row (ServerApplication.InvokeSpecificEvent):
	/// a public static method of a class of the program, given the user and the component it is
	/// about, that answers a value (e.g. whether a detail is added to an application).
	/// </summary>
	public interface IHandler : IComponent
	{
		int HandlerKey { get; set; }
		string ClassName { get; set; }
		string MethodName { get; set; }
	}

	public class Handler : BusinessComponent, IHandler
	{
		#region Properties
		public int HandlerKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The full name of the class whose static method is called.
		/// </summary>
		public string ClassName { get { return Get<string>(); } set { Set(value); } }
		public string MethodName { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
