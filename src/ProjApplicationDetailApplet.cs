/*
 * Manages application detail types in windows. InitView takes either an ArrayList holding a detail
 * type collection and a new detail type, or the int key of an existing detail type. For a key it
 * reads the process manager tree's action node to find the application type, loads the collection
 * and the item, and opens a window. Both components sit in CompList under "DetailTypes" and
 * "DetailType", and the "IsNew" state value decides how save and cancel behave. A formula popup
 * child applet returns its choice through DetailConditionFormulaPopupClosed, and the source
 * control id travels through session.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using WelririxLog;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjApplicationDetailApplet.
	/// </summary>
	public class ProjApplicationDetailApplet : InfoViewerApplet
	{		
		private const string m_PROCESSMANAGER_TREE_ID = "trProcessManagerTree";
		private const string m_ProjDetail = "Detail";		
		private const string m_ProjDetails = "Details";

		private const string m_DETAILTYPECOLLECTION_ID = "DetailTypes";
		private const string m_DETAILTYPE_ID = "DetailType";

		/// <summary>
		/// State key whose bool value OnRecordResultCancel and OnSaveDetailType cast directly, so
		/// InitView must have saved it first.
		/// </summary>
		private const string m_IsNew = "IsNew";

		public ProjApplicationDetailApplet()
		{
		}

		/// <summary>
		/// Session key unique to this applet instance; it holds the id of the control that opened
		/// the formula popup until the popup's callback consumes it.
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return this.VContext.InstanceId + "_SOURCE";
			}
		}

		#region Override method RetrieveStateSettings
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();			

			return result;
		}
		#endregion

		#region Override method SaveStateSettings
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

		}
		#endregion

		#region Clean up saved state value
		/// <summary>
		/// Clears the IsNew flag and any pending popup source when the applet's saved state is
		/// cleaned up.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			
			this.ClearStateValue(m_IsNew);
			VContext.Session.Remove(this.SessionPopupSource);
		}
		#endregion

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{ 
				result = base.SetDefaultValues();

				if(this.CompList != null)
				{
					// CompList is emptied first, so the defaults hold only the "Detail" component.
					this.CompList.Clear();
				}

				IApplicationDetail comp = (IApplicationDetail) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ApplicationDetail", null, this.CurrentUser);
				if(comp != null)
				{
					this.CompList.Add(comp, m_ProjDetail);
				}
			}
			catch(Exception exception)
			{
				OpenErrorBox(exception);
			}
					
			return result;
		}

		/// <summary>
		/// Finds the first HtmlForm on the page stored in state as "DetailsPage" and searches it
		/// for a NavigationBar. It then queues a CmdSetInternalButtonDisabled for the bar's
		/// predefined Save button on "nbDetail", passing the flag through unchanged.
		/// </summary>
		private void DisableSaveButton(bool Enable)
		{
			System.Web.UI.Page pg = (System.Web.UI.Page)this.GetStateValue("DetailsPage");
			if(null != pg && pg.Controls.Count > 0)
			{
				NavigationBar nb;
				HtmlForm htmlForm = null;
				foreach(object o in pg.Controls)
				{
					htmlForm = o as HtmlForm;
					if(htmlForm != null)
						break;
				}

				if (htmlForm != null)
				{
					nb = findNavBar(htmlForm);

					if(nb != null)
					{
						Button btn = null;
						foreach(Button nbBtn in nb.Items)
						{
							if(nbBtn.PredefinedType == Button.PredefinedButtons.Save) 
							{
								btn = nbBtn;
								break;
							}
						}

						Page.AddCommand(new CmdSetInternalButtonDisabled(
							"nbDetail", btn.ID, Enable));
					}
				}
			}
		}
		/// <summary>
		/// Depth-first search that returns the first NavigationBar in control order, or null when
		/// the tree has none.
		/// </summary>
		private NavigationBar findNavBar(Control cont)
		{
			if(cont is NavigationBar)
			{
				return cont as NavigationBar;
			}
			if(cont.HasControls())
			{
				for(int i = 0; i < cont.Controls.Count; i++)
				{
					NavigationBar aa = findNavBar(cont.Controls[i]);
					if (null != aa)
					{
						return aa;
					}
				}
			}
			return null;
		}

		public override Result InitView(object vals) 
		{
			Result result = Result.Success;					

			try
			{ 
				// A reference-type argument (the ArrayList) is the new-record path; a value type
				// is the int key of an existing detail type.
				if(vals.GetType().IsValueType == false)
				{			
					IApplicationDetailTypeCollection coll = (IApplicationDetailTypeCollection)((ArrayList)vals)[0];
					IApplicationDetailType comp = (IApplicationDetailType)((ArrayList)vals)[1];					

					// Keep the old data
					this.CompList.Add(coll, m_DETAILTYPECOLLECTION_ID);
					this.CompList.Add(comp, m_DETAILTYPE_ID);

					// This is a new record
					this.SaveStateValue(m_IsNew, true);

					// A process state key above 1 opens ProjDetails.aspx; otherwise
					// ProjDetailsAddOn.aspx opens.
					if (comp.AddOnProcessState.ProcessStateKey > 1)
					{
						result = OpenModalWindow(PagePath + "/ProjDetails.aspx", 740, 311, "Application Details");
					}
					else
					{
						result = OpenModalWindow(PagePath + "/ProjDetailsAddOn.aspx", 740, 311, "Application Details");
					}
				}
				else
				{
					IApplicationDetailTypeCollection coll = (IApplicationDetailTypeCollection)
						this.NewComponent("Welririx.CDR.Project.ApplicationDetailTypeCollection");
					IApplicationDetailType comp = (IApplicationDetailType)this.NewComponent("Welririx.CDR.Project.ApplicationDetailType");
					TreeSelectionState tss = GetControlValue(m_PROCESSMANAGER_TREE_ID)
						as TreeSelectionState;
					// With no tree selection, the method returns success without loading or
					// opening anything.
					if(tss == null) 
					{
						return result;
					}
					string sKey;
					sKey = tss.ActionNodeId;

					if(coll != null && comp != null)
					{
						// An id such as "42@DTL" yields process state key 42, which is loaded to
						// get the application type. Any other id is read from its fifth character
						// on, so "ABCD7" yields application type 7. A non-numeric part makes
						// Int32.Parse throw, which the catch reports through OpenErrorBox.
						if(sKey.EndsWith("@DTL"))
						{// add/update on
							comp.AddOnProcessState.ProcessStateKey = Int32.Parse(sKey.Substring(0, sKey.Length-4));
							comp.AddOnProcessState.LoadByKey();
							coll.ApplicationType = comp.AddOnProcessState.ApplicationType.ApplicationTypeKey;
						}
						else
						{// add new
							coll.ApplicationType = Int32.Parse(sKey.Substring(4, sKey.Length-4));
						}

						// The collection must load first; if it fails, nothing is stored, the
						// IsNew flag is not set and no window opens.
						result = coll.Load();	// Load the master lookup values

						if(result.IsSuccess)
						{
							comp.Clear();
							comp.ApplicationDetailTypeKey = (int)vals;
							result = comp.Load();

							// Save the original value
							this.CompList.Add(coll, m_DETAILTYPECOLLECTION_ID);
							this.CompList.Add(comp, m_DETAILTYPE_ID);

							// This is not a new record
							this.SaveStateValue(m_IsNew, false);

							this.InitInfoViewer((int)vals, m_DETAILTYPECOLLECTION_ID);

							if (coll.AddOnProcessState > 1)
							{
								result = OpenWindow(PagePath + "/ProjDetailsAdd.aspx", 740, 311);
							}
							else
							{
								result = OpenWindow(PagePath + "/ProjDetailsAddOn.aspx", 740, 311);
							}
							
						}
					}
				}
			}
			catch(Exception exception)
			{
				OpenErrorBox(exception);
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			return base.InitialLoad();
		}

		/// <summary>
		/// When IsNew is true the modal opened for a new record is closed; otherwise the normal
		/// view is closed.
		/// </summary>
		public void OnRecordResultCancel()
		{
			this.CompList.Clear();

			if((bool)this.GetStateValue(m_IsNew) == true)
			{
				this.CloseModalView();
			}
			else
			{
				this.CloseView();
			}
		}

		public Result OnPreviousInspResult()
		{
			Result r = Result.Success;
			return r;
		}

		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result r = Result.Success;

			// Update to ensure datafor the parent is set
			// when moving through the applet.
			if (val.GetType().IsValueType == true)
			{
				// Reloads the stored detail type with the key being navigated to, before the base
				// class moves the viewer.
				IApplicationDetailType comp = (IApplicationDetailType)this.CompList.GetByID(m_DETAILTYPE_ID);

				if (comp != null)
				{
					comp.Clear();
					comp.ApplicationDetailTypeKey = (int)val;
					comp.LoadByKey() ;
				}
			}

			r = base.InfoPreviousButtonClicked( val,  windowClosed);
			
            DisableSaveButton(false);

            return r;
		}

		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result r = Result.Success;

			// Update to ensure datafor the parent is set
			// when moving through the applet.
			if (val.GetType().IsValueType == true)
			{
				// Same reload as in InfoPreviousButtonClicked, so the stored detail type matches
				// the record after a move in either direction.
				IApplicationDetailType comp = (IApplicationDetailType)this.CompList.GetByID(m_DETAILTYPE_ID);

				if (comp != null)
				{
					comp.Clear();
					comp.ApplicationDetailTypeKey = (int)val;
					comp.LoadByKey() ;
				}
			}

			r = base.InfoNextButtonClicked( val,  windowClosed);
            DisableSaveButton(false);

            return r;
		}

		/// <summary>
		/// Takes the popup source id out of session once, then uses the first GridState argument. A
		/// selected key above 1 becomes the formula HandlerKey, and the "dispName" cell of the
		/// first selected row is written back to the source control. With no selection it returns
		/// success and changes nothing.
		/// </summary>
		public Result DetailConditionFormulaPopupClosed(params object[] val)
		{
			string strID = "";
			IApplicationDetailType data	= (IApplicationDetailType)this.CompList.GetByID(m_DETAILTYPE_ID);

			if(this.VContext.Session[SessionPopupSource] != null)
			{
				strID = (string)this.VContext.Session[SessionPopupSource];
				this.VContext.Session.Remove(SessionPopupSource);
			}

			if(val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState selection = val[0] as GridState;
       
				if(selection != null && selection.SelectedKey != null)
				{
					// Example: SelectedKey "5" sets HandlerKey to 5, while "1" leaves HandlerKey
					// as it was but still writes the display name.
					int nKey = Int32.Parse(selection.SelectedKey.ToString());
					if (nKey > 1 && null != data)
					{
						data.AddOnConditionFormula.HandlerKey = nKey;
					}

					if(strID != null)
					{
						return SetControlValue(strID, selection.SelectedRows[0].Cells["dispName"].Value.ToString());
					}
				}
			}

			return Welririx.Core.Result.Success;
		}

		public Result OnDetailConditionFormulaPopup()
		{
			Result r = Result.Success;

			// The source id is stored before CallChildApplet, because the callback reads it to
			// know which control to update.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			
			// call this applet by passing an event delegate
			r = CallChildApplet("Welririx.CDR.Project.ProjFeeSetupCalcIDPopupApplet", 
				new EventDelegate(DetailConditionFormulaPopupClosed), 
				true, "Welririx.CDR.Project.ProjectApplication", "AddOnCondition", -1, "Formula Popup", 0, 0, 0);
			
			return r;			
		}

		/// <summary>
		/// A new record is saved with AddApplicationDetailType, then added to the stored
		/// collection, and the modal closes only when both steps succeed. For an existing record a
		/// HandlerKey of 1 or less is raised to 1 (for example, 0 becomes 1), the formula is
		/// reloaded by id and the detail type is saved.
		/// </summary>
		public Result OnSaveDetailType()
		{
			Result result = Result.Success;

			// The component should be in the CompList
			if((bool)this.GetStateValue(m_IsNew) == true)
			{
				IApplicationDetailType comp = (IApplicationDetailType)this.CompList.GetByID(m_DETAILTYPE_ID);

				if(comp != null)
				{
					result = comp.AddApplicationDetailType();

					if(result.IsSuccess)
					{				
						IApplicationDetailTypeCollection coll = (IApplicationDetailTypeCollection)this.CompList.GetByID(m_DETAILTYPECOLLECTION_ID);

						if(coll != null)
						{
							result = coll.Add(comp);

						}

						if(result.IsSuccess)
						{
							// Close this view
							this.CloseModalView();
						}

					}
				}
			}
			else
			{
				IApplicationDetailType comp = (IApplicationDetailType)this.CompList.GetByID(m_DETAILTYPE_ID);

				if(comp != null)
				{
					if (comp.AddOnConditionFormula.HandlerKey <= 1)
					{
						comp.AddOnConditionFormula.HandlerKey = 1;
					}
					result = comp.AddOnConditionFormula.LoadByID();
					result = comp.AddApplicationDetailType();
				}
			}

			return result;
		}
	}
}
