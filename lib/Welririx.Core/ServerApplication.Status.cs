using System;

namespace Welririx.Core
{
	public static partial class ServerApplication
	{
		/// <summary>
		/// A new business component of the class that stands for the type (its arguments are not
		/// used by the components of this program).
		/// </summary>
		public static object NewComponent(Type type, object args, object user)
		{
			return NewComponent(type, user);
		}
	}
}
