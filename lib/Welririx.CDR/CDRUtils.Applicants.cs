using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The checks of a change of the applicants of an application, and the responsible account
	/// holder of billing.
	/// </summary>
	public static partial class CDRUtils
	{
		#region Constants
		/// <summary>The code of the result of an applicant that is already on the application.</summary>
		public const long DuplicateApplicant = 2290990;
		#endregion

		/// <summary>
		/// Checks an applicant about to be added to (or changed on) an application against the
		/// application's other applicants. It fails when the same party is already an applicant in
		/// the same part. Otherwise its code says what the user is to confirm first
		/// (ChangeApplicantCodes): another applicant is primary and this one is to be; another is
		/// responsible for the account and this one is to be; the contact of the primary applicant
		/// changes; the primary applicant of a type whose primary applicant is the responsible
		/// account holder is not that holder. Code 0: nothing to confirm. A delete is not checked.
		/// </summary>
		public static Result ValidateApplicants(ICommonApplication application, ICommonApplicationType applicationType, ICommonApplicant applicant, CDRApplicantChangeAction action)
		{
			if (application == null || applicant == null)
			{
				return new Result(typeof(CDRUtils), 3000, ResultSeverity.Error, "No application or applicant to check.");
			}
			if (action == CDRApplicantChangeAction.Delete) return Result.Success;
			try
			{
				ICommonApplicant otherPrimary = null;
				ICommonApplicant otherHolder = null;
				foreach (object item in application.ContactLinks)
				{
					ICommonApplicant other = item as ICommonApplicant;
					if (other == null || IsSameApplicant(other, applicant)) continue;
					if (other.Contact.ContactKey > 1 && other.CompareApplicant(applicant))
					{
						return new Result(typeof(CDRUtils), DuplicateApplicant, ResultSeverity.Error, "The applicant is already an applicant of the application.");
					}
					if (other.IsPrimary && otherPrimary == null) otherPrimary = other;
					if (other.IsRespAccountHolder && otherHolder == null) otherHolder = other;
				}
				if (applicant.IsPrimary && otherPrimary != null)
				{
					return new Result(typeof(CDRUtils), (long)ChangeApplicantCodes.RequiresConfirmationAccountHolderChange, ResultSeverity.Info, "Another applicant is the primary applicant.");
				}
				if (applicant.IsRespAccountHolder && otherHolder != null)
				{
					return new Result(typeof(CDRUtils), (long)ChangeApplicantCodes.RequiresChangeRespAccountContactConfirmationAction, ResultSeverity.Info, "Another applicant is responsible for the account.");
				}
				if (action != CDRApplicantChangeAction.Add && StoredPrimaryContactChanges(application, applicant))
				{
					return new Result(typeof(CDRUtils), (long)ChangeApplicantCodes.RequiresChangeApplicantContactConfirmationAction, ResultSeverity.Info, "The contact of the primary applicant changes.");
				}
				if (applicationType != null && applicationType.RespAccountHolder == CDRRespAccountHolder.Yes && applicant.IsPrimary && !applicant.IsRespAccountHolder)
				{
					return new Result(typeof(CDRUtils), (long)ChangeApplicantCodes.RequiresPrimaryAndRespAccountHolderChange, ResultSeverity.Info, "The primary applicant is to be responsible for the account.");
				}
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>
		/// Makes the applicant the responsible account holder of the application (the applicant
		/// billing charges, with an account of the kind given): no other applicant of the
		/// application is.
		/// </summary>
		public static Result SetRespAccountHolder(ICommonApplication application, ICommonApplicant applicant, short accountType)
		{
			if (application == null || applicant == null) return Result.NoDataFound;
			applicant.IsRespAccountHolder = true;
			foreach (object item in application.ContactLinks)
			{
				ICommonApplicant other = item as ICommonApplicant;
				if (other != null && !IsSameApplicant(other, applicant)) other.IsRespAccountHolder = false;
			}
			return Result.Success;
		}

		/// <summary>
		/// True when both are the same applicant: the same object, or the same saved row.
		/// </summary>
		public static bool IsSameApplicant(ICommonApplicant a, ICommonApplicant b)
		{
			if (ReferenceEquals(a, b)) return true;
			return a != null && b != null && a.Key > 1 && a.Key == b.Key;
		}

		/// <summary>
		/// The column of an applicants' table that holds the key of the application (the foreign
		/// key of the applicant's reference to the application's class); null when it has none.
		/// </summary>
		public static string ApplicationColumn(ComponentMeta applicantMeta, ICommonApplication application)
		{
			foreach (KeyValuePair<string, PropertyInfo> r in applicantMeta.References)
			{
				if (applicantMeta.ReferenceClass(r.Key).IsInstanceOfType(application)) return ComponentMeta.ForeignKeyOf(r.Key);
			}
			return null;
		}

		/// <summary>
		/// Whether the applicant's saved row, on the saved application, is its primary applicant
		/// with another contact than the one the applicant has now.
		/// </summary>
		private static bool StoredPrimaryContactChanges(ICommonApplication application, ICommonApplicant applicant)
		{
			if (applicant.Key <= 1 || application.Key <= 1) return false;
			ComponentMeta meta = ComponentMeta.For(applicant.GetType());
			string parentColumn = ApplicationColumn(meta, application);
			if (parentColumn == null) return false;
			DataTable stored = Database.Query(
				"SELECT contactkey, isprimaryapplicant FROM " + meta.Table + " WHERE " + meta.KeyColumn + " = @p0 AND " + parentColumn + " = @p1",
				applicant.Key, application.Key);
			if (stored.Rows.Count == 0 || !Converter.CastToBool(stored.Rows[0]["isprimaryapplicant"])) return false;
			int contact = Converter.CastToInt(stored.Rows[0]["contactkey"]);
			return contact > 1 && contact != applicant.Contact.ContactKey;
		}
	}
}
