using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// An applicant as the start of a new application fills it in: its comments and dates, the
	/// account billing charges (IsRespAccountHolder), whether the program filled it in (an owner
	/// of the site), and copies of other applicants.
	/// </summary>
	public partial interface IApplicant
	{
		string Comments { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		bool IsAutoPopulated { get; set; }
		bool AutoLoad { get; set; }
		Result CopyFrom(IApplicant other, bool copyKey);
		Result CopyFrom(IApplicant other, bool copyKey, bool copyContact);
	}

	/// <summary>
	/// The applicants of an application as the start of a new one changes them.
	/// </summary>
	public partial interface IApplicantCollection : Welririx.Core.Data.Paging.IPager
	{
		Result Add(IApplicant item);
		Result Remove(IApplicant item);
		Result CopyFrom(IComponentCollection other);
		Result GetRespAccountHolder(out IApplicant applicant);
	}

	public partial class Applicant
	{
		#region Properties
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		public DateTime EffectiveDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>Whether billing charges the applicant (the responsible account holder).</summary>
		public bool IsRespAccountHolder { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>Whether the program filled the applicant in (an owner of the site).</summary>
		public bool IsAutoPopulated { get { return Get<bool>(); } set { Set(value); } }

		/// <summary>The application the applicant belongs to, as the common screens see it.</summary>
		[NotStored]
		public ICommonApplication CommonApplication
		{
			get { return ProjectApplication as ICommonApplication; }
			set { SetRef(value as IProjectApplication, "ProjectApplication"); }
		}
		#endregion

		#region Business methods
		/// <summary>
		/// Takes the values of another applicant, with its key or keeping its own; its contact
		/// too.
		/// </summary>
		public Result CopyFrom(IApplicant other, bool copyKey)
		{
			return CopyFrom(other, copyKey, true);
		}

		/// <summary>
		/// Takes the values of another applicant, with its key or keeping its own, with its contact
		/// or keeping its own.
		/// </summary>
		public Result CopyFrom(IApplicant other, bool copyKey, bool copyContact)
		{
			int key = ApplicantKey;
			IContact contact = Contact;
			Result result = base.CopyFrom(other);
			if (!copyKey) ApplicantKey = key;
			if (!copyContact) Contact = contact;
			return result;
		}

		/// <summary>
		/// True when the other applicant is the same party in the same part: the same contact and
		/// applicant type.
		/// </summary>
		public bool CompareApplicant(ICommonApplicant other)
		{
			IApplicant applicant = other as IApplicant;
			return applicant != null && applicant.Contact.ContactKey == Contact.ContactKey && applicant.ApplicantType == ApplicantType;
		}
		#endregion
	}

	public partial class ApplicantCollection
	{
		public Result Add(IApplicant item)
		{
			base.Add(item);
			return Result.Success;
		}

		public Result Remove(IApplicant item)
		{
			int n = m_items.Count;
			base.Remove(item);
			return m_items.Count < n ? Result.Success : Result.NoDataFound;
		}

		/// <summary>
		/// The applicant billing charges; no data found, and null, when none is.
		/// </summary>
		public Result GetRespAccountHolder(out IApplicant applicant)
		{
			foreach (IApplicant a in m_items)
			{
				if (a.IsRespAccountHolder)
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
