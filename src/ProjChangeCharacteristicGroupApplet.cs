/*
 * Runs a modal dialog that changes the characteristic group of one project application. InitView
 * stores the application key, loads the project application component, registers it in CompList
 * under ProjectApplicationID and opens the page in a modal window. The key is saved to state and
 * read back between requests. InitialLoad fetches the same component to label the edit box; when
 * the application refuses the change, it disables the save button and edit box and shows a
 * localized error. SaveData updates the component inside a transaction and closes the dialog only
 * when every step succeeds.
 */
using System;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Utility;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.CDR.Code;
using Welririx.Licensing;
using Welririx.Location;
using Welririx.Log;
using Welririx.Resources;
using Welririx.Services;
using Welririx.Workflow;

namespace Welririx.CDR.Project
{
	public class ProjChangeCharacteristicGroupApplet : ChildVisualApplet 
	{
		#region Fields
		
		//Constants
		private const string ProjectApplicationClass = "Welririx.CDR.Project.ProjectApplication";
		/// <summary>
		/// CompList ID of the loaded project application; InitView adds it, and InitialLoad and
		/// SaveData fetch it back by this ID.
		/// </summary>
		private const string ProjectApplicationID = "ProjectApplication";

		private const string CharacteristicGroupEditBoxID = "CharacteristicGroupEditBox";
		private const string NavigationBarID = "NavigationBar";
		private const string SaveButtonID = "SaveButton";
		private const string CharacteristicGroupEditBoxLabelID = "CharacteristicGroupEditBoxLabel";
		private const string DialogTitleID = "DialogTitle";
		private const string ErrorMessageLabelID = "ErrorMessageLabel";
		private const string UnableToChangeCharGroupErrorTextID = "UnableToChangeCharGroupErrorText";

		/// <summary>
		/// Width and height passed to OpenModalWindow in InitView.
		/// </summary>
		private const int WindowWidth = 450;
		private const int WindowHeight = 200;
		/// <summary>
		/// State key under which projectApplicationKey is saved and restored between requests.
		/// </summary>
		private const string ProjectApplicationKeySVID = "ProjectApplicationKey";
		private const string ProjChangeCharacteristicGroupPage	= "ProjChangeCharacteristicGroupPage.aspx";
		private const int NullPrimaryKey = 1;

		//Variables
		private int projectApplicationKey=-1;

		#endregion

		#region Constructors

		public ProjChangeCharacteristicGroupApplet()
		{
		}
		
		#endregion Constructors

		#region Independent public methods
		/// <summary>
		/// Each step's Result is added into res, so a failed load still goes on to open the window,
		/// and the combined result reports the failure.
		/// </summary>
		public Result InitView(int projectApplicationKey)
		{
			Result res = Result.Success;

			this.projectApplicationKey = projectApplicationKey;

			IProjectApplication projectApplication = (IProjectApplication)ServerApplication.NewComponent(ProjectApplicationClass, null, this.CurrentUser);

			projectApplication.PrimaryKey = projectApplicationKey;	
			res += projectApplication.LoadByKey();

			AddComponent((IComponent)projectApplication, ProjectApplicationID); 

			string dialogTitle = null;
			dialogTitle = DialogTitleID;

			// The resource ID doubles as the default text: LoadLocalString receives it by ref and
			// replaces it with the localized string.
			res += LoadLocalString(ref dialogTitle, DialogTitleID);
			res += OpenModalWindow(PageUrl, WindowWidth, WindowHeight, dialogTitle);

			return res;
		}
		
		protected override string PageUrl
		{
			get
			{
				// For example, a PagePath of /CDR/Project gives
				// /CDR/Project/ProjChangeCharacteristicGroupPage.aspx.
				return PagePath + "/" + ProjChangeCharacteristicGroupPage;
			}
		}
		protected override Result InitialLoad()
		{
			// Stops before touching the page or the components if the base load failed.
			Result result = base.InitialLoad ();
			if(result.HasFailed) 
				return result;

			// The page's internal properties expose the edit box, navigation bar and error label
			// that this method changes.
			ProjChangeCharacteristicGroupPage localPage = Page as ProjChangeCharacteristicGroupPage;

			string localStr = CharacteristicGroupEditBoxLabelID;
			result += LoadLocalString(ref localStr, CharacteristicGroupEditBoxLabelID);
			localPage.CharacteristicGroupEditBoxControl.LabelText = localStr;
            
			// Retrieves the component that InitView added, so InitView must have run earlier in
			// the dialog's lifetime.
			IProjectApplication projectApplication = CompList.GetByID(ProjectApplicationID) as IProjectApplication;

			// When the application refuses the change, the dialog stays open read-only: save and
			// edit are disabled and the localized reason is shown.
			if(!projectApplication.CanChangeCharacteristicsGroup())
			{
				((Welririx.UI.Web.Controls.Button)localPage.NavBar.FindControl(SaveButtonID)).Enabled = false;
				localPage.CharacteristicGroupEditBoxControl.Enabled = false;

				string errorTextStr = UnableToChangeCharGroupErrorTextID;
				result += LoadLocalString(ref errorTextStr, UnableToChangeCharGroupErrorTextID);
				localPage.ErrorMessageLabelControl.Text = errorTextStr;
			}

			return result;
		}
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			// Runs the base defaults, empties CompList, then runs the base defaults a second time;
			// each later step runs only if the one before succeeded.
			result = base.SetDefaultValues();
			if(result.IsSuccess)
			{
				CompList.Clear();
			}
			if(result.IsSuccess)
			{
				result = base.SetDefaultValues();
			}

			return result;
		}
		#endregion

		#region Map object handling
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();

			// Maps the page to the project application class and its CompList ID.
			BusObjColl.Add(new BusObjPageItem(ProjChangeCharacteristicGroupPage, ProjChangeCharacteristicGroupApplet.ProjectApplicationClass, ProjChangeCharacteristicGroupApplet.ProjectApplicationID));
		
			return Result.Success;
		}
		#endregion

		#region State Settings

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			
			// The key is read only after the base restore succeeds; the int cast expects
			// SaveStateSettings to have stored it.
			if(result.IsSuccess)
				projectApplicationKey = (int)GetStateValue(ProjectApplicationKeySVID);

			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			SaveStateValue(ProjectApplicationKeySVID,projectApplicationKey);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(ProjectApplicationKeySVID);
		}
		#endregion

		#region Button Event handlers
		public Result SaveData()
		{
			Result res = Result.Success;
			// When page validation fails, nothing is saved and Success is returned.
			if(ValidatePageControls())
			{
				IProjectApplication projectApplication = CompList.GetByID(ProjectApplicationID) as IProjectApplication;
				res += projectApplication.BeginTransaction();

				try
				{
					res += projectApplication.Update();

					// Commits only if Update succeeded and rolls back otherwise, so a failed
					// update leaves no partial change.
					if(res.IsSuccess)
						res += projectApplication.CommitTransaction();
					else
						res += projectApplication.RollBackTransaction();

				}
				catch(Exception ex)
				{
					// On an exception the transaction is rolled back and an error box is shown;
					// the dialog stays open.
					res += projectApplication.RollBackTransaction();
					OpenErrorBox(ex);
					return res;
				}

				// Closes the dialog with true only after a successful commit.
				if(res.IsSuccess)
					res += CloseModalView(true);
			}

			return res;
		}
		#endregion
	}
}
