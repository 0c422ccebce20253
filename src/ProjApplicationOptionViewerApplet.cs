/*
 * Shows a project model option, found by key, on the editable option page with its inputs locked.
 * InitView turns the incoming key into an int, loads the ProjectModel and saves its application
 * type in state under AppType. It then registers the option under OptionID before calling the
 * parameterless InitView. InitialLoad disables the title box, grid editing and the HTML comments.
 * CleanUpStateSettings removes AppType.
 */
using System;
using System.Resources;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Address;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Applet that manages ProjApplicationOptionViewerApplet
	/// </summary>
	public class ProjApplicationOptionViewerApplet : InfoViewerApplet
	{
		int NullPrimaryKey = 1;
		#region Constructors
		#endregion

		#region Constants for Drill-Down Definexml
		private const string NextButtonID					= "NextButton";
		private const string OptionsGridID					= "OptionsGrid";

		private const string PreviousButtonID			    = "PreviousButton";

		#endregion

		#region Constants for Drill-Down State Management

		/// <summary>
		/// State key for the application type saved in InitView and cleared in
		/// CleanUpStateSettings.
		/// </summary>
		private const string	AppType				        = "AppType";
		private const string OptionID					    = "Option";

		/// <summary>
		/// Class names passed to ServerApplication.NewComponent.
		/// </summary>
		private const string ProjectModelCharacteristicClass = "Welririx.CDR.Project.ProjectModelCharacteristic";
		private const string ProjectModelClass			    = "Welririx.CDR.Project.ProjectModel";
		private const string ProjectModelCollectionClass	= "Welririx.CDR.Project.ProjectModelCollection";

		private const int WindowHeight						= 600;
		private const int WindowWidth						= 640;
		/// <summary>
		/// The viewer uses the same page as the editing dialog; InitialLoad locks its controls.
		/// </summary>
		private const string ProjApplOptionViewerPage		= "ProjApplicationOptionPage.aspx";

		#endregion

		#region Overridden Property
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/" + ProjApplOptionViewerPage;
			}
		}
		#endregion
		#region Drill-Down/Other methods

		/// <summary>
		/// For example, a key "42" given as a string, or given inside an array and freed by
		/// UnwrapArray, is parsed to 42. It is passed to InitInfoViewer and then used to load the
		/// option. A non-numeric string makes Int32.Parse throw FormatException, and a non-int
		/// value makes the (int) cast throw InvalidCastException.
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			objKey = UnwrapArray(objKey);
			if (objKey is string)
			{
				objKey = Int32.Parse(objKey as string);
			}

			result += InitInfoViewer(objKey, OptionID);

			int projectModelKey = (int)objKey;			
			IProjectModel option = (IProjectModel) ServerApplication.NewComponent(ProjectModelClass, null, base.CurrentUser);
			option.ProjectModelKey = projectModelKey;
			result += option.LoadByKey();
			SaveStateValue(AppType, option.ProjectApplication.ApplicationType.ApplicationType);
			AddComponent(option, OptionID);
			// Runs after the option is registered, so the view starts with it in place.
			result += this.InitView();
			return result;
		}
		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();
			
			// The as-cast gives null for any other page type, and the next line then throws; the
			// page must be a ProjApplicationOptionPage.
			ProjApplicationOptionPage optionViewerPage = VContext.Page as ProjApplicationOptionPage;
			//Prevent ModelTitle from being changeable.
			optionViewerPage.ModelTitleEditBoxControl.Enabled = false;

			//Cannot edit these Model Characteristics.
			optionViewerPage.CharacteristicsGridControl.CanEdit = false;
			
			//Make the Comments (HTML) un-editable
			optionViewerPage.HTMLCommentsControl.ReadOnly = true;
			optionViewerPage.HTMLCommentsControl.Enabled = false;

			// Returns success without changing the page.
			result += LocalizePageStrings(optionViewerPage);
			return result;
		}

		/// <summary>
		/// Runs the base defaults, clears CompList, then runs the base defaults again, each step
		/// only after a success.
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

		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(ProjApplOptionViewerPage, ProjectModelClass, OptionID));
			return Result.Success;
		}

		/// <summary>
		/// Nothing is added to the base state handling; AppType is saved directly in InitView.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue(AppType);
		}

		#endregion

		private Result LocalizePageStrings(ProjApplicationOptionPage optionViewerPage)
		{
			Result result = Result.Success;

			return result;
		}
	}
}
