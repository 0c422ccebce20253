/*
 * Code-behind for a user control whose only member is an empty Page_Load handler.
 */
namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using Welririx.UI.Web;

    public class ProjApplicationViewerDetailCommentsTab : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}
