namespace Welririx.CDR.Project
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.Property;


	/// <summary>
	/// Project deatil edit applet
	/// </summary>
	public class AddressEditDetail : Page
	{
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        
        protected Welririx.UI.Web.Controls.MenuCommand menuView;
        
        protected Welririx.UI.Web.Controls.Button button1;
        
        /// <summary>
        /// Application type control for the service type appliable to this permit
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
        
        protected Welririx.UI.Web.Controls.MenuCommand mcSelectProperty;
        
        protected Welririx.UI.Web.Controls.MenuCommand mcShowVicinity;
        
        /// <summary>
        ///  Address control of the project application
        /// </summary>
        protected Welririx.Property.AddressControl uccProjApplicationAddress;
        
        /// <summary>
        /// Button control to access the start screen of Application processing
        /// </summary>
        protected Welririx.UI.Web.Controls.Button btnStartInfo;
        
        /// <summary>
        /// Site bind override 
        /// </summary>
        protected Welririx.UI.Web.Controls.UCCBindOverride uccProjAddrBindOverride;

        /// <summary>
        /// Grid of the addresses matching the site of the application.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
        
        protected Welririx.UI.Web.Controls.GroupBox gbAddress;
        
        /// <summary>
        /// Grid of the parcels matching the site.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gParcelsGrid;
        
        protected Welririx.UI.Web.Controls.GroupBox gbParcel;
        
        /// <summary>
        /// Control to display the project application address on GIS.
        /// </summary>
        protected Welririx.UI.Web.Controls.MapDrawer mdAddressGIS;

		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web Form Designer generated code
        /// <summary>
        /// Initialise header title and load events
        /// </summary>
        /// <param name="e">EventArgs <see cref="System.EventArgs"></param>
        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent sets HeaderTitle before the base init runs, so the title is in
            // place when the base page initialises.
            InitializeComponent();

            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			HeaderTitle = "Application Type and Site";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
   	}
}
