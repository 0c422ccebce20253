/*
 * Child applet that shows one project application's deposits in a modal window. SetDefaultValues
 * registers a new ProjectApplication component in CompList under the key m_Project, and InitView
 * fetches it by that key, loads it by the key it is given, then opens the page.
 */
using System;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.Core;

namespace Welririx.CDR.Project {
	public class ProjViewDepositsApplet : ChildVisualApplet {
		private const string m_Project = "ProjectApplication";

		public ProjViewDepositsApplet() {
		}

		public override Result InitView( object objKey ) {
			Result result = Result.Success;

			// Convert.ToInt32 takes a boxed int, a numeric string or another convertible value,
			// and turns a null key into 0.
			int objectKey = Convert.ToInt32(objKey);
			IProjectApplication ProjAppl = (IProjectApplication)CompList.GetByID(m_Project);
			ProjAppl.ProjectApplicationKey = objectKey;
			result = ProjAppl.LoadByKey();

			if (result.IsSuccess) {
				string title = "Deposits";
				// The title starts as "Deposits" and is passed by reference for LoadLocalString to
				// update; the window opens only if the combined result is still a success.
				result = result + LoadLocalString(ref title, "DepositTitle", new string[0]);
				if (result.IsSuccess) {
					result = OpenModalWindow(PageUrl, 750, 536, title);
				}
			}
			return result;
		}

		protected override Result SetDefaultValues() {

			Result result = Result.Success;
			result = base.SetDefaultValues();         //We call this to initialize our org level OwningOrg.Code within the overridden method.

			IProjectApplication ProjAppl = (IProjectApplication) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
			if (ProjAppl != null)
				CompList.Add((IComponent)ProjAppl, m_Project);

			return result;
		}

		protected override Result InitialLoad() {
			Result result = Result.Success;

			result += base.InitialLoad();

			return result;
		}

		protected override string PageUrl {
			get { return PagePath + "/ProjViewDeposits.aspx"; }
		}
	}
}
