/*
 * Drives a modal dialog that adds, edits or views a project model option. InitView registers the
 * option, and when given the sibling options, as components, and saves a read-only flag that
 * PageUrl reads to pick the editable page or the link page. In add mode InitView first gives the
 * option one characteristic for each characteristic type of its application's group.
 * SaveOptionData checks the title, then either passes a new option to the parent applet's
 * AddOptionModel event or updates an existing one inside a transaction, and closes the window only
 * on success. The Next and Previous handlers reload the sibling list through the base model and
 * swap the shown option for its neighbour.
 */
using System;
using System.Collections;
using System.Web;
using System.Resources;
using System.Collections.Generic;

using Welririx.UI.Web;
using Welririx.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Utilities;
using Welririx.AppConfig;
using Welririx.Address;
using Welririx.Utility.SearchForm;
using Welririx.Search;



namespace Welririx.CDR.Project
{
	/// <summary>
	/// Applet that manages ProjApplicationOptionApplet
	/// </summary>
	public class ProjApplicationOptionApplet : ChildVisualApplet
	{
		#region Constructors
		#endregion

		#region Constants for Drill-Down Definexml
		/// <summary>
		/// Control IDs from the drill-down definition.
		/// </summary>
		private const string NextButtonID									= "NextButton";
		private const string OptionsGridID									= "OptionsGrid";
		private const string PreviousButtonID								= "PreviousButton";
		
		private const string SaveButtonID    	  							= "SaveButton";
		#endregion

		#region Constants for Drill-Down State Management

		/// <summary>
		/// Component and state keys: OptionID holds the option being edited, Options the sibling
		/// collection used for the duplicate-title check, and IsReadOnly chooses the page in
		/// PageUrl.
		/// </summary>
		private const string OptionID										= "Option";
		private const string Options										    = "Options";
		private const string IsAddDialogSVID								= "IsAddDialog";
		private const string IsReadOnly								        = "IsReadOnly";
		
		/// <summary>
		/// Class names passed to ServerApplication.NewComponent to create business components by
		/// name.
		/// </summary>
		private const string ModelCharacteristicTypeCollectionClass = "Welririx.CDR.Project.ModelCharacteristicTypeCollection";
		private const string ProjectModelCharacteristicClass = "Welririx.CDR.Project.ProjectModelCharacteristic";
		private const string ProjectModelClass								= "Welririx.CDR.Project.ProjectModel";
		
		/// <summary>
		/// Width and height passed to OpenModalWindow by both InitView overloads.
		/// </summary>
		private const int WindowHeight										= 600;
		private const int WindowWidth										= 640;

		/// <summary>
		/// The editable page and the read-only link page; PageUrl returns one of them under
		/// PagePath.
		/// </summary>
		private const string ProjApplOptionPage			= "ProjApplicationOptionPage.aspx";
		private const string ProjApplOptionLinkPage		= "ProjApplicationOptionLinkPage.aspx";

		private const string SaveButtonRule						= "SaveOptionData";

		/// <summary>
		/// Resource key for the save button caption; LocalizePageStrings also uses it as the
		/// starting fallback text.
		/// </summary>
		private const string SaveButtonTextID						= "SaveButtonText";
		#endregion

		#region Member Variables
		/// <summary>
		/// True while the dialog adds a new option. SaveStateSettings stores it under
		/// IsAddDialogSVID and RetrieveStateSettings reads it back, so it lasts across requests and
		/// makes SaveOptionData raise AddOptionModel instead of updating.
		/// </summary>
		private bool isAddDialog;
		#endregion

		#region Overriden Properties

