/*
 * Code-behind for a user control that holds a search form for project applications. The form has
 * criteria edit boxes, drop-downs, a search grid with its columns, address containers, menu
 * commands and buttons. The class is abstract, so it can only be created through a derived class.
 * OnInit calls InitializeComponent, which sets the control ID and subscribes the empty Page_Load
 * handler, and then runs the base OnInit.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.AppConfig;
using Welririx.UI.Web.Controls;
using Welririx.Utility.SearchForm;
using Welririx.Utilities;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.BusinessComponentVersioning;


namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjApplicationsPopup.
	/// </summary>
	public abstract class ProjApplicationsPopup : System.Web.UI.UserControl
	{
		#region Object Instantiation

		/// <summary>
		/// Fields that ASP.NET binds to the markup controls with matching IDs; nothing in this
		/// class reads them.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebAPNo;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
		protected Welririx.UI.Web.Controls.GridColumn gcApplKey;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeSiteProperty;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicationInfo;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeStatus;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicant;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicants;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeStatusState;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.DropDownItem ddiApplicantTypeNone;
		protected Welririx.UI.Web.Controls.DropDownItem ddiCapacityNone;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
		protected Welririx.UI.Web.Controls.NavigationBar nbSearchProjAppl;
		protected Welririx.UI.Web.Controls.EditBox ebApplType;
		protected Welririx.UI.Web.Controls.EditBox ebWorkType;
		protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebProcessState;
		protected Welririx.UI.Web.Controls.DropDownItem ddiApplStatusStopWork;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.UserControlContainer uccPopupAddr;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.EditBox ebPhaseName;
		protected Welririx.UI.Web.Controls.EditBox ebApplStatus;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

		#endregion
		
		/// <summary>
		/// Empty handler, subscribed to Load in InitializeComponent.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the ID and the Load handler are in place
		/// first.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// A UserControl is a naming container, so this fixed ID becomes the prefix of its child
		/// controls' client IDs.
		/// </summary>
		private void InitializeComponent()
		{
			this.ID = "PopupProjApplications";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
