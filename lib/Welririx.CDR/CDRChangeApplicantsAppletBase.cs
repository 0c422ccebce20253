using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR
{
	/// <summary>
	/// The base of the applets that change the applicants of an application (add one, change
	/// one, make one primary, remove one): the application and the applicant they work on (kept in
	/// CompList under ApplicationComponentId and ApplicantComponentId), the pages they went through
	/// (a stack of page names kept under a state key), the checks of a change with the pages that
	/// ask the user to confirm it (primary applicant, responsible account holder, the contact of
	/// the primary applicant), and the save of the applicant. An applicant added to or changed on a
	/// saved application is saved at once; on an application being started it is kept with the
	/// application's applicants. The responsible account holder is billing's: its branches run
	/// only with the billing licence.
	/// </summary>
	public abstract class CDRChangeApplicantsAppletBase : ChildVisualApplet
	{
		#region Constants
		private const string m_BILLING = "CDR Billing";
		private const string m_CONTACTAPPLET = "Welririx.Resources.ContactControlApplet";
		private const string m_TRANSACTION = "CDRChangeApplicants";

		/// <summary>The code of the result of a primary applicant that was to be removed.</summary>
		public const long CannotDeletePrimaryApplicant = 2290991;
		/// <summary>The code of the result of a change that needs the approval of a change of the billing account.</summary>
		public const long ApprovalNeeded = 2290971;

		/// <summary>The codes of the results of the applets' own checks.</summary>
		public static class ResultCodesApplet
		{
			/// <summary>A component the applet works on is not in CompList.</summary>
			public const long NULLComponent = Welririx.UI.Web.ResultCodesApplet.NULLComponent;
		}
		#endregion

		#region Members
		/// <summary>The page that asks the user to confirm the change being saved; empty for none.</summary>
		protected string _ChangeApplicantURL = String.Empty;
		#endregion

		protected CDRChangeApplicantsAppletBase()
		{
		}

		#region Properties
		/// <summary>The ID in CompList of the application whose applicants change.</summary>
		protected string ApplicationComponentId
		{
			get { return (string)GetStateValue("ApplicationComponentId"); }
			set { SaveStateValue("ApplicationComponentId", value); }
		}

		/// <summary>The ID in CompList of the applicant being added or changed.</summary>
		protected string ApplicantComponentId
		{
			get { return (string)GetStateValue("ApplicantComponentId"); }
			set { SaveStateValue("ApplicantComponentId", value); }
		}

		/// <summary>
		/// The parent's method that takes the applicant saved (with the applicant), called before
		/// the applet closes; null for none.
		/// </summary>
		protected EventDelegate SetParentValues
		{
			get { return GetStateValue("SetParentValues") as EventDelegate; }
			set { SaveStateValue("SetParentValues", value); }
		}

		/// <summary>What the change does: add, update, delete an applicant, or make one primary.</summary>
		protected CDRApplicantChangeAction ApplicantChangeAction
		{
			get { object v = GetStateValue("ApplicantChangeAction"); return v is CDRApplicantChangeAction ? (CDRApplicantChangeAction)v : CDRApplicantChangeAction.Update; }
			set { SaveStateValue("ApplicantChangeAction", value); }
		}

		/// <summary>What a change of the billing account does with the fee transactions.</summary>
		protected BillingAccountChangeTransferType ChangeAccountTransferType
		{
			get { object v = GetStateValue("ChangeAccountTransferType"); return v is BillingAccountChangeTransferType ? (BillingAccountChangeTransferType)v : BillingAccountChangeTransferType.None; }
			set { SaveStateValue("ChangeAccountTransferType", value); }
		}

		/// <summary>Whether billing is licensed (the licence server's answer).</summary>
		protected bool HasCDRBillingLicense
		{
			get { return CurrentUser != null && CurrentUser.HasPurchasedServerLicense(m_BILLING); }
		}

		private ICommonApplication Application
		{
			get { return CompList.GetByID(ApplicationComponentId ?? "") as ICommonApplication; }
		}

		private ICommonApplicant Applicant
		{
			get { return CompList.GetByID(ApplicantComponentId ?? "") as ICommonApplicant; }
		}
		#endregion

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("ApplicationComponentId");
			ClearStateValue("ApplicantComponentId");
			ClearStateValue("SetParentValues");
			ClearStateValue("ApplicantChangeAction");
			ClearStateValue("ChangeAccountTransferType");
		}

		#region Pages
		/// <summary>Puts a page on the stack of the pages gone through (kept under the state key).</summary>
		protected void AddCurrentPage(string navKey, string page)
		{
			Stack stack = GetStateValue(navKey) as Stack;
			if (stack == null)
			{
				stack = new Stack();
				SaveStateValue(navKey, stack);
			}
			stack.Push(page);
		}

		/// <summary>
		/// The page shown now, as the stack has it: the pages closed since they were put on it
		/// (pages opened over the view) are taken off. "" when the stack has none.
		/// </summary>
		protected string GetCurrentPage(string navKey)
		{
			Stack stack = GetStateValue(navKey) as Stack;
			if (stack == null || stack.Count == 0) return "";
			bool shownOnStack = false;
			foreach (object page in stack)
			{
				if (IsShown((string)page)) shownOnStack = true;
			}
			if (shownOnStack)
			{
				while (stack.Count > 1 && !IsShown((string)stack.Peek())) stack.Pop();
			}
			return (string)stack.Peek();
		}

		/// <summary>Takes the page shown off the stack and gives the one before it; "" for none.</summary>
		protected string GetPreviousPage(string navKey)
		{
			Stack stack = GetStateValue(navKey) as Stack;
			if (stack == null || stack.Count == 0) return "";
			stack.Pop();
			return stack.Count == 0 ? "" : (string)stack.Peek();
		}

		/// <summary>Whether the page (a name, or a path under the site) is the view shown now.</summary>
		private bool IsShown(string page)
		{
			string view = WithoutQuery(CurrentView);
			page = WithoutQuery(page);
			if (view.Length == 0 || page.Length == 0) return false;
			return String.Equals(view, page, StringComparison.OrdinalIgnoreCase) || view.EndsWith("/" + page, StringComparison.OrdinalIgnoreCase);
		}

		private static string WithoutQuery(string url)
		{
			url = url ?? "";
			int q = url.IndexOf('?');
			return q < 0 ? url : url.Substring(0, q);
		}

		/// <summary>The title of the page that asks the user to confirm a change of that code.</summary>
		protected string GetConfirmApplicantChangeWindowTitle(long code)
		{
			switch (code)
			{
				case (long)ChangeApplicantCodes.RequiresConfirmationAccountHolderChange:
					return LoadLocalString("ConfirmPrimaryApplicantTitle", new string[] { "Primary Applicant" });
				case (long)ChangeApplicantCodes.RequiresChangeRespAccountContactConfirmationAction:
					return LoadLocalString("ConfirmRespAccountHolderTitle", new string[] { "Responsible Account Holder" });
				case (long)ChangeApplicantCodes.RequiresChangeApplicantContactConfirmationAction:
					return LoadLocalString("ConfirmChangeApplicantTitle", new string[] { "Change Applicant" });
				default:
					return LoadLocalString("ConfirmApplicantChangeTitle", new string[] { "Confirm" });
			}
		}

		/// <summary>The message a failed change of applicants shows: its result's description.</summary>
		protected string GetValidationMessage(ICommonApplication application, Result result)
		{
			if (result == null || String.IsNullOrEmpty(result.Description)) return "The applicants could not be changed.";
			return result.Description;
		}
		#endregion

		#region Responsible account holder
		/// <summary>
		/// Shows the responsible account holder column of an applicants grid only with billing;
		/// the primary column is always shown.
		/// </summary>
		protected Result ShowHideRespAccountHolderGridColumn(GridState gs, ICommonApplicationType applicationType, string primaryColumnId, string respAccountHolderColumnId)
		{
			if (gs == null) return Result.NoDataFound;
			bool show = HasCDRBillingLicense;
			foreach (GridState.ColumnInfo c in gs.Columns)
			{
				if (c.ID == respAccountHolderColumnId) c.Visible = show;
				if (c.ID == primaryColumnId) c.Visible = true;
			}
			return Result.Success;
		}

		/// <summary>
		/// Shows the "responsible for the account" box only with billing, for a type whose primary
		/// applicant may be the holder.
		/// </summary>
		protected Result SetRespAccountHolderCheckBoxProperties(ICommonApplicationType applicationType, string checkBoxId)
		{
			bool show = HasCDRBillingLicense && applicationType != null && applicationType.RespAccountHolder != CDRRespAccountHolder.No;
			return ShowControl(GetDecoratedName(checkBoxId), show);
		}

		/// <summary>
		/// Whether the change of the billing account needs a supervisor's approval: when fee
		/// transactions move with it.
		/// </summary>
		protected bool TransferRequiresApproval()
		{
			BillingAccountChangeTransferType type = ChangeAccountTransferType;
			return type == BillingAccountChangeTransferType.MoveAllFeeTransactions || type == BillingAccountChangeTransferType.MoveUnpaidFeeTransactions;
		}

		/// <summary>
		/// Opens the page that chooses how the fee transactions move with the billing account.
		/// The base class has none.
		/// </summary>
		public virtual Result ChangeAccount()
		{
			return Result.Success;
		}

		/// <summary>
		/// The application's account becomes its responsible account holder's (billing keeps the
		/// accounts of contacts). Without billing there is no account to change.
		/// </summary>
		protected Result UpdateAccountKey(ICommonApplication application)
		{
			if (!HasCDRBillingLicense || application == null) return Result.Success;
			ICommonApplicant holder = null;
			foreach (object item in application.ContactLinks)
			{
				ICommonApplicant a = item as ICommonApplicant;
				if (a != null && a.IsRespAccountHolder) holder = a;
			}
			return holder == null ? Result.NoDataFound : Result.Success;
		}

		/// <summary>
		/// Whether the change of the applicant on the applications of the keys changes the billing
		/// account of an application with fees (then the user chooses how its fee transactions
		/// move): code ApprovalNeeded. Only with billing.
		/// </summary>
		protected Result IsApprovalNeeded<T>(ICommonApplicant applicant, ArrayList keys, CDRApplicantChangeAction action) where T : class, ICommonApplication
		{
			if (!HasCDRBillingLicense || applicant == null || !applicant.IsRespAccountHolder || keys == null) return Result.Success;
			if (action != CDRApplicantChangeAction.Add && action != CDRApplicantChangeAction.UpdatePrimary) return Result.Success;
			foreach (object key in keys)
			{
				T application = (T)ServerApplication.NewComponent(typeof(T), CurrentUser);
				application.PrimaryKey = key;
				Result result = application.LoadByKey();
				if (result.HasFailed) return result;
				if (!result.IsNoDataFound && application.Application.Fees.Count > 0)
				{
					return new Result(this, ApprovalNeeded, ResultSeverity.Info, "The billing account of an application with fees changes.");
				}
			}
			return Result.Success;
		}

		/// <summary>
		/// Makes the applicant the responsible account holder of the application and saves it.
		/// </summary>
		protected Result ChangeAccountAndUpdate(ICommonApplication application, ICommonApplicant applicant)
		{
			Result result = CDRUtils.SetRespAccountHolder(application, applicant, application.CommonApplicationType.AccountType);
			if (result.IsSuccess) result = AddOrUpdateContactLinkInformation();
			if (result.IsSuccess) result = UpdateAccountKey(application);
			return result;
		}
		#endregion

		#region Checks
		/// <summary>
		/// Checks the contact entered: the embedded contact applet's check (a contact must be
		/// chosen), then CheckContinue.
		/// </summary>
		protected Result ValidateContact()
		{
			VisualDelegate contact = FindChild(m_CONTACTAPPLET);
			Result result = contact == null ? Result.Success : CallChildApplet(contact, "OnValidate");
			if (result.IsSuccess) result += CheckContinue();
			return result;
		}

		/// <summary>
		/// The checks to pass before the applicant is saved: its contact's (CheckContinue of the
		/// contact).
		/// </summary>
		protected virtual Result CheckContinue()
		{
			Welririx.CDR.IApplicant applicant = Applicant as Welririx.CDR.IApplicant;
			return applicant == null ? Result.Success : CheckContinue(applicant.Contact);
		}

		/// <summary>The contact of the applicant is a contact on file.</summary>
		protected Result CheckContinue(IContact contact)
		{
			string message = null;
			if (contact == null || contact.ContactKey <= 1)
			{
				message = LoadLocalString("ApplicantContactRequired", new string[] { "Select the applicant's contact." });
			}
			else
			{
				IContact stored = (IContact)ServerApplication.NewComponent(typeof(IContact), CurrentUser);
				stored.ContactKey = contact.ContactKey;
				Result result = stored.LoadByKey();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) message = LoadLocalString("ApplicantContactNotOnFile", new string[] { "The contact is not on file." });
			}
			if (message == null) return Result.Success;
			OpenMessageBox(message);
			return new Result(this, 2290992, ResultSeverity.Error, message);
		}

		/// <summary>
		/// The check of the change before the applicant is saved (CDRUtils.ValidateApplicants):
		/// its code names the page that asks the user to confirm it.
		/// </summary>
		protected virtual Result CheckBeforeAddOrUpdate()
		{
			ICommonApplication application = Application;
			if (application == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application in CompList.");
			return CDRUtils.ValidateApplicants(application, application.CommonApplicationType, Applicant, ApplicantChangeAction);
		}

		/// <summary>
		/// The check of the applicant on one of several applications: a change the application
		/// refuses fails; what would ask the user to confirm on one application does what the
		/// change says on several.
		/// </summary>
		protected Result ValidateApplicant(ICommonApplication application, ICommonApplicant applicant)
		{
			Result result = CDRUtils.ValidateApplicants(application, application.CommonApplicationType, applicant, ApplicantChangeAction);
			return result.HasFailed ? result : Result.Success;
		}
		#endregion

		#region Confirmation pages
		/// <summary>Closes the confirmation page: the applicant's page shows again, nothing saved.</summary>
		protected Result CloseAndCancel()
		{
			_ChangeApplicantURL = String.Empty;
			return CloseModalView();
		}

		/// <summary>
		/// Yes, the applicant is the primary applicant: the others of the application are not
		/// (with billing, a type whose primary applicant is the holder makes it the holder too).
		/// </summary>
		protected Result OnPrimaryCheckYesClick(ICommonApplication application, ICommonApplicant applicant)
		{
			if (application == null || applicant == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant in CompList.");
			applicant.IsPrimary = true;
			foreach (object item in application.ContactLinks)
			{
				ICommonApplicant other = item as ICommonApplicant;
				if (other != null && !CDRUtils.IsSameApplicant(other, applicant)) other.IsPrimary = false;
			}
			if (HasCDRBillingLicense && application.CommonApplicationType.RespAccountHolder == CDRRespAccountHolder.Yes)
			{
				return CDRUtils.SetRespAccountHolder(application, applicant, application.CommonApplicationType.AccountType);
			}
			return Result.Success;
		}

		/// <summary>No, the applicant is not the primary applicant.</summary>
		protected Result OnPrimaryCheckNoClick(ICommonApplicant applicant)
		{
			if (applicant == null) return Result.NoDataFound;
			applicant.IsPrimary = false;
			return Result.Success;
		}

		/// <summary>Yes on the primary applicant page: the applicant is saved as the primary one.</summary>
		protected Result PrimaryCheckYesClickHandler()
		{
			Result result = OnPrimaryCheckYesClick(Application, Applicant);
			if (result.IsSuccess) result = CloseModalView("OnCloseAndReload", true);
			return result;
		}

		/// <summary>
		/// Yes, the applicant is responsible for the account: no other applicant of the application is.
		/// </summary>
		protected Result OnRespAccountCheckYesClick(ICommonApplication application, ICommonApplicant applicant, short accountType)
		{
			if (application == null || applicant == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant in CompList.");
			return CDRUtils.SetRespAccountHolder(application, applicant, accountType);
		}

		/// <summary>No, the applicant is not responsible for the account.</summary>
		protected Result OnRespAccountCheckNoClick(ICommonApplicant applicant)
		{
			if (applicant == null) return Result.NoDataFound;
			applicant.IsRespAccountHolder = false;
			return Result.Success;
		}

		/// <summary>Yes on the account holder page: the applicant is saved as the holder.</summary>
		protected Result RespAccountCheckYesClickHandler()
		{
			ICommonApplication application = Application;
			Result result = OnRespAccountCheckYesClick(application, Applicant, application == null ? (short)0 : application.CommonApplicationType.AccountType);
			if (result.IsSuccess) result = CloseModalView("OnCloseAndReload", true);
			return result;
		}

		/// <summary>
		/// OK, the contact of the primary applicant changes (with billing, a holder's account
		/// follows it).
		/// </summary>
		protected Result OnCheckApplicantOk(ICommonApplication application, ICommonApplicant applicant, short accountType)
		{
			if (application == null || applicant == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant in CompList.");
			if (HasCDRBillingLicense && applicant.IsRespAccountHolder) return CDRUtils.SetRespAccountHolder(application, applicant, accountType);
			return Result.Success;
		}

		/// <summary>OK on the change of applicant page: the applicant is saved with its new contact.</summary>
		protected Result CheckApplicantOkHandler()
		{
			ICommonApplication application = Application;
			Result result = OnCheckApplicantOk(application, Applicant, application == null ? (short)0 : application.CommonApplicationType.AccountType);
			if (result.IsSuccess) result = CloseModalView("OnCloseAndReload", true);
			return result;
		}

		/// <summary>The change of applicant page's OK.</summary>
		public virtual Result OnCheckApplicantOk()
		{
			return CheckApplicantOkHandler();
		}

		/// <summary>The change of applicant page's Cancel.</summary>
		public virtual Result OnCheckApplicantCancel()
		{
			return OnCheckApplicantCancel(Applicant);
		}

		/// <summary>
		/// Cancel, the contact does not change: the applicant has its saved contact again, and the
		/// confirmation page closes.
		/// </summary>
		protected Result OnCheckApplicantCancel(ICommonApplicant applicant)
		{
			if (applicant != null && applicant.Key > 1)
			{
				try
				{
					ComponentMeta meta = ComponentMeta.For(applicant.GetType());
					object stored = Database.Scalar("SELECT contactkey FROM " + meta.Table + " WHERE " + meta.KeyColumn + " = @p0", applicant.Key);
					if (stored != null && !(stored is DBNull)) applicant.Contact.ContactKey = Converter.CastToInt(stored);
				}
				catch (Exception ex)
				{
					return Result.FromException(ex);
				}
			}
			return CloseAndCancel();
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the applicant on its saved application in one transaction: as a new row (a key of
		/// 1 or less) or as the changes of its row. A primary applicant is the only one of the
		/// application, and so is a responsible account holder: the others lose the mark. A failure
		/// is shown and nothing is saved.
		/// </summary>
		protected Result AddOrUpdateContactLinkInformation()
		{
			ICommonApplication application = Application;
			ICommonApplicant applicant = Applicant;
			if (application == null || applicant == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant in CompList.");
			if (application.Key <= 1) return new Result(this, 2010, ResultSeverity.Error, "The application has no key.");
			applicant.CommonApplication = application;
			Result result = application.BeginTransaction(m_TRANSACTION);
			if (result.HasFailed) return result;
			try
			{
				if (applicant.IsPrimary) result += ClearOthers(application, applicant, "isprimaryapplicant");
				if (result.IsSuccess && applicant.IsRespAccountHolder) result += ClearOthers(application, applicant, "isrespaccountholder");
				if (result.IsSuccess) result += SaveApplicant(applicant);
				if (result.IsSuccess) result += application.CommitTransaction(m_TRANSACTION);
				else application.RollBackTransaction(m_TRANSACTION);
			}
			catch (Exception ex)
			{
				application.RollBackTransaction(m_TRANSACTION);
				result = Result.FromException(ex);
			}
			if (result.IsSuccess)
			{
				foreach (object item in application.ContactLinks)
				{
					ICommonApplicant other = item as ICommonApplicant;
					if (other == null || CDRUtils.IsSameApplicant(other, applicant)) continue;
					if (applicant.IsPrimary) other.IsPrimary = false;
					if (applicant.IsRespAccountHolder) other.IsRespAccountHolder = false;
				}
			}
			else
			{
				OpenMessageBox(GetValidationMessage(application, result));
			}
			return result;
		}

		private static Result SaveApplicant(ICommonApplicant applicant)
		{
			Welririx.CDR.Project.IApplicant projectApplicant = applicant as Welririx.CDR.Project.IApplicant;
			if (projectApplicant != null)
			{
				return applicant.Key > 1 ? projectApplicant.UpdateApplicant() : projectApplicant.AddApplicant();
			}
			BusinessComponent component = applicant as BusinessComponent;
			if (component == null) return Result.NoDataFound;
			return applicant.Key > 1 ? component.UpdateRow() : component.AddRow();
		}

		/// <summary>Takes a mark (a column of the applicants' table) off the application's other applicants.</summary>
		private static Result ClearOthers(ICommonApplication application, ICommonApplicant applicant, string column)
		{
			ComponentMeta meta = ComponentMeta.For(applicant.GetType());
			string parentColumn = CDRUtils.ApplicationColumn(meta, application);
			if (parentColumn == null) return Result.NoDataFound;
			Database.Execute("UPDATE " + meta.Table + " SET " + column + " = false WHERE " + parentColumn + " = @p0 AND " + meta.KeyColumn + " <> @p1",
				new object[] { application.Key, applicant.Key });
			return Result.Success;
		}

		/// <summary>
		/// Saves the applicant entered (edit: the changes of one of the application's applicants)
		/// and hands it to the parent (SetParentValues) as the applet closes. On a saved application
		/// it is saved at once; on one being started it is kept with the application's applicants
		/// (a new one with the next key free), as the other applicants' marks follow it.
		/// </summary>
		protected Result ApplicantEditSave(bool edit)
		{
			ICommonApplication application = Application;
			ICommonApplicant applicant = Applicant;
			if (application == null || applicant == null) return new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant in CompList.");
			Result result = Result.Success;
			if (application.Key > 1)
			{
				result = AddOrUpdateContactLinkInformation();
				if (result.HasFailed) return result;
			}
			IComponentCollection links = application.ContactLinks;
			ICommonApplicant kept = null;
			if (edit)
			{
				foreach (object item in links)
				{
					ICommonApplicant other = item as ICommonApplicant;
					if (other != null && CDRUtils.IsSameApplicant(other, applicant))
					{
						other.CopyFrom(applicant);
						kept = other;
						break;
					}
				}
			}
			if (kept == null)
			{
				if (applicant.Key <= 1) applicant.PrimaryKey = ((ComponentCollection)links).NextAvailableKey;
				links.Add(applicant);
				kept = applicant;
			}
			// The contact chosen is shown by its name.
			if (kept.Contact.ContactKey > 1 && !kept.Contact.IsLoaded) result += kept.Contact.LoadByKey();
			foreach (object item in links)
			{
				ICommonApplicant other = item as ICommonApplicant;
				if (other == null || ReferenceEquals(other, kept)) continue;
				if (kept.IsPrimary) other.IsPrimary = false;
				if (kept.IsRespAccountHolder) other.IsRespAccountHolder = false;
			}
			EventDelegate parentValues = SetParentValues;
			if (parentValues != null) result += parentValues(kept) ?? Result.Success;
			if (result.HasFailed) return result;
			return CloseModalView(true, kept);
		}
		#endregion

		#region Removing applicants
		/// <summary>
		/// Deletes the applicants of the rows selected in the grid from the database and from the
		/// collection, and shows the grid again. The primary applicant is not removed (code
		/// CannotDeletePrimaryApplicant): another applicant is made primary first.
		/// </summary>
		protected Result DeleteApplicants<T>(T applicants, string gridId) where T : IComponentCollection
		{
			GridState gs = GetControlValueContaining(gridId) as GridState;
			if (gs == null || applicants == null) return Result.NoDataFound;
			ArrayList keys = gs.DeletedKeys;
			if (keys.Count == 0)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected", new string[] { "Select a row from the grid." }));
				return Result.NoDataFound;
			}
			Result result = Result.Success;
			foreach (object key in keys)
			{
				int k = Converter.CastToInt(key);
				IComponent item = null;
				applicants.FindByKey(k, ref item);
				ICommonApplicant applicant = item as ICommonApplicant;
				if (applicant == null) continue;
				if (applicant.IsPrimary)
				{
					result += new Result(this, CannotDeletePrimaryApplicant, ResultSeverity.Error,
						LoadLocalString("CannotDeletePrimaryApplicant", new string[] { "The primary applicant cannot be removed: make another applicant primary first." }));
					continue;
				}
				Result deleted = BusinessComponent.DeleteByKey(applicant.GetType(), k);
				if (deleted.IsSuccess) applicants.RemoveByKey(k);
				result += deleted;
			}
			gs.Refresh(true);
			return result;
		}

		/// <summary>
		/// Removes the party of the applicant (the same contact in the same part) from each
		/// application of the keys. An application it is not an applicant of, or whose primary
		/// applicant it is, goes into the failed applications.
		/// </summary>
		protected Result RemoveApplicants<T>(ICommonApplicant applicant, ArrayList keys, IComponentCollection failedApplications) where T : class, ICommonApplication
		{
			Result result = Result.Success;
			if (applicant == null || keys == null) return Result.NoDataFound;
			foreach (object key in keys)
			{
				T application = (T)ServerApplication.NewComponent(typeof(T), CurrentUser);
				application.PrimaryKey = key;
				Result loaded = application.LoadByKey();
				if (loaded.HasFailed || loaded.IsNoDataFound)
				{
					failedApplications.Add(application);
					continue;
				}
				bool removed = false, refused = false;
				foreach (object item in new ArrayList((ICollection)application.ContactLinks))
				{
					ICommonApplicant other = item as ICommonApplicant;
					if (other == null || other.Contact.ContactKey <= 1 || !other.CompareApplicant(applicant)) continue;
					if (other.IsPrimary)
					{
						refused = true;
						continue;
					}
					Result deleted = BusinessComponent.DeleteByKey(other.GetType(), other.Key);
					if (deleted.IsSuccess) removed = true;
					else result = deleted;
				}
				if (!removed || refused) failedApplications.Add(application);
			}
			return result;
		}
		#endregion
	}
}
