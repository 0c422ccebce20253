/*
 * Handles the associated-sites, valuations, models and event-log tabs of a project application
 * viewer. Most handlers fetch the current project application from CompList by m_APPL, act on it
 * or on a new component, and then reload the affected collection or grid. Adds and edits open a
 * child applet or modal window with an EventDelegate, and the matching close handler gets the
 * popup's result in its args array and does the validation, save and refresh. Site add and change
 * share ValidateAssociatedSite, and valuation changes recompute totals through LoadValuation. The
 * event-log handlers pass an add-or-update flag through the saved state value "IsAddNotUpdate", so
 * OngEventLogRowAdd or OngEventLogRowChange must run before OnClickSaveEventLog.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.CDR.Project;
using Welririx.Property;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.UI.Web;
using System.Data;

namespace Welririx.CDR.Project
{
	public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
	{	
		#region OnAssocPropDelete
		/// <summary>
		/// Delete the associated property by primary key of associated property associated to this Projlication
		/// </summary>
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result OnAssocPropDelete()
		{
			// oResult stays Success on both message-box paths, so RefreshAssociatedLocations at
			// the end still runs when the project or the grid state cannot be found.
			Result oResult = Result.Success;
			IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
			if (oProj != null)
			{
				// The grid state's DeletedKeys list supplies the associated-property keys to
				// remove.
				GridState oGridState = (GridState)GetControlValueContaining("grAssocProp");
				if (oGridState != null)
				{
					//Even though we only allow the deleting of a single record,
					//we still iterate through it because it is in an ArrayList.
					foreach (int strKey in oGridState.DeletedKeys)
					{
						// A new component with only its key set is passed to
						// DeleteAssociatedProperty; it is not loaded first.
						IAssociatedProperty oAP = (IAssociatedProperty)NewComponent("Welririx.CDR.Project.AssociatedProperty");
						oAP.AssociatedPropertyKey = strKey;
						// oResult is overwritten on each pass, so if several keys are deleted only
						// the last delete's result reaches the caller.
						oResult = oAP.DeleteAssociatedProperty();
						// Reload the Associated Property of the Projlication Collection and Grid
						if (oResult.IsSuccess)
						{
							// The whole collection is cleared and reloaded for this project key,
							// so the in-memory list matches the stored rows after the delete.
							oProj.AssociatedProperties.Clear();
							//Use the Projlication to attach it
							oProj.AssociatedProperties.ProjectApplication = oProj.ProjectApplicationKey;
							//Reload using the Collection
							oProj.AssociatedProperties.Load();
						}
					}
				}
				else
				{
					OpenMessageBox("Could not get GridState.");
				}
			}
			else
			{
				OpenMessageBox("Could not get Project Application from CompList.");
			}
			// The location refresh is skipped when the last delete failed.
			if (oResult.IsSuccess)
			{
				oResult = RefreshAssociatedLocations();
			}
			return oResult;
		}
		#endregion
		#region OnLocationInfoViewer
		/// <summary>
		/// obj[0] must be a boxed int holding an associated-property key; the project's collection
		/// is searched for that key and the viewer for the site's Type is opened. With no
		/// arguments, no project or no match, nothing opens and Success is returned.
		/// </summary>
		public Result OnLocationInfoViewer(params Object[] obj)
		{
			Result oResult = Result.Success;
			if (obj != null && obj.Length >= 1)
			{
				int strKey = (int)obj[0];
				IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
				if (oProj != null)
				{
					foreach (IAssociatedProperty oAP in oProj.AssociatedProperties)
					{
						if (oAP.AssociatedPropertyKey == strKey)
						{
							//open the corresponding popup
							switch (oAP.Type)
							{
								case ApplicationSiteOption.ADDRESS:
									oResult = base.CallChildApplet("Welririx.Property.AddressViewerApplet", null, oAP.Address.AddressKey, true);
									break;
								case ApplicationSiteOption.PARCEL:
									oResult = base.CallChildApplet("Welririx.Property.ParcelViewerApplet", null, oAP.Parcel.ParcelKey, true);
									break;
								case ApplicationSiteOption.PROPERTY:
									oResult = base.CallChildApplet("Welririx.Property.PropertyViewerApplet", null, oAP.Property.PropertyKey, true);
									break;
								case ApplicationSiteOption.ASSET:
									// Asset sites with both linear values at zero or below open
									// the plain asset viewer; otherwise, for example from 100 to
									// 250 feet, the roadway viewer opens with that range.
									if (oAP.LinearFromFeet <= 0 && oAP.LinearToFeet <= 0)
										oResult = base.CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, oAP.Asset.AssetKey, true);
									else
										oResult = base.CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, oAP.Asset.AssetKey, oAP.LinearFromFeet, oAP.LinearToFeet, true, true);
									break;
							}
							// Leaves the loop at the first matching key, so only one viewer opens.
							break;
						}
					}
				}
			}
			return oResult;
		}
		#endregion

		#region Validate Associated Site
		/// <summary>
		/// Returns true only when isAssocPropADuplicate finds no existing link and the site is not
		/// the project's own primary location. Each failure shows its localized message and returns
		/// false; a missing project returns false with no message.
		/// </summary>
		private bool ValidateAssociatedSite(IAssociatedProperty oProp)
		{
			Result oResult = Result.Success;
			bool bReturn = false;
			string sLocDup = "AssocLinked";
			string sPrimaryDup = "AssocAsPrimary";

			IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
			if (oProj != null)
			{
				//check that the record doesn't already exist
				if (oProj.isAssocPropADuplicate(oProp).IsNoDataFound)
				{
					// A Type outside the four handled cases leaves isPrimary false, so only the
					// duplicate check applies to it.
					bool isPrimary = false;
					switch (oProp.Type)
					{
						case ApplicationSiteOption.ADDRESS:
							if (oProj.Address.AddressKey == oProp.Address.AddressKey)
								isPrimary = true;
							break;
						case ApplicationSiteOption.PARCEL:
							if (oProj.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
								isPrimary = true;
							break;
						case ApplicationSiteOption.PROPERTY:
							if (oProj.Property.PropertyKey == oProp.Property.PropertyKey)
								isPrimary = true;
							break;
						case ApplicationSiteOption.ASSET:
							// An asset counts as primary only when asset, floor, room and all four
							// linear values match; values are compared after rounding to four
							// decimals, so 10.00001 and 10.00004 both become 10.0000 and are
							// equal.
							if (oProj.Asset.AssetKey == oProp.Asset.AssetKey &&
								oProj.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey &&
								oProj.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey &&
								Math.Round(oProj.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) &&
								Math.Round(oProj.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) &&
								Math.Round(oProj.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) &&
								Math.Round(oProj.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
								isPrimary = true;
							break;
					}
					if (!isPrimary)
					{
						bReturn = true;
					}
					else
					{
						OpenMessageBox(LoadLocalString(sPrimaryDup));
					}
				}
				else
				{
					OpenMessageBox(LoadLocalString(sLocDup));
				}
			}
			return bReturn;
		}
		#endregion

		#region OnAssocPropChange
		/// <summary>
		/// obj[0] is the key looked up in the project's collection. The popup edits a separate
		/// component filled by CopyFrom rather than the collection's item, and OnAssocChangeClosed
		/// does the save.
		/// </summary>
		public Result OnAssocPropChange(params object[] obj)
		{
			IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
			Result oResult = Result.Success;
			if (oProj != null)
			{
				IAssociatedProperty oCompare = NewComponent<IAssociatedProperty>();
				//use the collection to find
				oResult = oProj.AssociatedProperties.FindByKey<IAssociatedProperty>(obj[0], ref oCompare);
				IAssociatedProperty oAPT = NewComponent<IAssociatedProperty>();
				// += folds each step's result into oResult, and the popup is opened whatever the
				// find and copy returned.
				oResult += oAPT.CopyFrom(oCompare);
				oResult += CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocChangeClosed), oAPT);
			}
			return oResult;
		}

		/// <summary>
		/// obj[0] is the site edited in the popup. After validation, the stored record is loaded by
		/// key and the editable fields are copied onto it before Update, so fields not listed below
		/// keep their stored values.
		/// </summary>
		public Result OnAssocChangeClosed(params object[] obj)
		{
			Result oResult = Result.Success;
			if (obj.Length > 0)
			{
				IAssociatedProperty oAPT = obj[0] as IAssociatedProperty;
				if (oAPT != null)
				{
					IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
					if (oProj != null)
					{
						if (ValidateAssociatedSite(oAPT))
						{
							IAssociatedProperty oChange = NewComponent<IAssociatedProperty>();
							//Find the apply to update
							oChange.AssociatedPropertyKey = oAPT.AssociatedPropertyKey;
							oResult = oChange.LoadByKey();

							// A load that succeeds but finds no row is skipped as well, so a key
							// removed in the meantime leads to no update.
							if (oResult.IsSuccess && !oResult.IsNoDataFound)
							{
								// update the record
								oChange.Type = oAPT.Type;
								oChange.SiteRelationship = oAPT.SiteRelationship;
								oChange.SiteStatus = oAPT.SiteStatus;
								oChange.StartDateTime = oAPT.StartDateTime;
								oChange.EndDateTime = oAPT.EndDateTime;
								oChange.Comments = oAPT.Comments;
								oChange.Address.AddressKey = oAPT.Address.AddressKey;
								oChange.Asset.AssetKey = oAPT.Asset.AssetKey;
								oChange.Property.PropertyKey = oAPT.Property.PropertyKey;
								oChange.Parcel.ParcelKey = oAPT.Parcel.ParcelKey;
								// Floor and room are assigned as whole objects, while address,
								// asset, property and parcel get only their keys copied.
								oChange.BuildingFloor = oAPT.BuildingFloor;
								oChange.BuildingRoom = oAPT.BuildingRoom;
								oChange.LinearFromFeet = oAPT.LinearFromFeet;
								oChange.LinearToFeet = oAPT.LinearToFeet;
								oChange.LinearFromMeters = oAPT.LinearFromMeters;
								oChange.LinearToMeters = oAPT.LinearToMeters;
								oResult = oChange.Update();
								// update it successfully process to the next state
								if (oResult.IsSuccess)
								{
									// The application state advances only when the project has
									// exactly one associated site; with more, only the reload
									// runs.
									if (oProj.AssociatedSites.Count == 1)
									{
										oResult = oProj.ProcessNextState();
									}

									if (oResult.IsSuccess)
									{
										// The reload runs only when the update and any state
										// change succeeded.
										oResult = ReloadApplication();
									}
								}
							}
						}
					}
				}
			}
			return oResult;
		}

		#endregion

		#region OnAssocPropAdd
		public Result OnAssocPropAdd()
		{
			Result oResult = Result.Success;
			// A null site opens the selection popup empty; OnAssocPopupClosed receives what it
			// returns.
			oResult = CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocPopupClosed), null);
			return oResult;
		}

		public Result OnAssocPopupClosed(params object[] obj)
		{
			Result oResult = Result.Success;
			if (obj.Length > 0)
			{
				IAssociatedProperty oAPT = obj[0] as IAssociatedProperty;
				if (oAPT != null)
				{
					//all of the keys must be above one for us to add them
					if ((oAPT.Type == ApplicationSiteOption.ADDRESS && oAPT.Address.AddressKey > 1) ||
						(oAPT.Type == ApplicationSiteOption.ASSET && oAPT.Asset.AssetKey > 1) ||
						(oAPT.Type == ApplicationSiteOption.PARCEL && oAPT.Parcel.ParcelKey > 1) ||
						(oAPT.Type == ApplicationSiteOption.PROPERTY && oAPT.Property.PropertyKey > 1))
					{
						// Only a site whose key for its own Type is above 1 gets here, for example
						// Type PARCEL with ParcelKey 1 adds nothing and still returns Success.
						IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
						if (oProj != null)
						{
							//Set up the primary key and set the type.
							oAPT.ProjectApplication.ProjectApplicationKey = oProj.ProjectApplicationKey;
							// The project key and the not-linked flag are set before
							// ValidateAssociatedSite, so the duplicate check sees the site as it
							// will be stored.
							oAPT.isLinkedLocation = false;

							//validate
							if (ValidateAssociatedSite(oAPT))
							{
								//insert it into the Database
								oResult = oAPT.Add();
								// Associated Site was successfully created, process the state
								if (oResult.IsSuccess)
								{
									// Same rule as in OnAssocChangeClosed: the state advances only
									// when the project has exactly one associated site.
									if (oProj.AssociatedSites.Count == 1)
									{
										oResult = oProj.ProcessNextState();
									}

									if (oResult.IsSuccess)
									{
										oResult = ReloadApplication();
									}
								}
							}
						}
					}
				}
			}
			return oResult;
		}
		#endregion
		#region OnValuationAdd
		/// <summary>Support Onclick of a valuation</summary>
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result OnValuationAdd()
		{
			// Opens the valuation popup in "Add" mode with 1 in the key position; LoadValuation is
			// the close callback and casts its first argument to bool, so the popup must close
			// with a bool first.
			Result oResult = Result.Success;
			try
			{
				IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
				if (oProj != null)
				{
					//Load the ProjValuationApplet in insert mode
					oResult = CallChildApplet("Welririx.CDR.Project.ProjValuationApplet", new EventDelegate(this.LoadValuation), 1, oProj.ProjectApplicationKey, "Add");
				}
			}
			catch (Exception e)
			{
				// An exception becomes a Severe result with code 1010 carrying the exception and
				// its message.
				oResult = new Result(1010, ResultSeverity.Severe, e.Message, e);
			}
			return oResult;
		}
		#endregion
		#region OnValuationUpdate
		/// <summary>Handles the edit of a valuation</summary>
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result OnValuationUpdate(object key)
		{
			Result oResult = Result.Success;
			try
			{
				IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
				if (oProj != null)
				{
					//Load the ProjValuationApplet in update mode using key
					oResult = CallChildApplet("Welririx.CDR.Project.ProjValuationApplet", new EventDelegate(this.LoadValuation), key, oProj.ProjectApplicationKey, "Update");
				}
			}
			catch (Exception except)
			{
				// Here the exception is shown in an error box instead, and oResult stays Success.
				OpenErrorBox(except);
			}
			return oResult;
		}
		#endregion
		#region OnValuationDelete
		/// <summary>
		/// Removes the selected record from the grid and deletes it using IValuation.DeleteValuation
		/// </summary>
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result OnValuationDelete()
		{
			Result oResult = Result.Success;
			IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
			// A missing grid state or an empty DeletedKeys list returns an Error result with code
			// 100 before any work is done.
			GridState oState = (GridState)GetControlValueContaining("GDProjValuation0");
			if (oState == null || oState.DeletedKeys.Count == 0)
			{
				return new Result(100L, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
			}
			if (oProj != null)
			{
				// Only the first deleted key is used; parsing its ToString text accepts a key
				// boxed as an int or as a string, and a key of 1 or below skips both the delete
				// and the reload.
				int iValuationKey = int.Parse(oState.DeletedKeys[0].ToString());
				if (iValuationKey > 1)
				{
					//delete old component
					if (oProj.IsLoaded)
					{
						IValuation oVal = (IValuation)ServerApplication.NewComponent("Welririx.CDR.Project.Valuation", null, CurrentUser);
						if (oVal != null)
						{
							oVal.ValuationKey = iValuationKey;
							oResult = oVal.DeleteValuation();
						}
					}

					if (oResult.IsSuccess)
					{
						// true is passed because LoadValuation requires a bool as its first
						// argument.
						oResult += LoadValuation(new object[1]
						{
					true
						});
					}
				}
			}
			return oResult;
		}
		#endregion
		#region LoadValuation
		/// <summary>
		/// Calls UpdateApplicationValuation on the ProjApplication
		/// </summary>
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result LoadValuation(params Object[] keys)
		{
			// Reloads the project, then sums the valuations into its totals: every
			// CalculatedValuation counts, but BuildingArea only where the setup uses square
			// footage, so 1000 with area 200 (square footage) plus 500 with area 50 (not) gives
			// 1500 and 200. UpdateApplicationValuation then stores the totals.
			Result oResult = Result.Success;
			// keys[0] must be a boxed bool; an empty array or another type throws.
			bool bRefreshGrid = (bool)keys[0];
			IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_APPL);
			if (oProj != null)
			{
				oResult = oProj.LoadByKey();
				if (oResult.IsSuccess)
				{
					// Totals are reset before summing so repeated calls do not add onto the
					// previous totals.
					oProj.CalculatedValuation = 0.0m;
					oProj.BuildingArea = 0;
					foreach (IValuation oVal in oProj.Valuations)
					{
						oProj.CalculatedValuation += oVal.CalculatedValuation;
						if (oVal.ValuationSetup.UseSquareFootage)
						{
							oProj.BuildingArea += oVal.BuildingArea;
						}
					}
					oResult = oProj.UpdateApplicationValuation();
				}
			}
			// The grid is refreshed even when the project was not found or did not load.
			GridState oState = (GridState)GetControlValueContaining("GDProjValuation0");
			if (oState != null)
			{
				oState.Refresh(true);
			}
			return oResult;
		}
		#endregion

		#region "Model Tab events"
		/// <summary>
		/// Event Handler for launching the Model Add modal dialog
		/// </summary>
		public Result OnModelAdd()
		{
			// Opens the model dialog in add mode with -1 as the model key; a project with no
			// characteristic group gets a message instead.
			Result oResult = Result.Success;
			IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(m_APPL);

			if (oProjectApplication != null)
			{

					string charGroup = oProjectApplication.ModelCharacteristicGroup.ToString();
					// The group's text counts as selected only when it is neither empty nor a
					// single space.
					if (charGroup != null && charGroup.Length > 0 && !String.Equals(charGroup, " "))
					{
						oResult += CallChildApplet(ModelAppletMoniker,
						new EventDelegate(this.OnModelAddDialogClose),
						true, oProjectApplication.PrimaryKey, -1);   // isNotUpdateDialog, ProjApplicationKey, (-1) for new option
					}
					else
					{
						this.OpenMessageBox("A characteristic group must be selected before adding models.");
					}

			}
			return oResult;
		}

		/// <summary>
		/// Event Handler for launching the Model Update dialog.
		/// </summary>
		public Result OnModelUpdate(Object	characteristicKey)
		{
			// false marks the dialog as an update; characteristicKey must be a boxed int or the
			// cast throws.
			Result oResult = Result.Success;
			IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(m_APPL);

			oResult += CallChildApplet(ModelAppletMoniker,	new	EventDelegate(this.OnModelUpdateDialogClose),
				false, oProjectApplication.PrimaryKey, (int)characteristicKey);						                   
			return oResult;
		}

		/// <summary>
		/// Event Handler for deleting a Model record
		/// </summary>
		public Result OnModelDelete()
		{
			// Each deleted key is removed from the database by DeleteModel and from the in-memory
			// Models collection, then the grid reloads from the database. Results are folded
			// together, so one failed delete does not stop the rest.
			Result	oResult = Result.Success;
			IProjectApplication	oProjectApplication = (IProjectApplication)this.CompList.GetByID(m_APPL);

			GridState gsModel	= this.GetControlValueContaining(TabPage_ModelGridID) as GridState;
			ArrayList alModelKeys = gsModel.DeletedKeys;
			foreach(int ModelKey in alModelKeys)
			{
				oResult += this.DeleteModel(ModelKey);
				oResult += oProjectApplication.Models.RemoveByKey(ModelKey);
			}
			oResult += PopulateModelGrid();
			return oResult;
		}

		/// <summary>
		/// Event Handler for after the Model Add modal window is closed.
		/// Expects that the add modal window passed in the ProjectModelKey that was inserted
		/// </summary>
		public Result OnModelAddDialogClose(params object[] args)
		{
			// args[0] is the key of the model the dialog inserted; the model is loaded by that key
			// and added to Models before the grid is rebuilt. A close with no arguments changes
			// nothing.
			Result	oResult = Result.Success;
			if (args.Length > 0)
			{
				int	intOptionKey = (int)args[0];
				IProjectModel	oProjModel = (IProjectModel)ServerApplication.NewComponent(ProjectModelClass, null, this.CurrentUser);
				oProjModel.PrimaryKey = intOptionKey;
				oResult += oProjModel.LoadByKey();
	
				IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(m_APPL);
                oProjectApplication.Models.Add(oProjModel);
				
                oResult += PopulateModelGrid();
			}
			return oResult;
		}

		/// <summary>
		///Event Handler for after the Model Update modal window is closed.
		///Expects that the add modal window passed in the ProjectModelKey that was updated
		/// </summary>
		public Result OnModelUpdateDialogClose(params object[] args)
		{
			// args[0] is the updated model's key; the copy already in Models is reloaded in place
			// so the grid shows the saved values.
			Result	oResult = Result.Success;
			if (args.Length > 0)
			{
				int	intModelKey = (int)args[0];
	
				IProjectModel	oProjectModel = null;
				IComponent		oProjectModelComponent = null;
				IProjectApplication oProjectApplication = (IProjectApplication)CompList.GetByID(m_APPL);
				oProjectApplication.Models.FindByKey(intModelKey, ref oProjectModelComponent);
				oProjectModel	= oProjectModelComponent as IProjectModel;

				oProjectModel.LoadByKey();
				oResult += PopulateModelGrid();
			}
			return oResult;
		}
		
		/// <summary>Delete a IProjectModel record by key.  Handles transaction management, and error catching.</summary>
		/// <param name="primaryKey">ModelKey to be deleted.</param>
		protected Result DeleteModel(int primaryKey)
		{
			// The model is loaded first and ProcessCollectionsRecursively is set so its delete
			// includes its collections; a failed load returns before any transaction starts.
			Result	oResult	= Result.Success;

			//initialize project model with key.
			IProjectModel	oProjectModel	= (IProjectModel)ServerApplication.NewComponent(ProjectModelClass, null, this.CurrentUser);
			oProjectModel.PrimaryKey = primaryKey;
			oResult += oProjectModel.LoadByKey();
			oProjectModel.ProcessCollectionsRecursively = true;

			if(oResult.HasFailed)
				return oResult;

			oResult += oProjectModel.BeginTransaction();
			try
			{
				oResult		+= oProjectModel.Delete();
				// oResult already holds the load and BeginTransaction results, so a failed begin
				// ends in rollback rather than commit.
				if(oResult.IsSuccess)
				{
					oResult += oProjectModel.CommitTransaction();
				}
				else
				{
					oResult += oProjectModel.RollBackTransaction();
				}
			}
			catch(Exception e)
			{
				// Any exception from the delete or commit rolls back and is shown in an error box
				// rather than thrown.
				oResult		+= oProjectModel.RollBackTransaction();
				OpenErrorBox(e);
			}

			return oResult;
		}
		#endregion Model events

		#region Model Grid and Populate methods
		/// <summary>
		/// Reloads the project's models through LoadByModelType(true), turns them into grid rows
		/// with SetupModelGridData and FillData, and hands the table to the grid state if one
		/// exists, otherwise to the grid control.
		/// </summary>
		private Result PopulateModelGrid()
		{
			Result	oResult = Result.Success;

			IProjectApplication	oProjectApplication = (IProjectApplication)CompList.GetByID(m_APPL);

			oProjectApplication.Models.ProjectApplication = oProjectApplication.ProjectApplicationKey;
			oResult += oProjectApplication.Models.LoadByModelType(true);

			// WEbgrid Update start
			GridState gsModel = (GridState)GetControlValueContaining(TabPage_ModelGridID);
			Grid gdModel = (Grid)FindControl(TabPage_ModelGridID);

			DataTable	dtModels = new DataTable();
			this.SetupModelGridData(dtModels);

			foreach(IProjectModel oModel in oProjectApplication.Models)
			{
				this.FillData(oModel, dtModels);
			}
			if (gsModel != null)
			{
				gsModel.AddData(dtModels, false);
			}
			else if(gdModel != null)
			{
			    gdModel.AddData(dtModels, false);
			}

			return oResult;
		}
		/// <summary>
		/// The column order must match the value arrays in FillData, since Rows.Add places values
		/// by position.
		/// </summary>
		private void SetupModelGridData(DataTable TempTable)
		{
			//Add the  columnsheaders and set there data type
			TempTable.Columns.Add("gcModelNumber", typeof(int));
			TempTable.Columns.Add("gcModelTitle", typeof(string));
			TempTable.Columns.Add("gcModelComments", typeof(string));
			TempTable.Columns.Add("gcOptionModelNumber", typeof(int));
			TempTable.Columns.Add("gcOptionModelTitle", typeof(string));
			TempTable.Columns.Add("gcOptionModelComments", typeof(string));
		}
		private void FillData(IProjectModel baseModel, DataTable modelTable)
		{
			// A model without options still gets one row with option key 1 and empty option text;
			// a model with three options gets three rows that repeat the model columns.
			if (baseModel.Options.Count == 0)
			{
				modelTable.Rows.Add(new Object[] 
				{
				    baseModel.ProjectModelKey,
				    baseModel.ModelTitle,
				    baseModel.Comments,
    				1,
				    "",
				    ""
				});
				return;
			}
			foreach(IProjectModel oOption in baseModel.Options)
			{
				modelTable.Rows.Add(new Object[] 
				    {
				        baseModel.ProjectModelKey,
				        baseModel.ModelTitle,
				        baseModel.Comments,
				        oOption.ProjectModelKey,
				        oOption.ModelTitle,
				        oOption.Comments
				    }
				);
			}
		}

		/// <summary>
		/// Removes the session entry OnViewModel stored, so no source grid id stays behind after
		/// the popup closes.
		/// </summary>
		public Result OnModelOptionViewDialogClose(params Object[] args)
		{
			Result	oResult = Result.Success;

			if(VContext.Session[this.SessionPopupSource] != null)
			{
				String	sourceGridControlKey = (String)VContext.Session[this.SessionPopupSource];
				VContext.Session.Remove(this.SessionPopupSource);
			}
			return oResult;
		}

		/// <summary>
		/// optionKey must be a boxed int; the option is loaded and the loaded component is handed
		/// to the option applet, and a failed load opens nothing.
		/// </summary>
		public Result OnViewOption(Object	optionKey)
		{
			Result	oResult = Result.Success;
			IProjectModel oModel = (IProjectModel)NewComponent(ProjectModelClass);
			if (oModel != null)
			{
                oModel.ProjectModelKey = (int)optionKey;
				oResult = oModel.LoadByKey();
				if (oResult.IsSuccess)
				{
					oResult += CallChildApplet("Welririx.CDR.Project.ProjApplicationOptionApplet",	new EventDelegate(this.OnModelOptionViewDialogClose), oModel);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Collects model keys from the source grid's rows, adding a key only when it differs from
		/// the row before, so FillData's adjacent rows per model collapse: rows 5, 5, 7 give "5"
		/// and "7". The list goes to the model dialog together with the loaded model.
		/// </summary>
		public Result OnViewModel(Object	modelKey)
		{
			Result	oResult = Result.Success;

			// Check if the modelKey has a matching key on the grid - holds list of all options for the model.
			IProjectModel oModel = (IProjectModel)ServerApplication.NewComponent(ProjectModelClass, null, this.CurrentUser);
			ArrayList	projectModelOptionKeyMatches = new ArrayList();

			GridState oState = (GridState)GetControlValue(VContext.SourceID);

			if(oModel != null && projectModelOptionKeyMatches != null && oState != null)
			{
				int	   prevModelKey = -1;
				for(int i=0; i<oState.Data.Count; ++i)
				{
					int	   currentModelkey = (int)oState.Data[i].Row["gcModelNumber"]; 
					if(currentModelkey != prevModelKey)
						projectModelOptionKeyMatches.Add(oState.Data[i].Row["gcModelNumber"].ToString());

					prevModelKey = currentModelkey;
				}
			
				oModel.ProjectModelKey = (int)modelKey;
				oResult = oModel.LoadByKey();
				if (oResult.IsSuccess)
				{
					// The source grid id is kept in session so OnModelOptionViewDialogClose can
					// find and remove it.
					VContext.Session[this.SessionPopupSource] = VContext.SourceID;
					oResult += CallChildApplet(ModelAppletMoniker,	new EventDelegate(this.OnModelOptionViewDialogClose), false, oModel.ProjectApplication.ProjectApplicationKey, modelKey, projectModelOptionKeyMatches);
				}
			}
			return oResult;
		}
		#endregion

		#region OnChangeCharacteristicGroup

		/// <summary>
		/// Opens the characteristic-group dialog with UpdateModel as the close callback; a project
		/// whose key is 1 opens nothing.
		/// </summary>
		public Result OnChangeCharacteristicGroup()
		{
			Result				oResult = Result.Success;
			IProjectApplication oProjectApp = (IProjectApplication)this.CompList.GetByID(m_APPL);
			if (oProjectApp != null && oProjectApp.ProjectApplicationKey != 1)
			{
				oResult += this.CallChildApplet(ChangeCharacteristicGroupAppletMoniker,
				new EventDelegate(this.UpdateModel), (int)oProjectApp.PrimaryKey);
			}
			return oResult;
		}

		#endregion

		#region OngEventLogRowAdd
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result	OngEventLogRowAdd()
		{
			// Clears the shared event-log component so the form opens empty, and saves true so
			// OnClickSaveEventLog adds a new entry.
			Result   oResult				= Result.Success;
			ILog	 applicationEventLog	= (ILog)this.CompList.GetByID(m_COMPID_EventLog);
			if(applicationEventLog != null)
			{
				oResult += applicationEventLog.Clear();
				this.SaveStateValue("IsAddNotUpdate", true);
				oResult += OpenModalWindow(PagePath + "/ProjApplViewerEventLogGridUpdate.aspx", 620, 436, "Event Log");
			}
			return oResult;
		}
		#endregion
		#region OngEventLogRowChange
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public Result	OngEventLogRowChange(params Object[] obj)
		{
			// obj[0] must be a boxed int log key; the entry is loaded into the shared component,
			// and the update flag is saved and the form opened only if the clear and load
			// succeeded.
			Result	oResult = Result.Success;

			ILog	   applicationEventLog	= (ILog)this.CompList.GetByID(m_COMPID_EventLog);
			if(applicationEventLog != null)
			{
				oResult	+= applicationEventLog.Clear();
				if(oResult.IsSuccess)
				{
					applicationEventLog.LogKey = ((int)obj[0]);
					oResult	+= applicationEventLog.Load();
				}
	
				if(oResult.IsSuccess)
				{	
					this.SaveStateValue("IsAddNotUpdate", false);
					oResult += OpenModalWindow(PagePath + "/ProjApplViewerEventLogGridUpdate.aspx", 620, 436, "Event Log");				
				}
			}
			return oResult;
		}
		#endregion
    	#region OnClickSaveEventLog
		/// <returns>Result.Success if succeeds, non Success if fails</returns>
		public  Result	OnClickSaveEventLog(params Object[] obj)
		{
			// Saves only after the page controls validate and a mode flag has been saved; with no
			// flag nothing is written. The state advances after a successful add or update, and
			// the flag is cleared and the modal closed only on success, so a failed save can be
			// retried in the same mode.
			Result	oResult = Result.Success;
			if(this.ValidatePageControls())
			{
				ILog	   applicationEventLog	= (ILog)this.CompList.GetByID(m_COMPID_EventLog);
				if(applicationEventLog != null)
				{
					IProjectApplication	oProjectApplication	= (IProjectApplication)this.CompList.GetByID(m_APPL);
					if(oProjectApplication != null && this.GetStateValue("IsAddNotUpdate") != null)
					{
						bool	IsAddNotUpdate = (bool)this.GetStateValue("IsAddNotUpdate");
						if(!IsAddNotUpdate)
						{
							oResult	+=	this.UpdateEventLog(applicationEventLog, oProjectApplication);
						}
						else
						{
							oResult +=	this.AddEventLog(applicationEventLog, oProjectApplication);	
						}
	
						if (oResult.IsSuccess)
						{
							oResult += oProjectApplication.ProcessNextState();
						}
	
						if(oResult.IsSuccess)
						{
							this.ClearStateValue("IsAddNotUpdate");
							base.CloseModalView("UpdateEventLogGrid");
						}
					}
				}
			}
			return oResult;
		}
		#endregion
	}
}
