namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Characteristics tab of the project application viewer. It declares no control fields, so its
	/// content comes entirely from its markup.
	/// </summary>
	public class ProjApplViewerCharacteristics : System.Web.UI.UserControl
	{
		#region Page_Load Event

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Init

		/// <summary>
		/// Setup page before load event.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{ 
			InitializeComponent(); 
			// The ID is fixed to the same value wherever this control is placed. It is assigned
			// before base.OnInit so it is already in effect while Init completes.
			this.ID = "BaseModelPage";
			base.OnInit(e); 
		}

		/// <summary>
		///		Use this function to initialize your events
		///		with the controller object, event handlers.
		///		This function is specific to the Page Designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
    }
}
