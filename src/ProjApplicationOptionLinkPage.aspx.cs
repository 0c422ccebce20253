/*
 * Code-behind for the read-only page that shows a project model option, with its characteristic
 * group fields, characteristics grid, title and HTML comments. OnInit sets the Applet property to
 * the ProjApplicationViewerApplet class name. It then wires Page_Load through InitializeComponent
 * before base initialization runs. Page_Load assigns the same name again. Internal properties
 * expose the designer controls, and the navigation bar found by ID, to other code.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Utility;
using Welririx.Utilities;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.AppConfig;
using Welririx.Address;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Read-only page that shows a project model option.
	/// </summary>
	public class ProjApplicationOptionLinkPage : InfoViewerPage
	{
		#region Designer Generated Controls

		/// <summary>
		/// Designer fields that ASP.NET binds to the markup controls with matching IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox CharacteristicsGroupBox;
		protected Welririx.UI.Web.Controls.EditBox CharacteristicGroupEditBox;
		protected Welririx.UI.Web.Controls.EditBox CharacteristicGroupDescriptionEditBox;
		protected Welririx.UI.Web.Controls.Grid OptCharacteristicsGrid;
		protected Welririx.UI.Web.Controls.GridColumn characteristicColumn;
		protected Welririx.UI.Web.Controls.GridColumn projectModelCharacteristicKeyColumn;
		protected Welririx.UI.Web.Controls.GroupBox gbModel;
		protected Welririx.UI.Web.Controls.GroupBox CommentsGroupBox;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
		protected Welririx.UI.Web.Controls.EditBox ModelTitleEditBox;
		protected Welririx.UI.Web.Controls.EditBox ebModelTitle;
		protected Welririx.UI.Web.Controls.GridColumn valueColumn;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{		
			this.Applet = @"Welririx.CDR.Project.ProjApplicationViewerApplet";  
		}

		/// <summary>
		/// Sets the applet name and wires Page_Load before base.OnInit runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{		
			this.Applet = @"Welririx.CDR.Project.ProjApplicationViewerApplet";  
			InitializeComponent();
			base.OnInit (e);
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Called from OnInit; subscribes Page_Load to the Load event.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Public Properties (Controls)

		/// <summary>
		/// <para>Provides access to the child control <c>nbProjApplOptPgViewer</c> inside the document
		/// that can be referenced by scripts, code behind and applets</para>
		/// </summary>
		internal Welririx.UI.Web.Controls.NavigationBar nbProjApplOptPgViewer
		{
			// Looked up by ID on every access instead of being held in a field; FindControl
			// returns null when no control has this ID.
			get { return (Welririx.UI.Web.Controls.NavigationBar)this.FindControl("nbProjApplOptPgViewer"); } 
		}
		internal Welririx.UI.Web.Controls.EditBox ModelTitleEditBoxControl
		{
			get
			{
				return this.ModelTitleEditBox; 
			} 
		}
		internal Welririx.UI.Web.Controls.GroupBox CharacteristicsGroupBoxControl
		{
			get
			{
				return this.CharacteristicsGroupBox; 
			} 
		}
		internal Welririx.UI.Web.Controls.EditBox CharacteristicGroupEditBoxControl
		{
			get
			{
				return this.CharacteristicGroupEditBox; 
			} 
		}
		internal Welririx.UI.Web.Controls.EditBox CharacteristicGroupDescriptionEditBoxControl
		{
			get
			{
				return this.CharacteristicGroupDescriptionEditBox; 
			} 
		}
		internal Welririx.UI.Web.Controls.Grid CharacteristicsGridControl
		{
			get
			{
				return this.OptCharacteristicsGrid; 
			} 
		}
		/// <summary>
		/// CharacteristicGridColumn and ValueGridColumn expose two of the grid's declared columns;
		/// projectModelCharacteristicKeyColumn has no accessor.
		/// </summary>
		internal Welririx.UI.Web.Controls.GridColumn CharacteristicGridColumn
		{
			get
			{
				return this.characteristicColumn; 
			} 
		}
		internal Welririx.UI.Web.Controls.HTMLComments HTMLCommentsControl
		{
			get
			{
				return this.HTMLComments; 
			} 
		}
		internal Welririx.UI.Web.Controls.GridColumn ValueGridColumn
		{
			get
			{
				return this.valueColumn; 
			} 
		}
		#endregion
	}
}
