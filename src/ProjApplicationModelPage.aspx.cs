/*
 * Code-behind for the page that shows one project model with its characteristics grid, comments
 * and options grid. It names its driving applet through the Applet property and exposes its
 * controls through internal properties, which ProjApplicationModelApplet uses, for example, to
 * disable the title box in read-only mode.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Exceptions;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjApplicationModelPage - To view the Project Model with its characteristics and options.
    /// </summary>
    public class ProjApplicationModelPage : InfoViewerPage
    {
        /// <summary>
        /// Fields bound by id to the page's markup controls; the applet reaches the same controls
        /// either through FindControl or through the properties below.
        /// </summary>
        protected GroupBox CharacteristicsGroupBox;
        protected EditBox CharacteristicGroupEditBox;
        protected EditBox CharacteristicGroupDescriptionEditBox;
        protected Grid CharacteristicsGrid;
        protected GridColumn characteristicColumn;
        protected GridColumn projectModelCharacteristicKeyColumn;
        protected GroupBox gbModel;
        protected GroupBox CommentsGroupBox;
        protected HTMLComments HTMLComments;
        protected GroupBox OptionsGroupBox;
        protected Grid OptionsGrid;
        protected GridColumn optionModelNumberColumn;
        protected GridColumn optionCommentsColumn;
        protected EditBox ModelTitleEditBox;
        protected GridColumn optionModelTitleColumn;
        protected GridColumn valueColumn;

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
        }

        /// <summary>
        /// The Applet property is set three times: first here, then in InitializeComponent, which
        /// sets ProjApplicationModelApplet before base.OnInit runs, and last in Page_Load during
        /// the Load event, which sets ProjApplicationViewerApplet again.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Applet = "Welririx.CDR.Project.ProjApplicationModelApplet";
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #region Viewer Properties

        /// <summary>
        /// Returns the navigation bar of the page.
        /// </summary>
        internal NavigationBar nbProjApplModelViewer
        {
            // Looked up by id on each access, so it returns null if the page has no such control.
            get { return (NavigationBar)FindControl("nbProjApplModelViewer"); }
        }

        /// <summary>
        /// Unlike nbProjApplModelViewer, these return the bound fields directly.
        /// </summary>
        internal EditBox ModelTitleEditBoxControl
        {
            get { return ModelTitleEditBox; }
        }

        internal GroupBox CharacteristicsGroupBoxControl
        {
            get { return CharacteristicsGroupBox; }
        }

        internal EditBox CharacteristicGroupEditBoxControl
        {
            get { return CharacteristicGroupEditBox; }
        }

        internal EditBox CharacteristicGroupDescriptionEditBoxControl
        {
            get { return CharacteristicGroupDescriptionEditBox; }
        }

        internal Grid CharacteristicsGridControl
        {
            get { return CharacteristicsGrid; }
        }

        internal GridColumn CharacteristicGridColumn
        {
            get { return characteristicColumn; }
        }

        internal GridColumn ValueGridColumn
        {
            get { return valueColumn; }
        }

        internal Grid OptionsGridControl
        {
            get { return OptionsGrid; }
        }

        internal HTMLComments HTMLCommentsControl
        {
            get { return HTMLComments; }
        }

        #endregion
    }
}
