using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// US-only address lookup popup. Abstract, so only its markup-derived class is created.
	/// </summary>
	public abstract class ProjAddrPopupUSOnly : System.Web.UI.UserControl
	{
        /// <summary>
        /// EditBox for the Street Number of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebStNum;
        
        /// <summary>
        /// EditBox for the Street Name of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebStName;
        
        /// <summary>
        /// EditBox for the Suffix of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebSuffix;
        
        /// <summary>
        /// EditBox for the Street Sub of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebStSub;
        
        /// <summary>
        /// EditBox for the City of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebCity;
        
        /// <summary>
        /// EditBox for the State of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebState;
        
        /// <summary>
        /// EditBox for the US Zip of an address
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebZip;
        
        /// <summary>
        /// GroupBox container for the whole popup address
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        
		/// <summary>
		/// Grid containing Matching addresses for user
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid Grid1;

		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web Form Designer generated code
		/// <summary>
		/// Unlike the other controls, no Load handler is attached here, so Page_Load is never
		/// called.
		/// </summary>
		private void InitializeComponent()
		{}
		#endregion
	}
}
