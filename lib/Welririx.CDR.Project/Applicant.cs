using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A party to a project application: its owner, a contact, a professional... One applicant of
	/// an application is its primary applicant. IsPrimaryApplicant is kept as "Y" or "N", the
	/// value searches compare with.
	/// </summary>
	public partial interface IApplicant : Welririx.CDR.ICommonApplicant
	{
		int ApplicantKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		ProjectApplicantType ApplicantType { get; set; }
		bool IsPrimaryApplicant { get; set; }
		IContact Contact { get; set; }
		ICapacity Capacity { get; set; }
	}

	/// <summary>
	/// The applicants of a project application.
	/// </summary>
	public partial interface IApplicantCollection : IComponentCollection
	{
	}

	public partial class Applicant : BusinessComponent, IApplicant
	{
		#region Properties
		public int ApplicantKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The application the applicant belongs to.
		/// </summary>
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public ProjectApplicantType ApplicantType { get { return Get<ProjectApplicantType>(); } set { Set(value); } }
		public bool IsPrimaryApplicant { get { return Get<bool>(); } set { Set(value); } }
		public IContact Contact { get { return Ref<IContact>(); } set { SetRef(value); } }
		/// <summary>
		/// The capacity in which the applicant acts.
		/// </summary>
		public ICapacity Capacity { get { return Ref<ICapacity>(); } set { SetRef(value); } }
		#endregion
	}

	public partial class ApplicantCollection : ComponentCollection<Applicant>, IApplicantCollection
	{
	}
}
