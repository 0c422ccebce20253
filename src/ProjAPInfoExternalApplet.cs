/*
 * Shows project applications for one address key or one contractor id in a tab grid, and removes
 * rows whose status the current user has no view right for. InitViewEx and DMTabProjAppAddr find
 * the grid "gProjAPInfoExternal", set UseBindForId and give the "ProjAppl" component an Address
 * carrying the key. DMTabProjAppContractor builds an applicant component keyed by contractor id
 * instead. Each LoadAPGrid overload fills a DataSetPager, passes it through FilterOpenApplications
 * and hands the first table to LoadData, which fills the live Grid or its stored GridState.
 */
using System;
using Welririx.Core.Data.Paging;
using Welririx.Property;
using Welririx.Resources;
using System.Collections;
using System.Data;
using System.Web.UI;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using WelririxLog;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjAPInfoExternalApplet.
	/// </summary>
	public class ProjAPInfoExternalApplet : ContainedVisualApplet
	{
		/// <summary>
		/// Sentinel key: only keys greater than this value cause a grid load, so 1 or less means
		/// there is no address to load.
		/// </summary>
		private const int LOAD_BY_ADDRKEY = 1;

		protected override string PageUrl
		{
			get
			{
				return PagePath + "/ProjAPInfoExternal.ascx";
			}
		}

		protected override Result SetDefaultValues() 
		{
			Result result = base.SetDefaultValues();

			if(result.IsSuccess)
			{
				// Registers the project application component under "ProjAppl"; InitViewEx reads
				// it back from CompList by this id and casts it without a null check.
				this.CompList.Add("Welririx.CDR.Project.ProjectApplication", "ProjAppl");
			}

			return result;
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}		

		public override Result InitViewEx(object key, UserControlContainer ucc)
		{
			Result r = Result.Success;

			string strAPGridName = "";
			r = base.InitViewEx(key, ucc);
			
			if(r.IsSuccess)
			{
				// Resolve the grid id
				if(ucc.Controls.Count > 0)
				{
					// Searches two levels of controls for the grid whose ClientID ends with
					// "gProjAPInfoExternal"; the break only leaves the inner loop, so the outer
					// loop keeps scanning.
					foreach(Control c in ucc.Controls)
					{							
						foreach(Control cont in c.Controls)
						{
						if(cont != null)
						{
							
							Grid gr = cont as Grid;
							if(gr != null && gr.ClientID.Length > 0 &&
								gr.ClientID.EndsWith("gProjAPInfoExternal") == true)
							{
								strAPGridName = gr.ClientID;
								// We need to use bind as it needs
								// to handle the postback as well
								gr.UseBindForId = true;												
								break;
							}
						}
						}
					}
				}
	
				IProjectApplication paramAP;
				IAddress paramAddr;
				
				// If load by address key, the grid id is populated
				if(key != null && key is Int32 && (int)key > LOAD_BY_ADDRKEY)
				{
					// Invoke the load method
					paramAP = (IProjectApplication)this.CompList.GetByID("ProjAppl");
					// Clear resets the shared "ProjAppl" component before the new address criteria
					// are attached to it.
					paramAP.Clear();

					// Prepare for the criteria
					paramAddr = (IAddress)this.NewComponent("Welririx.Property.Address", this.CurrentUser);

					if(paramAddr != null)
					{
						// Example: an int key of 2 passes the greater-than-LOAD_BY_ADDRKEY test
						// and becomes AddressKey 2, while a key of 1 or a non-int key skips
						// loading and leaves the grid empty.
						paramAddr.AddressKey = (int)key;
						paramAP.Address = paramAddr;

						// With no grid found nothing is loaded; the load result is combined into r
						// with += instead of replacing it.
						if(strAPGridName.Length > 0)
							r += LoadAPGrid(paramAP, strAPGridName);
					}
				}
				
			}


			return r;
		}

		public override Result OnValidate()
		{
			Result r = Result.Success;
			
			r = base.OnValidate();
			return r;
		}

#region Grid Methods
		private Result LoadAPGrid(IProjectApplication paramAP,
			string strGridID)
		{
			Result r = Result.Success;

			DataSetPager data;
			// Filtering and grid loading run only when this load succeeds, and a failed result is
			// returned unchanged.
			r = paramAP.LoadAPInfoByAddressKey(out data);

			if(r.IsSuccess)
			{
				FilterOpenApplications(ref data);
				r = LoadData(data, strGridID);
			}

			return r;
		}

		private Result LoadAPGrid(IApplicant paramAPL,
			string strGridID)
		{
			Result r = Result.Success;

			DataSetPager data;
			r = paramAPL.LoadAPInfoByContractorID(out data);

			if(r.IsSuccess)
			{
				FilterOpenApplications(ref data);
				r = LoadData(data, strGridID);
			}

			return r;
		}

		/// <summary>
		/// Removes rows from the first table when the user lacks the right built from the fixed
		/// prefix plus the row's PROJAPPLICATIONSTATUS. Rows with a DBNull or empty status are
		/// kept. If the status code collection fails to load or finds no data, no row is removed.
		/// </summary>
		protected void FilterOpenApplications(ref DataSetPager LookupData)
		{
			Result r = Result.Success;

			int i = 0;
			ArrayList deleteCollection = new ArrayList();
			string strStatus;

			IProjectStatusCodeCollection coll = (IProjectStatusCodeCollection) this.NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection", this.CurrentUser);

			if(coll != null)
			{
				// Retrieve existing data
				r = coll.Load();

				if((r.IsSuccess) && (!r.IsNoDataFound))
				{
					foreach(DataRow dr in LookupData.Tables[0].Rows)
					{
						strStatus = "";

						if(dr["PROJAPPLICATIONSTATUS"] != DBNull.Value)
						{
							strStatus = (string)dr["PROJAPPLICATIONSTATUS"];
						}

						if(strStatus.Length > 0)
						{
							string strAccRight = @"CDR/Project/Status Codes/Application/View Application/View/Status/";
							strAccRight += strStatus;

							if(this.CurrentUser.HaveAccRight(strAccRight) == false)
							{
								// Row indexes are collected instead of deleted in place, because
								// removing rows from Rows during the foreach would break the
								// enumeration.
								deleteCollection.Add(i);
							}
						}

						i += 1;
					}
				}
			}

			// Removing from the highest index down keeps the stored indexes valid; for example,
			// marks [1, 3] remove row 3 first, so index 1 still names the same row.
			for(i = deleteCollection.Count - 1; i >= 0; i--)
			{
				LookupData.Tables[0].Rows.RemoveAt((int)deleteCollection[i]);
			}

		}

		/// <summary>
		/// Adds the first table to the grid when FindControl finds it, and otherwise to the
		/// GridState returned by GetControlValue. A data set with no tables adds nothing, and the
		/// result is always success.
		/// </summary>
		private Result LoadData(DataSetPager LookupData,
			string strGridID)
		{
			Result r = Result.Success;

			// Find the grid
			Grid gr = (Grid)this.FindControl(strGridID);

			if(gr != null)
			{
				if(LookupData.Tables.Count > 0)
				{
					gr.AddData((object)LookupData.Tables[0]);
				}					
			}
			else
			{
				GridState grState = (GridState)this.GetControlValue(strGridID);
				if(grState != null)
				{
					if(LookupData.Tables.Count > 0)
					{
						grState.AddData((object)LookupData.Tables[0]);
					}					
				}
			}

			return r;
		}
#endregion

		/// <summary>
		/// keys[0] is the tab target for CmdFillTab, and the optional keys[1] is the int address
		/// key, which defaults to LOAD_BY_ADDRKEY and then loads nothing. The command is queued and
		/// the child controls are preloaded before FindControl, so the grid exists when it is
		/// looked up.
		/// </summary>
		public Result DMTabProjAppAddr(params object[] keys)
		{
			// Open this applet
			CmdFillTab cmd = new CmdFillTab(this.VContext.SourceID,
				(string)keys[0],
				PagePath + "/ProjAPInfoExternal.ascx",
				false,
				"");

			Result r = Page.AddCommand(cmd);
			Grid gr = null;
			int key;

			if(keys.Length > 1)
			{
				key = (int)keys[1];
			}
			else
			{
				key = LOAD_BY_ADDRKEY;
			}


			if(r.IsSuccess)
			{
				r = cmd.PreloadChildControls();
			}

			if(r.IsSuccess)
			{
				gr = (Grid)this.FindControl("gProjAPInfoExternal");
			}

			
			IProjectApplication paramAP;
			IAddress paramAddr;

			// Setup the grid
			if(gr != null)
			{	
				gr.UseBindForId = true;
								
				if(key > LOAD_BY_ADDRKEY)
				{
					paramAP = (IProjectApplication)this.CompList.GetByID("ProjAppl");

					if(paramAP == null)
					{
						this.CompList.Add("Welririx.CDR.Project.ProjectApplication", "ProjAppl");
						paramAP = (IProjectApplication)this.CompList.GetByID("ProjAppl");
					}

					if(paramAP != null)
					{
						paramAP.Clear();

						// Set the address
						if(paramAP.Address == null)
						{
							// A new Address component is created only when the application has
							// none; an existing one just receives the new key.
							paramAddr = (IAddress)this.NewComponent("Welririx.Property.Address", this.CurrentUser);
							paramAddr.AddressKey = key;
							paramAP.Address = paramAddr;
						}
						else
						{
							paramAP.Address.AddressKey = key;
						}

						if(gr.ClientID.Length > 0)
						{
							r += LoadAPGrid(paramAP, gr.ClientID);
						}
					}
				}
			}

			return r;
		}


		/// <summary>
		/// Works like DMTabProjAppAddr, but keyed by a contractor id string in keys[1]. A single
		/// space stands for "no id", so a missing, empty or space-only id shows the tab without
		/// data. Here r is replaced by the load result rather than combined with it.
		/// </summary>
		public Result DMTabProjAppContractor(params object[] keys)
		{
			// Open this applet
			CmdFillTab cmd = new CmdFillTab(this.VContext.SourceID,
				(string)keys[0],
				PagePath + "/ProjAPInfoExternal.ascx",
				false, "");

			Result r = Page.AddCommand(cmd);
			Grid gr = null;
			string apID = "";

			if(keys != null && keys.Length > 1)
			{
				apID = (string)keys[1];
			}
			else
			{
				apID = " ";
			}

			if(r.IsSuccess)
			{
				r = cmd.PreloadChildControls();
			}

			if(r.IsSuccess)
			{
				gr = (Grid)this.FindControl("gProjAPInfoExternal");
			}

			// Setup the grid
			if(gr != null)
			{	
				gr.UseBindForId = true;
								
				if(apID.Length > 0 && apID.CompareTo(" ") != 0)
				{
					IApplicant paramAPL = (IApplicant)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, this.CurrentUser);
					if(paramAPL != null)
					{
						paramAPL.Contact.Identity.ContractorId = apID;

						if(gr.ClientID.Length > 0)
						{
							r = LoadAPGrid(paramAPL, gr.ClientID);
						}
					}
				}
			}

			return r;
		}

	}
}
