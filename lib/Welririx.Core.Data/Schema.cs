using System;
using Welririx.Core;

namespace Welririx.Core.Data
{
	/// <summary>
	/// The tables of a query being put together: the components can add the tables of their
	/// paths to it (see IAddress.AddTablesToSchema).
	/// </summary>
	public class CDBSchema
	{
		private readonly SqlBuilder m_builder = new SqlBuilder();

		public SqlBuilder Builder { get { return m_builder; } }
	}

	/// <summary>
	/// Makes the schemas of the queries of a data provider.
	/// </summary>
	public class SchemaLoader
	{
		public SchemaLoader(object provider)
		{
			Provider = provider;
		}

		/// <summary>The data provider (this program has the one database).</summary>
		public object Provider { get; private set; }

		public CDBSchema NewSchema()
		{
			return new CDBSchema();
		}
	}
}
