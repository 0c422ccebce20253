using System;

namespace Welririx.CDR
{
	/// <summary>
	/// The part an applicant plays on a project application, kept in applicant.applicanttype as
	/// an integer. The search filters on Owner, Contact and Professional: a property owner
	/// (PropOwner) is an Owner, another contact (OtherContact) a Contact, and a contractor or
	/// licensed professional a Professional.
	/// </summary>
	public enum ProjectApplicantType
	{
		None = 0,
		Owner = 1,
		PropOwner = Owner,
		Contact = 2,
		OtherContact = Contact,
		Professional = 3,
		Contractor = Professional,
		Licensed = Professional,
		LicensedProfessional = Professional,
		DesignPro = 4,
		Builder = 5,
		ResponsibleParty = 6,
		Applicant = 7,
		PrimaryApplicant = 8,
		Primary = PrimaryApplicant,
		Other = 9
	}
}
