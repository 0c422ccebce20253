using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR
{
	/// <summary>
	/// The base of a group add: new applications made from a source application (its key), as
	/// many as asked or one a site entered, put in an application group. Started with the
	/// source's key it shows its page; started on its own (the main page) it first asks for the
	/// source in the applications popup of its module. The derived applet makes the applications
	/// (OnCreateApplicationGroup); this base gives it the billing checks and the copies of details
	/// that every family's group add shares.
	/// </summary>
	public abstract class BaseApplicationGroupAddApplet : VisualApplet
	{
		#region Constants
		private const string m_BILLING = "CDR Billing";
		private const string m_PICKERS = "Welririx.CDR.Project";
		/// <summary>The code of the result that says the new applications need a primary applicant.</summary>
		public const long PrimaryApplicantNeeded = 2290980;
		#endregion

		/// <summary>
		/// Which parts of the source the new applications take (the check boxes of the page): the
		/// group, the link to the source, application data, applicants, attachments, bonds,
		/// details, planning conditions, parents and children, the links to applications of other
		/// families, plan copies, valuations, model homes and associated sites.
		/// </summary>
		[Serializable]
		public class PageValues
		{
			public bool bCreateAsGroup;
			public bool bLinkToSource;
			public bool bApplicationData;
			public bool bApplicants;
			public bool bAttachments;
			public bool bBonds;
			public bool bDetails;
			public bool bPlanningConditions;
			public bool bParentChild;
			public bool bBuilding;
			public bool bPlanning;
			public bool bCase;
			public bool bPlanCopies;
			public bool bValuations;
			public bool bModelHomes;
			public bool bCopySites;
			public bool bLicense;
			public bool bUse;
			public bool bTradeLicense;
		}

		protected BaseApplicationGroupAddApplet()
		{
		}

		#region Properties
		/// <summary>Whether billing is licensed (the licence server's answer).</summary>
		protected bool HasCDRBillingLicense
		{
			get { return CurrentUser != null && CurrentUser.HasPurchasedServerLicense(m_BILLING); }
		}

		/// <summary>
		/// The applications popup of the module, where a group add started on its own picks its
		/// source; null for a module that has none.
		/// </summary>
		protected virtual string SourcePopupApplet
		{
			get { return GetType().Namespace == m_PICKERS ? m_PICKERS + ".ProjApplicationsPopupApplet" : null; }
		}
		#endregion

		#region Views
		/// <summary>
		/// Started on its own: asks for the source application in the applications popup.
		/// </summary>
		public override Result InitView()
		{
			if (SourcePopupApplet == null) return new Result(this, 1, ResultSeverity.Error, GetType().Name + " needs the application to copy.");
			return CallChildApplet(SourcePopupApplet, new EventDelegate(OnSourcePopupClosed), true);
		}

		/// <summary>Shows the page for the source application of that key.</summary>
		public virtual Result InitView(object key)
		{
			return Result.Success;
		}

		/// <summary>
		/// The applications popup closed: the application picked is the source; with none picked
		/// the group add ends.
		/// </summary>
		public Result OnSourcePopupClosed(params object[] info)
		{
			GridState gs = info != null && info.Length > 0 ? info[0] as GridState : null;
			int key = 0;
			if (gs != null && gs.SelectedRows.Count > 0 && !String.IsNullOrEmpty(gs.KeyBind))
			{
				string root = gs.KeyBind.Split('.')[0];
				GridState.GridCell cell = gs.SelectedRows[0].Cells[root + "." + root + "Key"];
				if (cell != null) key = Converter.CastToInt(cell.Value);
			}
			if (key <= 1) return CloseView();
			return InitView((object)key);
		}
		#endregion

		#region Making the applications
		/// <summary>Makes the new applications (the page's create button).</summary>
		public abstract Result OnCreateApplicationGroup();

		/// <summary>Goes on from the applicant page (billing). The base class has nothing to do.</summary>
		protected virtual Result CheckContinue()
		{
			return Result.Success;
		}

		/// <summary>
		/// Whether the new applications need an applicant the user gives (billing): code
		/// PrimaryApplicantNeeded when their type makes the primary applicant the responsible
		/// account holder and the source has no primary applicant to copy.
		/// </summary>
		protected Result NeedPrimaryApplicant(ICommonApplication source, ICommonApplicationType applicationType)
		{
			if (source == null || applicationType == null) return Result.Success;
			if (applicationType.RespAccountHolder != CDRRespAccountHolder.Yes) return Result.Success;
			ICommonApplicant primary = null;
			Result result = source.GetPrimaryApplicant(ref primary);
			if (primary != null && !result.IsNoDataFound) return Result.Success;
			return new Result(this, PrimaryApplicantNeeded, ResultSeverity.Warning, "The new applications need a primary applicant.");
		}

		/// <summary>
		/// The primary check box of the applicant page (billing): shown when the type lets the
		/// applicant be the responsible account holder; createLink says whether the applicant
		/// given becomes the primary one (a type that requires it), applicantSelected whether the
		/// box starts checked.
		/// </summary>
		protected Result GetSetPrimaryApplicantCheckBoxProperties(CDRRespAccountHolder respAccountHolder, string checkBoxId, ref bool applicantSelected, ref bool createLink)
		{
			bool show = HasCDRBillingLicense && respAccountHolder != CDRRespAccountHolder.No;
			createLink = respAccountHolder == CDRRespAccountHolder.Yes;
			applicantSelected = createLink;
			Result result = ShowControl(checkBoxId, show);
			if (show) result += SetControlValue(GetDecoratedName(checkBoxId), applicantSelected);
			return result;
		}

		/// <summary>The title of the applicant page.</summary>
		protected string GetEditApplicantWindowTitle()
		{
			string title = "Edit Applicant";
			LoadLocalString(ref title, "EditApplicantTitle");
			return title;
		}

		/// <summary>
		/// Shows the user why making the applications failed (when nothing said so yet) and gives
		/// the result back.
		/// </summary>
		protected Result HandleUserErrors(Result result)
		{
			if (result != null && result.HasFailed && !String.IsNullOrEmpty(result.Description) && !Messages.Contains(result.Description))
			{
				OpenMessageBox(result.Description);
			}
			return result;
		}

		/// <summary>
		/// Makes the data an agency keeps with the new application (the fields it added to
		/// applications), from the source's when copy is asked. This program's applications have
		/// no fields of agencies.
		/// </summary>
		protected Result CreateAgencyApplicationData(ICommonApplication newApplication, ICommonApplication source, bool copy)
		{
			return newApplication == null ? Result.NoDataFound : Result.Success;
		}
		#endregion

		#region Details
		/// <summary>
		/// The details the new application starts with: with copy, a detail of each type the
		/// source has (with its values, not its key or application), once a type; the detail types
		/// (TTypes) say nothing more here.
		/// </summary>
		protected Result CopyStartDetails<TTypes>(IComponentCollection target, IComponentCollection source, bool copy)
		{
			if (target == null || source == null) return Result.NoDataFound;
			if (!copy) return Result.Success;
			Result result = Result.Success;
			foreach (IComponent detail in source)
			{
				if (FindSameType(target, detail) != null) continue;
				BusinessComponent newDetail = (BusinessComponent)ServerApplication.NewComponent(detail.GetType(), CurrentUser);
				CopyValues(detail, newDetail);
				IComponent type = Welririx.UI.Web.Controls.Binding.ValueOf(detail, "ApplicationDetailType") as IComponent;
				if (type != null) newDetail.SetReference("ApplicationDetailType", type);
				target.Add(newDetail);
			}
			return result;
		}

		/// <summary>
		/// Gives each saved detail of the new application the values of the source's detail of
		/// the same type, and saves them.
		/// </summary>
		protected Result CopyDetails(IComponentCollection target, IComponentCollection source)
		{
			if (target == null || source == null) return Result.NoDataFound;
			Result result = Result.Success;
			foreach (IComponent detail in target)
			{
				IComponent from = FindSameType(source, detail);
				if (from == null || detail.Key <= 1) continue;
				CopyValues(from, detail);
				result += ((BusinessComponent)detail).UpdateRow();
				if (result.HasFailed) return result;
			}
			return result;
		}

		/// <summary>Gives the component the values of the other's columns (not its key).</summary>
		private static void CopyValues(IComponent from, IComponent to)
		{
			ComponentMeta meta = ComponentMeta.For(to.GetType());
			foreach (System.Collections.Generic.KeyValuePair<string, System.Reflection.PropertyInfo> c in meta.Columns)
			{
				if (String.Equals(c.Key, meta.KeyProperty, StringComparison.OrdinalIgnoreCase)) continue;
				System.Reflection.PropertyInfo p = from.GetType().GetProperty(c.Value.Name);
				if (p != null) c.Value.SetValue(to, p.GetValue(from, null), null);
			}
		}

		/// <summary>The item of the collection with the same detail type as the detail; null when none.</summary>
		private static IComponent FindSameType(IComponentCollection details, IComponent detail)
		{
			object type = Welririx.UI.Web.Controls.Binding.ValueOf(detail, "ApplicationDetailType.Key");
			foreach (IComponent d in details)
			{
				if (Equals(Welririx.UI.Web.Controls.Binding.ValueOf(d, "ApplicationDetailType.Key"), type)) return d;
			}
			return null;
		}
		#endregion
	}
}
