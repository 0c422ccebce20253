using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The type of an application as a change of its applicants reads it: whether its primary
	/// applicant is the applicant billing charges, and the kind of billing account that applicant
	/// has.
	/// </summary>
	public partial interface ICommonApplicationType
	{
		CDRRespAccountHolder RespAccountHolder { get; set; }
		short AccountType { get; set; }
	}

	/// <summary>
	/// An application as a change of its applicants sees it: its application row (its fees), and
	/// the named transactions its changes are saved in.
	/// </summary>
	public partial interface ICommonApplication
	{
		IApplication Application { get; }
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	/// <summary>
	/// Whether the applicant is the primary applicant of its application (IsPrimaryApplicant).
	/// </summary>
	public partial interface ICommonApplicant
	{
		bool IsPrimary { get; set; }
	}
}

namespace Welririx.CDR.Project
{
	public partial class ApplicationType
	{
		#region Properties
		/// <summary>Whether the primary applicant of the type's applications is the responsible account holder.</summary>
		public CDRRespAccountHolder RespAccountHolder { get { return Get<CDRRespAccountHolder>(); } set { Set(value); } }
		/// <summary>The kind of billing account the responsible account holder has (billing).</summary>
		public short AccountType { get { return Get<short>(); } set { Set(value); } }
		#endregion
	}

	public partial class Applicant
	{
		/// <summary>Whether the applicant is the primary applicant (IsPrimaryApplicant).</summary>
		[NotStored]
		public bool IsPrimary
		{
			get { return IsPrimaryApplicant; }
			set { IsPrimaryApplicant = value; }
		}
	}
}
