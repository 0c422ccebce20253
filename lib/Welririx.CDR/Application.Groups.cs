using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	/// <summary>
	/// The type of an application of any family by its code (a group add finds the type of the
	/// new applications by it).
	/// </summary>
	public partial interface ICommonApplicationType
	{
		string ApplicationType { get; set; }
	}

	/// <summary>
	/// What the application row of a new application a group add makes takes from the source's:
	/// its attachments and its bonds, saved with the new application.
	/// </summary>
	public partial interface IApplication
	{
		Result GroupAddAttachments(IApplication source);
		Result GroupAddBonds(IApplication source);
	}

	public partial class Application
	{
		#region Group add
		/// <summary>The source's attachments: each document attached to this application too.</summary>
		public Result GroupAddAttachments(IApplication source)
		{
			foreach (IApplicationAttachment attachment in source.ApplicationAttachments)
			{
				ApplicationAttachment copy = (ApplicationAttachment)ServerApplication.NewComponent(typeof(IApplicationAttachment), CurrentUser);
				copy.SetReference("Attachment", attachment.Attachment);
				ApplicationAttachments.Add(copy);
			}
			return Result.Success;
		}

		/// <summary>A copy of each bond of the source (its number and amount).</summary>
		public Result GroupAddBonds(IApplication source)
		{
			foreach (IBondApplication bond in source.BondApplications)
			{
				BondApplication copy = (BondApplication)ServerApplication.NewComponent(typeof(IBondApplication), CurrentUser);
				copy.BondNumber = bond.BondNumber;
				copy.Amount = bond.Amount;
				BondApplications.Add(copy);
			}
			return Result.Success;
		}

		/// <summary>Saves the bonds not saved yet as rows of this (saved) application row.</summary>
		internal Result AddNewBonds()
		{
			Result result = Result.Success;
			foreach (BondApplication bond in BondApplications)
			{
				if (bond.Key > 1) continue;
				bond.SetReference("Application", this);
				result += bond.AddRow();
				if (result.HasFailed) return result;
			}
			return result;
		}

		/// <summary>Saves the attachments not saved yet as rows of this (saved) application row.</summary>
		internal Result AddNewAttachments()
		{
			Result result = Result.Success;
			foreach (ApplicationAttachment attachment in ApplicationAttachments)
			{
				if (attachment.Key > 1) continue;
				attachment.SetReference("Application", this);
				result += attachment.AddRow();
				if (result.HasFailed) return result;
			}
			return result;
		}
		#endregion
	}

	/// <summary>
	/// A stored link between two application rows (of any families): a group add gives a new
	/// application the links of its source.
	/// </summary>
	public partial interface IApplicationRelatedLink
	{
		IApplication Application1 { get; }
		IApplication Application2 { get; }
		Result AddLink();
	}

	public partial class ApplicationRelatedLink
	{
		#region Properties
		public IApplication Application1 { get { return Ref<IApplication>(); } }
		public IApplication Application2 { get { return Ref<IApplication>(); } }
		#endregion

		/// <summary>Saves the link of the two application rows as a new row.</summary>
		public Result AddLink()
		{
			if (ForeignKey("Application1") <= 1 || ForeignKey("Application2") <= 1)
				return new Result(this, 2062, ResultSeverity.Error, "The link needs both applications.");
			return Add();
		}
	}
}
