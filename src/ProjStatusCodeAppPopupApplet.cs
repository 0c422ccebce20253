using System;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Configuration;
using Welririx.UI.Web.Controls;
using Welririx.Search;
using System.Collections;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjStatusCodeAppPopupApplet
	/// </summary>
	public class ProjStatusCodeAppPopupApplet : SearchApplet
	{
		/// <summary>
		/// Applet Status Code.
		/// </summary>
		private const string m_STATUSCODELINK = "StatusCodeLink";

		/// <summary>
		/// Page Navigation.
		/// </summary>
		private const string m_PAGENAV	  = "PageNav";
		
		/// <summary>
		/// InitialLoad
		/// </summary>
		private const string m_INITLOAD	  = "InitialLoad";

		/// <summary>
		/// Project Application Type
		/// </summary>
		private const string m_APPLTYPE = "ProjApplType";

		/// <summary>
		/// Determine whether the application type control is to be displayed or not
		/// </summary>
		private bool ShowApTypeControl;

		/// <summary>
		/// constructor
		/// </summary>
		public ProjStatusCodeAppPopupApplet()
		{
			SearchPerformToWindow = true;
		}

		/// <summary>
		/// The ascx chosen here must match the one registered in GetMainBusObjPageCollection, so
		/// both read ShowApTypeControl after InitView sets it.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				// When the type control is shown, the plain page is used; otherwise the variant
				// without the type box is loaded and filtering goes through the session key
				// instead.
				if(ShowApTypeControl)
				{
					return PagePath + "/ProjStatusCodeAppPopup.ascx";
				}
				else
				{
					return PagePath + "/ProjStatusCodeAppPopupWApType.ascx";
				}
			}
		}

		/// <summary>
		/// Session key for the StatusCodeApplicationTypeKey
		/// </summary>
		protected string SessionApplTypeKey
		{
			// Prefixed with the instance id so two open popups in one session keep separate
			// application type keys.
			get
			{
				return VContext.InstanceId + "_APPLTYPEKEY";
			}
		}

		/// <summary>
		/// Gets and sets the project application types
		/// </summary>
		protected string ProjApplType
		{
			// Returns an empty string rather than null when nothing is stored, so callers can test
			// Length directly.
			get
			{
				if(GetStateValue(m_APPLTYPE) != null)
					return GetStateValue(m_APPLTYPE).ToString();
				else
					return "";
			}
			set
			{
				SaveStateValue(m_APPLTYPE,value);
			}
		}

		protected override void CleanUpStateSettings()
		{
			// The session entry is removed before the base clean-up so a later popup instance
			// cannot filter by a stale type key.
			if(VContext.Session != null &&
				VContext.Session[SessionApplTypeKey] != null)
			{
				 VContext.Session.Remove(SessionApplTypeKey);
			}
			
			base.CleanUpStateSettings();
			ClearStateValue(m_PAGENAV);
			ClearStateValue(m_INITLOAD);
			ClearStateValue(m_APPLTYPE);
		}

		/// <summary>
		/// Intializes the view, called when modal opening in window
		/// </summary>
		/// <param name="modal">times to open Modal Dialog</param>
		/// <param name="applType">the project application type</param>
		/// <param name="showTypeWindow">whether the application type control is displayed</param>
		public Result InitView(bool modal, string applType, bool showTypeWindow)
		{
			// Must be set before PageUrl is read by base.InitView below.
			this.ShowApTypeControl = showTypeWindow;

			if(showTypeWindow)
			{
				this.ProjApplType = applType;
			}
			else
			{
				//get the application type key
				IApplicationType appType = (IApplicationType)ServerApplication.NewComponent(typeof(ApplicationType), null, CurrentUser);
				if(appType != null)
				{
					appType.ApplicationType = applType;
					appType.LoadByID();
					VContext.Session[ this.SessionApplTypeKey ] = appType.ApplicationTypeKey;
				}
			}
			// The link's application type is set now so the first search is seeded before any
			// control values exist.
			IStatusCodeLink m_statusCodeLink = CompList.GetById<IStatusCodeLink>(m_STATUSCODELINK);
			m_statusCodeLink.ApplicationTypeKey.ApplicationType = applType;
			// Marks the first search so PerformSearch builds its filters from state instead of
			// from the form controls.
			SaveStateValue(m_INITLOAD,true);
			return base.InitView(modal,true,PageUrl);
		}

		/// <summary>
		/// Intializes the view with a alreadt set query condition,
		/// called when modal opening in window
		/// </summary>
		/// <param name="modal">times to open Modal Dialog</param>
		/// <param name="applType">the project application type</param>
		/// <param name="showTypeWindow">whether the application type control is displayed</param>
		/// <param name="StatusCode">the status code to query</param>
		public Result InitView(bool modal, string applType, bool showTypeWindow,string StatusCode)
		{
			this.ShowApTypeControl = showTypeWindow;

			// With no status code this falls back to the three-argument overload, so the two paths
			// set up the same state.
			if(StatusCode != "" && StatusCode != null)
			{
				IStatusCodeLink lic = CompList.GetById<IStatusCodeLink>(m_STATUSCODELINK);
				lic.StatusCode.Code = StatusCode;
				lic.ApplicationTypeKey.ApplicationType = applType;

				// This status filter is placed first on purpose; PerformSearch reads wheres[0] as
				// the selected status on the initial load.
				DBOperativeCollection searchItems = new DBOperativeCollection();
				searchItems.Add(
					new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.Code", ComparisonOperator.Like , StatusCode));
					
				if(showTypeWindow)
				{
					ProjApplType = applType;
				}
				else
				{
					//get the application type key
					IApplicationType appType = (IApplicationType)ServerApplication.NewComponent(typeof(ApplicationType), null, CurrentUser);
					if(appType != null)
					{
						appType.ApplicationType = applType;
						appType.LoadByID();
						VContext.Session[ this.SessionApplTypeKey ] = appType.ApplicationTypeKey;
					}
				}

				SaveStateValue(m_INITLOAD,true);

				return base.InitView(modal
					,true 
					,PageUrl
					,searchItems);
			}
			else
				return InitView(modal,applType,showTypeWindow);
		}
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			// Drops the leading character of PageUrl, e.g. "/X/ProjStatusCodeAppPopup.ascx"
			// becomes "X/ProjStatusCodeAppPopup.ascx".
			string strApplPath = this.PageUrl.Substring(1,PageUrl.Length - 1); 
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(strApplPath,"Welririx.CDR.Project.StatusCodeLink",m_STATUSCODELINK));
			return Result.Success;
		}
		/// <summary>
		/// Sets the defalut values at the first time loading
		/// </summary>
		/// <returns>Result</returns>
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			try
			{
				Stack stak = new Stack();
				if(stak!=null)
				{
					// A fresh navigation stack each time defaults are set, so history from an
					// earlier opening is not carried over.
					SaveStateValue(m_PAGENAV,stak);
				}

				res = base.SetDefaultValues();

				if(CompList != null)
				{
					CompList.Clear();
				}
				// Added after the clear so the list holds only the one StatusCodeLink that the
				// other methods fetch by id.
				CompList.Add(NewComponent("Welririx.CDR.Project.StatusCodeLink",Context.CurrentUser),m_STATUSCODELINK);
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		/// <summary>
		/// Clear the form and all state settings
		/// </summary>
		/// <returns>Result</returns>
		public override Result ClearForm()
		{
			IStatusCodeLink lic = CompList.GetById<IStatusCodeLink>(m_STATUSCODELINK);
			lic.Clear();

			return base.ClearForm ();
		}

		/// <summary>
		/// Performs the search
		/// </summary>
		/// <returns>Result</returns>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{		
			Result res = Result.Success;
			string strStatus = "";

			// Throws if the flag was never saved, so InitView must run before any search.
			bool bInit = (bool)GetStateValue(m_INITLOAD);

			//only do this if it's not "load"
			if(!bInit)
			{
				IStatusCodeLink lic = CompList.GetById<IStatusCodeLink>(m_STATUSCODELINK);
				lic.StatusCode.Code = GetControlValContaining<string>("ebStatusCode");
				lic.ApplicationTypeKey.ApplicationType = GetControlValContaining<string>("ebApplType");
			}

			if(wheres == null)
			{
				wheres = new DBOperativeCollection();
			}
			else if(wheres.Count > 0)
			{
				// On the initial load the first entry is taken out and rebuilt below, avoiding a
				// duplicate status filter.
				if(bInit)
				{
					//the first one always the selected status
					if(((IDOperative)wheres[0]).Value==null || ((IDOperative)wheres[0]).Value.ToString().Length == 0)
					{
						strStatus="";
					}
					else
					{
						strStatus=((IDOperative)wheres[0]).Value.ToString();															
					}
					wheres.RemoveAt(0);

				}
			}
			
			if(wheres != null)
			{
				if(VContext.Session != null)
				{
					//only do this if it's not "load"
					if(bInit)
					{
						// A single leftover entry is dropped here, so on the first load only the
						// filters rebuilt below apply.
						if(wheres.Count == 1)
						{
							wheres.RemoveAt(0);
						}
						
						if(strStatus.Length > 0 )
						{
							wheres.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.Code", ComparisonOperator.Like , strStatus));													
						}
						
						if(ProjApplType.Length > 0)
						{
							wheres.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.ApplicationTypeKey.ApplicationType", ComparisonOperator.Like , ProjApplType));							
						}

						// Cleared after the first search so later searches read the edit boxes
						// instead.
						SaveStateValue(m_INITLOAD,false);

					}

					//Check for the Application Type key
					if( VContext.Session[ this.SessionApplTypeKey ]!=null )
					{
						int iKey = (int)VContext.Session[ this.SessionApplTypeKey ];
						// Keys of 1 or less add no type filter, so all application types are
						// listed.
						if( iKey>1 )
						{
							wheres.Add(
								new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.ApplicationTypeKey.ApplicationTypeKey", 
								ComparisonOperator.Equals, 
								iKey));
						}
					}

					//STATUS CODE D&T restriction
					DBOperativeCollection dateCriteria = new DBOperativeCollection();
					// Nested with OR inside and AND outside: the effective date is null or
					// on/before today.
					dateCriteria.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.EffectiveDate", 
						ComparisonOperator.Equals, 
						"null"));
					dateCriteria.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.EffectiveDate", 
						ComparisonOperator.LessEq, 
						ServerApplication.GetDateToday()));
					
					wheres.Add(new IDOpNestCollection(dateCriteria,
						Concatinator.OR,
						Concatinator.AND));
					
					dateCriteria = new DBOperativeCollection();
					// Likewise the expiry date is null or on/after today, so only codes valid
					// today appear.
					dateCriteria.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.ExpireDate", 
						ComparisonOperator.Equals, 
						"null"));
					dateCriteria.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.ExpireDate", 
						ComparisonOperator.GreaterEq, 
						ServerApplication.GetDateToday()));
					
					wheres.Add(new IDOpNestCollection(dateCriteria,
						Concatinator.OR,
						Concatinator.AND));

					//Remove the " "
					wheres.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.Code",
						ComparisonOperator.Unlike,
						" "));

				}				
				res = base.PerformSearch(wheres,substitute);
			}
			return res;
		}
	}
}
