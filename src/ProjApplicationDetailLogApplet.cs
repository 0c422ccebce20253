/*
 * Child applet that shows the log of one application detail. InitView creates a detail component
 * and a log collection, stores them in CompList as "Detail" and "DetailLog", loads both by the
 * given key when it is non-empty, and opens the log page window.
 */
using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using WelririxLog;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjApplicationDetailLogApplet.
	/// </summary>
	public class ProjApplicationDetailLogApplet : ChildVisualApplet
	{		
		private const string m_DETAIL = "Detail";
		private const string m_DETAILLOG = "DetailLog";		
		
		#region Override method SetDefaultValues
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{ 
				result = base.SetDefaultValues();		
			}
			catch(Exception exception)
			{
				OpenErrorBox(exception);
			}
					
			return result;
		}
		#endregion

		
		public override Result InitView(object oKey)
		{
			Result result = Result.Success;

			try
			{
				// A null key throws here, and a non-numeric key throws at Int32.Parse; both are
				// reported through OpenErrorBox.
				string strKey = oKey.ToString();

				IApplicationDetail compDetail = (IApplicationDetail)this.NewComponent("Welririx.CDR.Project.ApplicationDetail");
				IApplicationDetailLogCollection compLog = (IApplicationDetailLogCollection)this.NewComponent("Welririx.CDR.Project.ApplicationDetailLogCollection");

				if( compDetail != null && compLog != null)
				{
					// Hold onto the information
					this.CompList.Add(compDetail, m_DETAIL);
					this.CompList.Add(compLog, m_DETAILLOG);

					// An empty key skips loading, but the window still opens with the unloaded
					// components.
					if(strKey.Length > 0) 
					{
						compDetail.ApplicationDetailKey = Int32.Parse(strKey);
						compLog.ApplicationDetail = Int32.Parse(strKey);

						// Invoke the load method
						result = compDetail.LoadByKey();

						// Load the details
						if(result.IsSuccess)
						{
							// The log collection loads only after the detail itself loaded
							// successfully.
							result = compLog.Load();
						}

					}
					
					// Open up the detail log window
					this.OpenWindow(PagePath + "/ProjApplicationDetailLog.aspx", 673, 536);
				}

			}
			catch(Exception exception)
			{
				OpenErrorBox(exception);
			}

			return result;
		}
	}
}
