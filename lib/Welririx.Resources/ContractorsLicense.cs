using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// A kind of contractor's licence (GENERAL, ELECTRICAL...).
	/// </summary>
	public interface ILicenseType : IComponent
	{
		int LicenseTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// A contractor's licence: its number and kind, the person or firm licensed (its identity),
	/// until when it runs, and whether (and since when) it is inactive.
	/// </summary>
	public interface IContractorsLicense : IComponent
	{
		int ContractorsLicenseKey { get; set; }
		string LicenseNumber { get; set; }
		ILicenseType LicenseType { get; set; }
		IIdentity Licensee { get; set; }
		DateTime ExpireDate { get; set; }
		bool IsInactive { get; set; }
		DateTime InactiveDate { get; set; }
	}

	/// <summary>
	/// Contractors' licences; set Licensee to an identity's key to load that identity's.
	/// </summary>
	public interface IContractorsLicenseCollection : IComponentCollection
	{
		int Licensee { get; set; }
	}

	/// <summary>
	/// The contractor an identity is (its contractor ID), and its licences.
	/// </summary>
	public partial interface IIdentity
	{
		string ContractorId { get; set; }
		Result GetContractorsLicenses(ref IContractorsLicenseCollection licenses);
	}

	public class LicenseType : BusinessComponent, ILicenseType
	{
		#region Properties
		public int LicenseTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public class ContractorsLicense : BusinessComponent, IContractorsLicense
	{
		#region Properties
		public int ContractorsLicenseKey { get { return Get<int>(); } set { Set(value); } }
		public string LicenseNumber { get { return Get<string>(); } set { Set(value); } }
		public ILicenseType LicenseType { get { return Ref<ILicenseType>(); } set { SetRef(value); } }
		/// <summary>The person or firm the licence is issued to.</summary>
		public IIdentity Licensee { get { return Ref<IIdentity>(); } set { SetRef(value); } }
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		public bool IsInactive { get { return Get<bool>(); } set { Set(value); } }
		public DateTime InactiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	public class ContractorsLicenseCollection : ComponentCollection<ContractorsLicense>, IContractorsLicenseCollection
	{
		#region Filters
		/// <summary>The key of the identity whose licences are loaded.</summary>
		public int Licensee { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}

	public partial class Identity
	{
		#region Properties
		/// <summary>The ID the identity is known by as a contractor; empty for one that is not.</summary>
		public string ContractorId { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Loads the licences issued to the identity into the collection, in the order they were
		/// entered; no data found when it has none.
		/// </summary>
		public Result GetContractorsLicenses(ref IContractorsLicenseCollection licenses)
		{
			if (licenses == null) licenses = (IContractorsLicenseCollection)ServerApplication.NewComponent(typeof(IContractorsLicenseCollection), CurrentUser);
			licenses.Clear();
			if (IdentityKey <= 1) return Result.NoDataFound;
			licenses.Licensee = IdentityKey;
			return licenses.Load();
		}
		#endregion
	}
}
