/*
 * Shows a project application's status page with optional begin, zoom and end messages.
 * SetDefaultValues puts one ProjectApplication component in the list under m_APPROJ. InitView
 * stores the messages and keys in state, loads that component by key, and opens
 * ProjectApplicationStatus.aspx either modally or in place. InitialLoad later reads those state
 * values back onto the page's text buttons, and CleanUpStateSettings clears the same keys. Status
 * checking hands the loaded key to a child applet.
 */
using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjectApplicationStatusApplet
    /// </summary>
    public class ProjectApplicationStatusApplet : ChildVisualApplet
    {
        /// <summary>
        /// This is the component list ID that SetDefaultValues, GetMainBusObjPageCollection,
        /// InitView and OnCheckApplicationStatus all share.
        /// </summary>
        private const string m_APPROJ = "ProjectApplication";

        public ProjectApplicationStatusApplet()
        {
        }

        protected override Result RetrieveStateSettings()
        {
            Result theResult = base.RetrieveStateSettings();

            return theResult;
        }
        
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }
        
        /// <summary>
        /// These are the state keys that InitView may save; clearing them stops messages from one
        /// showing leaking into the next.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("BeginMessage");
            this.ClearStateValue("EndMessage");
            this.ClearStateValue("ZoomMessage");
            this.ClearStateValue("TheKey");
            this.ClearStateValue("ZoomMoniker");
            this.ClearStateValue("ZoomKey");
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            try
            {
                result = base.SetDefaultValues();
                if (this.CompList != null)
                {
                    // The list is cleared first, so the Add below leaves a single
                    // ProjectApplication entry under m_APPROJ.
                    this.CompList.Clear();
                }

                //load Application
                this.CompList.Add(base.NewComponent("Welririx.CDR.Project.ProjectApplication", base.Context.CurrentUser), m_APPROJ);

            }
            catch (Exception ex)
            {
                // Exceptions are shown in an error box, and the result keeps whatever the base
                // call returned.
                this.OpenErrorBox(ex);
            }

            return result;
        }

        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();

            // Binds the status page to the component stored under m_APPROJ.
            BusObjColl.Add(new BusObjPageItem("ProjectApplicationStatus.aspx", "Welririx.CDR.Project.ProjectApplication", m_APPROJ));            
            return Result.Success;        
        }  
      
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            
            // The base result is combined with Success; the messages are applied only if the base
            // load succeeded.
            result += base.InitialLoad();
            if (result.IsSuccess)
            {
                string sBeginMsg = (string)this.GetStateValue("BeginMessage");
                string sZoomMsg = (string)this.GetStateValue("ZoomMessage");
                string sEndMsg = (string)this.GetStateValue("EndMessage");
                string sZoomMoniker = (string)this.GetStateValue("ZoomMoniker");
                // TheKey and ZoomKey fall back to 0 when absent from state; InitView stores TheKey
                // only when a key is given and ZoomKey only when a zoom key is given.
                int theKey = (this.GetStateValue("TheKey") as int?) ?? 0;
                int iZoomKey = (this.GetStateValue("ZoomKey") as int?) ?? 0;

                TextButton tbBeginMsg = (TextButton)this.FindControl("tbBeginMsg");
                TextButton tbEndMsg = (TextButton)this.FindControl("tbEndMsg");
                TextButton tbZoomMsg = (TextButton)this.FindControl("tbZoomMsg");

                // Each message is applied only when its control is found and the stored text is
                // non-empty. Underline is turned off so the begin message reads as plain text.
                if (tbBeginMsg != null && sBeginMsg != null && sBeginMsg.Length > 0)
                {
                    tbBeginMsg.Text = sBeginMsg;
                    tbBeginMsg.Font.Underline = false;
                }

                // The zoom message needs a zoom key above 1, a zoom message and a moniker. For
                // example, an absent ZoomKey becomes 0 and leaves tbZoomMsg unchanged.
                if (tbZoomMsg != null && iZoomKey > 1 && sZoomMsg != null && sZoomMsg.Length > 0 && sZoomMoniker != null && sZoomMoniker.Length > 0)
                {
                    tbZoomMsg.Text = sZoomMsg;
                }

                if (tbEndMsg != null && sEndMsg != null && sEndMsg.Length > 0)
                {
                    tbEndMsg.Text = sEndMsg;
                    tbEndMsg.Font.Underline = false;
                }
            }
            return result;
        }   
      

        public Result InitView(bool bModal, bool bAddZoom, object objKey, string sBeginMessage, string sZoom, string sEndMessage, string sZoomMoniker, object objZoomKey)
        {
            Result theResult = Result.Success;           
          
            try
            {
                if (sBeginMessage != null)
                {
                    this.SaveStateValue("BeginMessage", sBeginMessage);
                }

                // ZoomMessage is saved only when bAddZoom is true. The moniker and zoom key are
                // saved on their own, whatever bAddZoom is.
                if (sZoom != null)
                {
                    //if we do not have a moniker, we do not want to (nor can we) add the zoom
                    if (bAddZoom)
                    {                        
                        this.SaveStateValue("ZoomMessage", sZoom);
                    }                        
                }

                if (sEndMessage != null)
                {
                    this.SaveStateValue("EndMessage", sEndMessage);
                }

                if (objKey != null)
                {
                    // objKey must be a boxed int; any other type makes the cast throw, and the
                    // catch below shows an error box.
                    this.SaveStateValue("TheKey", (int)objKey);
                }

                if (sZoomMoniker != null)
                {
                    this.SaveStateValue("ZoomMoniker", sZoomMoniker);
                }
                if (objZoomKey != null)
                {
                    this.SaveStateValue("ZoomKey", (int)objZoomKey);
                }

                // A null objKey skips the save above but throws here, so the error box is shown
                // and theResult stays Success.
                int theKey = (int)objKey;

                //Load the project application
                IProjectApplication theApp = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
                theApp.ProjectApplicationKey = theKey;
                // InitView expects the component from SetDefaultValues to already be in the list
                // under m_APPROJ.
                theResult = theApp.LoadByKey();

                if (theResult.IsSuccess)
                {
                    //modal window or just change the webform             
                    if (bModal)
                    {
                        // The modal window is 770 by 386.
                        theResult = base.OpenModalWindow(base.PagePath + "/ProjectApplicationStatus.aspx", 770, 386, "Project Application Status");
                    }
                    else
                    {
                        base.SetViewPage(base.PagePath + "/ProjectApplicationStatus.aspx");
                    }
                }
                else
                {
                    // A failed load is turned into an exception so that its description appears in
                    // the error box. The failed result is still returned to the caller.
                    throw new Exception(theResult.Description);
                }
            }
            catch (Exception ex)
            {
                this.OpenErrorBox(ex);
            }
            return theResult;
        }

        public void OnAPStatusClose()
        {
            // The component list is cleared before the view closes.
            this.CompList.Clear();
            this.CloseView();
        }

        public Result OnCheckStatus()
        {
            Result theResult = Result.Success;            

            theResult += this.OnCheckApplicationStatus();

            return theResult;
        }

        public Result OnCheckApplicationStatus()
        {
            Result theResult = Result.Success;

            IProjectApplication theApp = (IProjectApplication)this.CompList.GetByID(m_APPROJ);
            // Only keys above 1 start the child applet; otherwise Success is returned and nothing
            // is opened.
            if (theApp != null && theApp.ProjectApplicationKey > 1)
            {
                theResult = this.CallChildApplet("Welririx.CDR.Project.ProjCheckApplicationStatusApplet", null, true, theApp.ProjectApplicationKey);
            }

            return theResult;
        }
    }
}
