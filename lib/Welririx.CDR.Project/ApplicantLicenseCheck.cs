using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A contractor's licence checked against a project application (an associated licence):
	/// the licence an applicant of the application holds for the work.
	/// </summary>
	public interface IApplicantLicenseCheck : IComponent
	{
		int ApplicantLicenseCheckKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IContractorsLicense RequiredContractorLicense { get; set; }
		Result Add();
		Result Delete();
	}

	/// <summary>
	/// The licences checked against an application.
	/// </summary>
	public interface IApplicantLicenseCheckCollection : IComponentCollection
	{
	}

	public partial interface IProjectApplication
	{
		IApplicantLicenseCheckCollection ApplicantLicenseChecks { get; }
	}

	public class ApplicantLicenseCheck : BusinessComponent, IApplicantLicenseCheck
	{
		#region Properties
		public int ApplicantLicenseCheckKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		/// <summary>The licence checked.</summary>
		public IContractorsLicense RequiredContractorLicense { get { return Ref<IContractorsLicense>(); } set { SetRef(value); } }
		#endregion

		#region Business methods
		/// <summary>Saves the check as a new row.</summary>
		public new Result Add()
		{
			return base.Add();
		}

		/// <summary>Deletes the check's row.</summary>
		public new Result Delete()
		{
			return base.Delete();
		}
		#endregion
	}

	public class ApplicantLicenseCheckCollection : ComponentCollection<ApplicantLicenseCheck>, IApplicantLicenseCheckCollection
	{
	}

	public partial class ProjectApplication
	{
		#region Collections
		/// <summary>
		/// The contractors' licences checked against the application, as the database has them
		/// now (a check added or deleted shows at once).
		/// </summary>
		public IApplicantLicenseCheckCollection ApplicantLicenseChecks
		{
			get
			{
				IApplicantLicenseCheckCollection checks = (IApplicantLicenseCheckCollection)ServerApplication.NewComponent(typeof(IApplicantLicenseCheckCollection), CurrentUser);
				if (ProjectApplicationKey > 1) checks.LoadWhere("projectapplicationkey = @p0", ProjectApplicationKey);
				return checks;
			}
		}
		#endregion
	}
}
