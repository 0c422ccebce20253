using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// An applicant as the change of the applicants of a saved application keeps it: added to,
	/// changed on and deleted from the application, and the applications a contractor is an
	/// applicant of.
	/// </summary>
	public partial interface IApplicant
	{
		Result AddApplicant();
		Result UpdateApplicant();
		Result DeleteApplicant();
		Result LoadAPInfoByContractorID(out DataSetPager data);
	}

	/// <summary>
	/// The primary applicant among the applicants of an application.
	/// </summary>
	public partial interface IApplicantCollection
	{
		Result GetPrimaryApplicant(out IApplicant applicant);
	}

	public partial class Applicant
	{
		#region Constants
		/// <summary>The code of the result of a capacity code that names no capacity.</summary>
		public const long InvalidCapacity = 2052;
		#endregion

		#region Business methods
		/// <summary>
		/// Saves the applicant as a new row of its application; its capacity is found by the code
		/// entered.
		/// </summary>
		public Result AddApplicant()
		{
			Result result = ResolveCapacity();
			if (result.HasFailed) return result;
			// The column takes no null: an applicant not marked primary is kept as not primary.
			IsPrimaryApplicant = IsPrimaryApplicant;
			return Add();
		}

		/// <summary>
		/// Saves the changes of the applicant; its capacity is found by the code entered.
		/// </summary>
		public Result UpdateApplicant()
		{
			Result result = ResolveCapacity();
			if (result.HasFailed) return result;
			IsPrimaryApplicant = IsPrimaryApplicant;
			return Update();
		}

		/// <summary>Deletes the applicant's row.</summary>
		public Result DeleteApplicant()
		{
			return Delete();
		}

		/// <summary>
		/// The capacity is the row of the code entered (none when no code is): a code that names
		/// no capacity fails with code 2052.
		/// </summary>
		private Result ResolveCapacity()
		{
			string code = Capacity.Code.Trim();
			ICapacity capacity = (ICapacity)ServerApplication.NewComponent(typeof(ICapacity), CurrentUser);
			if (code.Length > 0)
			{
				capacity.Code = code;
				Result result = capacity.Load();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) return new Result(this, InvalidCapacity, ResultSeverity.Error, code + " is an invalid value for Capacity.");
			}
			Capacity = capacity;
			return Result.Success;
		}

		/// <summary>
		/// The project applications the contractor (the contact's identity's ContractorId) is an
		/// applicant of, newest first: number, type, status (PROJAPPLICATIONSTATUS), date taken in,
		/// site address and its key.
		/// </summary>
		public Result LoadAPInfoByContractorID(out DataSetPager data)
		{
			data = new DataSetPager();
			string contractorId = Contact.Identity.ContractorId.Trim();
			if (contractorId.Length == 0) return Result.NoDataFound;
			try
			{
				DataTable table = Database.Query(Welririx.CDR.Project.ProjectApplication.APInfoSelect +
					" WHERE p.projectapplicationkey IN (SELECT a.projectapplicationkey FROM applicant a JOIN contact c ON c.contactkey = a.contactkey" +
					" JOIN identity i ON i.identitykey = c.identitykey WHERE i.contractorid = @p0)" +
					" ORDER BY p.applicationdatetime DESC, p.applicationnumber", contractorId);
				data.Tables.Add(table);
				return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion
	}

	public partial class ApplicantCollection
	{
		/// <summary>
		/// The applicant marked primary; no data found, and null, when none is.
		/// </summary>
		public Result GetPrimaryApplicant(out IApplicant applicant)
		{
			foreach (IApplicant a in m_items)
			{
				if (a.IsPrimaryApplicant)
				{
					applicant = a;
					return Result.Success;
				}
			}
			applicant = null;
			return Result.NoDataFound;
		}
	}
}