		/// <summary>
		/// A missing flag gives the editable page. This happens before InitView stores the flag or
		/// after CleanUpStateSettings clears it. A false flag also gives the editable page, and
		/// only true gives the link page.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				if (this.GetStateValue(IsReadOnly) == null)
				{
					return PagePath + "/" + ProjApplOptionPage;
				}
				else
				{
					if ((bool) this.GetStateValue(IsReadOnly))
					{
						return PagePath + "/" + ProjApplOptionLinkPage;
					}
					else
					{
						return PagePath + "/" + ProjApplOptionPage;
					}
				}
			}
		}

		#endregion

		#region Drill-Down/Other methods
		/// <summary>
		/// In add mode the option is typed as Option and gets one characteristic per type loaded
		/// for its application's group, each loaded by key and given a temporary key counting up
		/// from 2; three types get keys 2, 3 and 4. All step results are added into the returned
		/// Result, and the window is opened whatever they were.
		/// </summary>
		public Result	InitView(bool isAddDialog, bool isReadOnly, IProjectModel modelOption, IProjectModelCollection	options)
		{
			Result result = Result.Success;
			this.isAddDialog = isAddDialog;
			// Saved before PageUrl is read when the window opens, so the page matches this call's
			// flag.
			SaveStateValue(IsReadOnly, isReadOnly);
			if (isAddDialog)
			{
				modelOption.ModelType = ModelType.Option;
				IModelCharacteristicTypeCollection modelCharacteristics = (IModelCharacteristicTypeCollection) ServerApplication.NewComponent(ModelCharacteristicTypeCollectionClass, null, base.CurrentUser);
				modelCharacteristics.ModelHomeCharacteristicGroup = (modelOption.ProjectApplication.ModelCharacteristicGroup as IComponentCode).Code;
				result += modelCharacteristics.LoadByModelType(false);
				int projectModelCharTempKeyValue = 2;//for temporary primary key values for the project model characteristics reset by database on Update
				foreach (IModelCharacteristicType characteristic in modelCharacteristics)
				{
					IProjectModelCharacteristic projectModelCharacteristic = (IProjectModelCharacteristic) ServerApplication.NewComponent(ProjectModelCharacteristicClass, null, base.CurrentUser);
					((IModelCharacteristicType)(projectModelCharacteristic.ModelCharacteristicType)).ModelCharacteristicTypeKey = ((IModelCharacteristicType)characteristic).ModelCharacteristicTypeKey;
					(projectModelCharacteristic.ModelCharacteristicType as IComponent).LoadByKey();
					result += modelOption.ProjectModelCharacteristics.Add(projectModelCharacteristic);
					projectModelCharacteristic.ProjectModelCharacteristicKey = projectModelCharTempKeyValue;
					projectModelCharTempKeyValue ++;
				}
			}
			// Registered under the IDs that SaveOptionData and the navigation handlers read back
			// from CompList.
			AddComponent(modelOption, OptionID);
			AddComponent(options, Options);
			result += OpenModalWindow(this.PageUrl, WindowWidth, WindowHeight, "Model Option");
			return result;
		}

		/// <summary>
		/// Read-only entry point: storing true makes PageUrl return the link page, and no sibling
		/// collection is registered under Options.
		/// </summary>
		public Result InitView(IProjectModel modelOption)
		{
			Result result = Result.Success;
			isAddDialog = false;
			SaveStateValue(IsReadOnly, true);
			AddComponent(modelOption, OptionID);
			result += OpenModalWindow(this.PageUrl, WindowWidth, WindowHeight, "Model Option");
			return result;
		}
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// Runs the base defaults, clears every component from CompList, then runs the base
		/// defaults again; each later step runs only if the one before it succeeded.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues ();
			if (result.IsSuccess)
			{
				base.CompList.Clear();
			}

			if (result.IsSuccess)
			{
				result = base.SetDefaultValues ();
			}
			return result;
		}

		/// <summary>
		/// Binds the editable page to a ProjectModel component held under OptionID.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(ProjApplOptionPage, ProjectModelClass, OptionID));
			return Result.Success;
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			if (result.IsSuccess)
			{
				// Unboxing to bool needs the flag that SaveStateSettings stored; a missing value
				// makes this cast throw.
				isAddDialog = (bool) this.GetStateValue(IsAddDialogSVID);
			}
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
			this.SaveStateValue(IsAddDialogSVID, isAddDialog);
		}

		/// <summary>
		/// Clears both flags so the next InitView starts fresh; until it runs, PageUrl returns the
		/// editable page.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue(IsAddDialogSVID);
			this.ClearStateValue(IsReadOnly);
		}
		#endregion
		/// <summary>
		/// A title that is empty or a single space gives warning 4274999. Otherwise, a title equal
		/// to any title in the Options collection gives warning 4274998 and stops the scan. After
		/// these checks, add mode hands the option to the parent applet, and edit mode reloads a
		/// copy to decide how to save it.
		/// </summary>
		public Result SaveOptionData()
		{
			Result result = Result.Success;
			IProjectModel modelOption = (IProjectModel) CompList.GetByID(OptionID);
			if (modelOption.ModelTitle.Length == 0 || modelOption.ModelTitle.CompareTo(" ") == 0)
			{
				result += new Result(4274999L, ResultSeverity.Warning, "Must provide a Model Option title");
			}
			else if (modelOption != null)
			{
				//Check for Option titles the same as the one being Added. (Duplication Checking)
				IProjectModelCollection optionsCollection = (IProjectModelCollection) CompList.GetByID(Options);
				foreach (IProjectModel checkExists in optionsCollection)
				{
					if (modelOption.ModelTitle.CompareTo(checkExists.ModelTitle) == 0)
					{
						result += new Result(4274998L, ResultSeverity.Warning, "This Option title already exists");
						break;
					}
				}
			}

			if (result.IsSuccess)
			{
				if (isAddDialog)
				{
					// The VisualContext names the parent applet by its AppletID and Moniker, so
					// that applet handles the new option.
					result = CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, ParentDelegate.AppletID, ParentDelegate.Moniker, null,null), "AddOptionModel", null, modelOption);
				}
				else
				{
					// A separate instance is copied and loaded, so the option in CompList keeps
					// the user's edits.
					IProjectModel	modelToBeChecked =    (IProjectModel) ServerApplication.NewComponent(ProjectModelClass, null, CurrentUser);

					if (modelToBeChecked != null)
					{
						result += modelToBeChecked.CopyFrom(modelOption);
						result += modelToBeChecked.Load();
						//The Load fails if the Sequence changed from the passed in Sequence value.
						if (result.IsSuccess && (result.IsNoDataFound))//This means that the Sequence CHANGED
						{
							//Sequence will be changed so save only with local Application
							result = CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, ParentDelegate.AppletID, ParentDelegate.Moniker, null,null), "UpdateOptionModel", null, modelOption);
						}
						else
						{
							// Characteristics are updated one at a time, then the option itself.
							// The first failing characteristic update is rolled back and stops the
							// loop. A failed option update rolls back UpdateOption, and a
							// successful one commits it.
							result += modelOption.BeginTransaction("UpdateOption");
							if (result.IsSuccess)
							{
								foreach(IProjectModelCharacteristic charObj in modelOption.ProjectModelCharacteristics)
								{
									if (result.IsSuccess)
									{
										result = charObj.Update();
										if (!result.IsSuccess)
										{
											// The rollback's result is added to the failure, so
											// result stays unsuccessful and the dialog stays open.
											result += charObj.RollBackTransaction();
											break;
										}
									}
								}
								if (result.IsSuccess)
								{
									result = modelOption.Update();
									if (result.IsSuccess)
									{
										result = modelOption.CommitTransaction("UpdateOption");
									}
									else
									{
										result += modelOption.RollBackTransaction("UpdateOption");
									}
								}
							}
						}
					}
				}
			}
			// Any warning or failure from checking or saving keeps the dialog open so the user can
			// correct it.
			if (result.IsSuccess)
			{
				result += CloseModalView(true);
			}
			return result;
		}

		/// <summary>
		/// Models sharing the current option's base model are loaded and copied into a list, and
		/// the current key is searched for. If another model follows, the same option component is
		/// rekeyed to it, reloaded, and the characteristics grid state is cleared. For example,
		/// with keys 10, 11 and 12, current key 11 moves to 12, and current key 12 shows the
		/// last-record message.
		/// </summary>
		public Result OptionNextButtonClicked()
		{
			Result result = Result.Success;
			IProjectModel modelOption = (IProjectModel) CompList.GetByID(OptionID);
			IProjectModelCollection options = (IProjectModelCollection) ServerApplication.NewComponent("Welririx.CDR.Project.ProjectModelCollection", null, CurrentUser);
			IProjectModelCollection modelOptionCollection =    (IProjectModelCollection) ServerApplication.NewComponent("Welririx.CDR.Project.ProjectModelCollection", null, CurrentUser);

			if (modelOption != null && modelOptionCollection != null)
			{
				// Siblings come from the base model's key, not from the Options collection stored
				// by InitView.
				modelOptionCollection.BaseModel = modelOption.BaseModel.ProjectModelKey;
				modelOptionCollection.Load();
				foreach (IProjectModel rec in modelOptionCollection)
				{
					options.Add(rec);
				}            
				if (((ICollection)options).Count > 0)
				{
					int ctr;
					for (ctr = 0; ctr < ((ICollection)options).Count; ctr++)
					{
						if ((((IProjectModel)options[ctr]).ProjectModelKey == modelOption.ProjectModelKey))
						{
							if (ctr+1 < ((ICollection)options).Count)
							{
								// The component under OptionID is changed in place, so later
								// handlers and the save work on the neighbour.
								modelOption.ProjectModelKey = ((IProjectModel)options[ctr+1]).ProjectModelKey;
								modelOption.LoadByKey();
								GridState characteristicsGrid = GetControlValueContaining("OptCharacteristicsGrid") as GridState;
								if (characteristicsGrid == null)
									break;
								characteristicsGrid.ClearData();
								break;
							}
							else
							{
								OpenMessageBox("LastRecord - No Next Option");
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Mirrors OptionNextButtonClicked but moves to the preceding key; with keys 10, 11 and 12,
		/// current key 10 shows the first-record message.
		/// </summary>
		public Result OptionPreviousButtonClicked()
		{
			Result result = Result.Success;
			IProjectModel modelOption = (IProjectModel) CompList.GetByID(OptionID);
			IProjectModelCollection options = (IProjectModelCollection) ServerApplication.NewComponent("Welririx.CDR.Project.ProjectModelCollection", null, CurrentUser);
			IProjectModelCollection modelOptionCollection =    (IProjectModelCollection) ServerApplication.NewComponent("Welririx.CDR.Project.ProjectModelCollection", null, CurrentUser);

			if (modelOption != null && options != null)
			{
				modelOptionCollection.BaseModel = modelOption.BaseModel.ProjectModelKey;
				modelOptionCollection.Load();
				foreach (IProjectModel rec in modelOptionCollection)
				{
					options.Add(rec);
				}            
				if (((ICollection)options).Count > 0)
				{
					int ctr;
					for (ctr = 0; ctr < ((ICollection)options).Count  ; ctr ++)
					{
						if ((((IProjectModel)options[ctr]).ProjectModelKey == modelOption.ProjectModelKey))
						{
							if (ctr > 0)
							{
								modelOption.ProjectModelKey = ((IProjectModel)options[ctr-1]).ProjectModelKey;
								modelOption.LoadByKey();
								GridState characteristicsGrid = GetControlValueContaining("OptCharacteristicsGrid") as GridState;
								if (characteristicsGrid == null)
									break;
								characteristicsGrid.ClearData();
								break;
							}
							else
							{
								OpenMessageBox("First Record - No Previous Option");
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Finds the save button on the navigation bar and sets its caption. The text starts as the
		/// resource key and is passed by ref, so LoadLocalString may replace it with the localized
		/// string. A null page is skipped.
		/// </summary>
		private Result LocalizePageStrings(ProjApplicationOptionPage optionPage)
		{
			Result result = Result.Success;
			if (optionPage != null)
			{
				string fallback = null;
				Button	button;
				NavigationBar bar = optionPage.nbProjApplOptPgViewer;
				button = (Button)bar.FindControl(SaveButtonID);
				fallback = SaveButtonTextID;
				result += LoadLocalString(ref fallback, SaveButtonTextID);
				button.Text = fallback;
			}
			return result;
		}
	}
}
