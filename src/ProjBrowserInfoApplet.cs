using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.BusinessRules;
using Welririx.CDR;
using Welririx.Property;
using Welririx.UI.ServerControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// This Applet defines the event sequence for the Browser Details Page of 
	/// CDR Project.
	/// License products required:  None.
	/// </summary>
	public class ProjBrowserInfoApplet: BrowserDetailApplet
	{
        /// <summary>
        /// Holds the parsed key from InitViewEx; it becomes the primary key only after the project
        /// application loads.
        /// </summary>
        private int appKey;

        /// <summary>
        /// Computed once from the loaded project application and cached in state; with no
        /// application it returns false and caches nothing.
        /// </summary>
        protected bool ApplViewRights
        {
            get
            {
                if (GetStateValue("ApplViewRights") == null)
                {
                    IProjectApplication o_app = (IProjectApplication)this.CompList.GetByID("ProjectApplication");
                    if (o_app != null)
                    {
                        // The user needs view rights for both the application type and the
                        // application's current status code.
                        bool rights = this.CurrentUser.HaveAccRight("CDR/Project/Application Types/" + o_app.ApplicationType.ApplicationType + "/Application/View Application/View Application", "CDR/Project/Status Codes/Application/View Application/View/Status/" + o_app.ProjectApplicationStatus.Code);
                        this.SaveStateValue("ApplViewRights", rights);
                        return rights;
                    }
                    else
                        return false;
                }
                else
                    return (bool)GetStateValue("ApplViewRights");
            }
        }

		/// <summary>
		/// Users without view rights get a blank control instead of the details.
		/// </summary>
		protected override string PageUrl 
		{
			get 
			{
                if (this.ApplViewRights)
                    return this.PagePath + "/ProjBrowserInfo.ascx";
                else
                    return this.PagePath + "/ProjBrowserInfoBlank.ascx";
            }
        }

		/// <summary>
		/// Adds the project application component.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result oResult = base.SetDefaultValues ();
			this.CompList.Add(this.NewComponent ("Welririx.CDR.Project.ProjectApplication"), "ProjectApplication");			
			return oResult;
		}

		/// <summary>
		/// Retrieves the state settings.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{

			Result oResult = base.RetrieveStateSettings();

			return oResult;
		}

		/// <summary>
		/// Called when the applet goes out of contexts.
		/// </summary>
		/// <param name="final"></param> Foldered view, do not remove from memory
		protected override void SaveStateSettings(bool final)
		{	
			base.SaveStateSettings(final);	
		}

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("ApplViewRights");
        }

		/// <summary>
		/// Loads the project application for the given key and shows its details.
		/// </summary>
		/// <param name="key"></param> Applicant or project application key
		/// <param name="id"></param> Type
		/// <param name="action"></param> "0" when the key is an applicant key
		public Result InitViewEx(object key, string id, string action)  
		{
			Result result = Result.Success;
			// Check Key type before judging it.
			if(key != null){
				if(key is string){
					// int.Parse throws on text that is not a whole number.
					appKey = int.Parse((string)key);
				}else if(key is int){
					appKey = (int)key;
				}else{
					OpenMessageBox("Check the key's type.");
					result = Result.NoDataFound;
					return result;
				}

				IApplicant oApplicant = (IApplicant) NewComponent("Welririx.CDR.Project.Applicant", CurrentUser);
				// With action "0" the key is an applicant key, so the applicant is loaded to find
				// its project application key.
				if (action == "0")
				{
					oApplicant.ApplicantKey = appKey;
					result = oApplicant.LoadByKey();
				}
				// Code 100 is treated as no row found, so a missing applicant or application
				// leaves the primary key unset or default.
				if (result.IsSuccess && result.Code != 100)
				{
					IProjectApplication o_app = (IProjectApplication)this.CompList.GetByID("ProjectApplication");
					result = o_app.Clear();
					if (result.IsSuccess)
					{
						if (action == "0")
						{
							o_app.ProjectApplicationKey = oApplicant.ProjectApplication.ProjectApplicationKey;
						}
						else
						{
							o_app.ProjectApplicationKey = appKey;
						}
						result = o_app.LoadByKey();
					}

					if (result.IsSuccess && result.Code != 100)
					{
						// The primary key is set to appKey even when it was an applicant key.
						base.PrimaryKey = appKey;
					}
					else
					{
						base.PrimaryKey = Database.m_iDEFAULT_KEY;
					}
				}
			}
			if(result.IsSuccess){
				result =  base.InitViewEx(key, id);
			}
			return result;
		}

		/// <summary>
		/// override for validation 
		/// </summary>
		/// <returns></returns>
		public override Result OnValidate()
		{
			Result oResult = Result.Success;
			return oResult;
		}
		/// <summary>
		/// Call project application
		/// </summary>
		/// <returns></returns>
		public Result OnProjectApplViewer()
		{
			Result result = Result.Success;
			IProjectApplication o_app = (IProjectApplication)this.CompList.GetByID("ProjectApplication");
			// ensure there is data in project
			if (o_app != null && o_app.ProjectApplicationKey > Database.m_iDEFAULT_KEY)
			{
				this.CallChildApplet("Welririx.CDR.Project.ProjApplicationViewerApplet", null, new object[]{o_app.ProjectApplicationKey});
			}
			return result;
		}
    }
}
