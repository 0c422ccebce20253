using System;
using Welririx.Core.Data;

namespace Welririx.Core
{
	public static partial class ServerApplication
	{
		/// <summary>
		/// The program's texts (the localstring table); applets load them with LoadLocalString.
		/// </summary>
		public static object Strings { get { return "localstring"; } }

		/// <summary>The schema loader of a data provider.</summary>
		public static SchemaLoader GetSchemaLoader(object provider)
		{
			return new SchemaLoader(provider);
		}
	}
}
