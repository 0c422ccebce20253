using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Property
{
	/// <summary>A parcel as the sites of every family's applications know it: its key.</summary>
	public interface IParcelBase : IComponent
	{
		int ParcelKey { get; set; }
	}

	/// <summary>A property as the sites of every family's applications know it: its key.</summary>
	public interface IPropertyInformationBase : IComponent
	{
		int PropertyKey { get; set; }
	}

	public partial interface IParcel : IParcelBase
	{
	}

	public partial interface IPropertyInformation : IPropertyInformationBase
	{
	}

	/// <summary>
	/// An address puts the tables of a path to addresses into a query's schema.
	/// </summary>
	public partial interface IAddress
	{
		Result AddTablesToSchema(SchemaLoader loader, string ns, string path, ref CDBSchema unit);
	}

	public partial class Address
	{
		/// <summary>
		/// Puts the tables of the path (e.g. "ProjectApplication.Address" of "CDR.Project") into
		/// the schema, made anew when there is none yet.
		/// </summary>
		public Result AddTablesToSchema(SchemaLoader loader, string ns, string path, ref CDBSchema unit)
		{
			if (unit == null) unit = loader.NewSchema();
			try
			{
				unit.Builder.AddTableToQuery(ns, path);
				return Result.Success;
			}
			catch (ArgumentException ex)
			{
				return Result.FromException(ex);
			}
		}
	}
}
