/*
 * Drives the conditions grid for a project application shown inside a containing applet. It keeps
 * one ProjectApplication component in CompList, loads it by key in InitView or InitViewEx, and
 * sets the grid's add, edit, delete and view rights from the parent delegate's access settings and
 * the application's status code. Client IDs of grids are gathered into m_GridNamesList, saved to
 * and restored from applet state, and searched by GetGridID to find posted grid state. Add and
 * change open ProjConditionApplet as a child, and LoadCondition reloads the grid when it returns;
 * delete and the condition type popup are handled here.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Welririx.Core;

using Welririx.Core.Security;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Presentation;

using Welririx.Application;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.MessageQueueManager;

using Welririx.Security;
using Welririx.People;
using Welririx.Contractors;
using Welririx.License;
using Welririx.Licensing;
using Welririx.Address;
using Welririx.LocationO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.CDR.Project
{
/// <summary>
///		Summary description for ProjectApplicationApplet.
/// </summary>
public class ProjConditionGridApplet : ContainedVisualApplet
{
	#region constants
	/// <summary>
	/// Id under which the ProjectApplication component is registered in CompList and fetched with
	/// GetByID by the handlers below.
	/// </summary>
	private const string m_Proj			= "ProjectApplication";
	/// <summary>
	/// Action codes for GetGridCellData: 1 reads the grid's added rows, any other value (2 here)
	/// reads its updated rows.
	/// </summary>
	private const int m_nActionAdd		= 1;
	private const int m_nActionUpd		= 2;
	private const string m_GridNames    = "GridNames";
	/// <summary>
	/// State flag set true in PopupClosed when a condition type key from the popup is written into
	/// the grid; reset to false in SetDefaultValues and cleared in CleanUpStateSettings.
	/// </summary>
	private const string m_KeyFromPopup = "KeyFromPopup";

	#endregion constants

	#region private data
	/// <summary>
	/// Client IDs of the grids on this applet and its contained control; null until
	/// SetDefaultValues or RetrieveStateSettings assigns it.
	/// </summary>
	private ArrayList m_GridNamesList = null;
	#endregion private data

#region constructor logic
public ProjConditionGridApplet():base()
{
}

#endregion constructor logic



#region property logic

protected override string PageUrl
{
	get { return PagePath + "/ProjConditionGrid.ascx"; }
}

#endregion property logic

	#region SessionVariable
	/// <summary>
	/// Store source control name
	/// </summary>
	protected string SessionPopupSource
	{
		// Session key scoped by instance id, so each instance keeps its own popup source entry;
		// written in ProjConditionTypePopup, read and removed in PopupClosed.
		get{ return VContext.InstanceId + "_SOURCE";}
	}

	#endregion SessionVariable	

#region logic

protected override Result SetDefaultValues()
{
	Result _result = base.SetDefaultValues();

	SaveStateValue(m_KeyFromPopup,false);

	// Starts an empty list; InitViewEx and InitialLoad add to it and SaveStateSettings keeps it
	// across requests.
	m_GridNamesList = new ArrayList();

	if(_result.IsSuccess)
	{
		if(CompList != null)
		{
			CompList.Clear();
		}
		// Registers the ProjectApplication component type under m_Proj so that later
		// GetByID(m_Proj) calls find it.
		CompList.Add("Welririx.CDR.Project.ProjectApplication",  m_Proj);
	}
	return _result;
}

	/// <summary>
	/// Removes all the saved state.
	/// </summary>
	protected override void CleanUpStateSettings()
	{
		base.CleanUpStateSettings();

		ClearStateValue(m_GridNames);
		ClearStateValue(m_KeyFromPopup);
		// cleanup state value
		ClearStateValue("ExtCond");
	}

	/// <summary>
	/// Override to restore state values
	/// </summary>
	/// <returns></returns>
	protected override Result RetrieveStateSettings()
	{
		Result _result = base.RetrieveStateSettings();

		// Whatever SaveStateSettings stored; null when nothing was saved, so later users of the
		// list must allow for null.
		m_GridNamesList = (ArrayList)GetStateValue(m_GridNames);

		return _result;
	}

	/// <summary>
	/// Override to stor eapplet state
	/// </summary>
	/// <param name="final"></param>
	protected override void SaveStateSettings(bool final)
	{
		base.SaveStateSettings(final);

		SaveStateValue(m_GridNames, m_GridNamesList);
	}

	public override Result InitView(object key)
	{
		Result _result = Result.Success;

		if(_result.IsSuccess)
		{
			if(key != null)
			{
				// Non-int keys and keys of 0 or 1 skip loading; the component is cleared first so
				// no earlier values remain, then loaded by the given key.
				if( key is int && (int)key > 1)
				{
					IProjectApplication _BaseComp = (IProjectApplication)CompList.GetByID(m_Proj);
					_BaseComp.Clear();
					_BaseComp.ProjectApplicationKey = (int)key;

					_result = _BaseComp.LoadByKey();
				}
				// The base InitView result replaces the load result, and the base call runs only
				// when a key is given.
				_result = base.InitView(key);
			}
		}
		return _result;
	}

	public override Result InitViewEx(object key, UserControlContainer ucc)
	{
		Result _result = Result.Success;

		_result = base.InitViewEx(key, ucc);

		if(_result.IsSuccess)
		{
			// Any control in the container sets ExtCond, which InitialLoad reads to stretch the
			// grid.
			if(ucc.Controls.Count>0)
			{
				SaveStateValue("ExtCond",true);

				// get user control name
				
				foreach(Control c in ucc.Controls)
				{
					// Only the container's children and grandchildren are examined, so a Grid
					// nested deeper is not recorded.
					foreach (Control d in c.Controls)
					{
						if (d != null)
						{
							Grid _grid = d as Grid;
							if (_grid != null)
							{
								if(m_GridNamesList != null)
								{
									// Only grids with a non-empty client ID are recorded.
									if(_grid.ClientID.Length>0)
										m_GridNamesList.Add(_grid.ClientID.ToString());
								}
							}
						}
					}
				}
			}
			if(key != null)
			{
				// Same load as InitView, but here it runs after the base InitViewEx and only when
				// that succeeded.
				if( key is int && (int)key > 1)
				{
					IProjectApplication _BaseComp = (IProjectApplication)CompList.GetByID(m_Proj);
					_BaseComp.Clear();
					_BaseComp.ProjectApplicationKey = (int)key;

					_result = _BaseComp.LoadByKey();
				}
			}
		}
		return _result;
	}

protected override Result InitialLoad()
{
	Result _result = base.InitialLoad();

	long _appletID = ParentDelegate.AppletID;

	Grid _gridConditions = (Grid)FindControl("gConditions");
	if(_gridConditions!=null)
	{
		// ExtCond is true when InitViewEx found controls in the container; the grid then follows
		// the bottom and right edges.
		object _extCond = GetStateValue("ExtCond");
		// if has external condition user control, then adjust grid properties
		if(_extCond!=null && (bool)_extCond)
		{
			_gridConditions.FollowsBottomEdge = true;
			_gridConditions.FollowsRightEdge = true;
		}
	
		// Rights are applied only when gConditions is found, and the result is combined into the
		// base result.
		_result += SetAccessFromType();			
		if(m_GridNamesList != null)
		{
			if(_gridConditions.ClientID.Length>0)
				m_GridNamesList.Add(_gridConditions.ClientID.ToString());
		}
	}
	
	return _result;
}

public override Result OnValidate()
{
	Result _result = Result.Success;

	_result = base.OnValidate ();

	return _result;
}

/// <summary>
/// Builds a Condition from the single added or updated row of gConditions and saves it through the
/// project application. For action 2 the existing condition is loaded by the row's ConditionKey and
/// the approval, applied and supervisor fields are read too; otherwise the new condition is
/// attached to the application. A date that fails to convert sets error 1004, after which most
/// field reads and the save are skipped.
/// </summary>
private Result DoAddOrUpdateCondition(int nAction)
{
	Result _result = Result.Success;

	NewComponent("Welririx.CDR.Project.ConditionType");
	ICondition _condition = (ICondition)NewComponent("Welririx.CDR.Project.Condition");
	string sGridName = "gConditions";

	IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);
	if(_projAppl!=null)
	{
		string _condTypeKeyValue = GetGridCellData("ConditionType.ConditionTypeKey", sGridName, nAction);
		// This conversion is outside any try, so a cell that cannot convert to int throws out of
		// the method.
		int _nCondTypeKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(_condTypeKeyValue);

		if(nAction==m_nActionUpd)
		{
			string _appKeyValue = GetGridCellData("ConditionKey", sGridName, nAction);
			_condition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(_appKeyValue);
			_condition.LoadByKey();
		}
		else
		{
			_condition.ProjectApplication = _projAppl;
		}

		// common logic for add and upd
		_condition.ConditionType.Code = GetGridCellData("ConditionType.Code", sGridName, nAction);
		_condition.ConditionType.ConditionTypeKey = _nCondTypeKey;
				
		_condition.ApprovalCode.Code = GetGridCellData("ApprovalCode.Code", sGridName, nAction);

		if(nAction==m_nActionUpd)
		{
			// for upd only
			string _dateValue = GetGridCellData("ApprovedDateTime", sGridName, nAction);
			try
			{
				_condition.ApprovedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString (_dateValue);		
			}
			catch(Exception ex)
			{
				_result = new Result(1004, ResultSeverity.Error, ex.Message, ex);
			}
			if(_result.IsSuccess)
			{
				_condition.ApprovedBy.EmployeeID = GetGridCellData("ApprovedBy.EmployeeID", sGridName, nAction);
				_condition.AppliedBy.EmployeeID = GetGridCellData("AppliedBy.EmployeeID", sGridName, nAction);
			}
			if(_result.IsSuccess)
			{
				_dateValue = GetGridCellData("AppliedDateTime", sGridName, nAction);
				try
				{
					_condition.AppliedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString (_dateValue);		
				}
				catch(Exception ex)
				{
					_result = new Result(1004, ResultSeverity.Error, ex.Message, ex);
				}
			}
			string _checkMarkValue = GetGridCellData("IsSupervisorRequired", sGridName, nAction);
			// True only when the cell text is exactly "Y"; any other text gives false.
			_condition.IsSupervisorRequired = _checkMarkValue.ToString()=="Y"?true:false;
		}

		if(_result.IsSuccess)
		{
			_condition.AssignedTo.EmployeeID = GetGridCellData("AssignedTo.EmployeeID", sGridName, nAction);
		}
		if(_result.IsSuccess)
		{
			_condition.Comments = GetGridCellData("Comments", sGridName, nAction);
		}

		if(nAction==m_nActionUpd)
		{
			string _appKeyValue = GetGridCellData("ConditionKey", sGridName, nAction);
			_condition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(_appKeyValue);
			// The update is sent only when every field converted.
			if(_result.IsSuccess)
			{
				_result = _projAppl.UpdateCondition(_condition);
			}
		}
		else
		{
			if(_result.IsSuccess)
			{
				_result = _projAppl.AddCondition(_condition);
			}
		}

		// Application keys of 0 or 1 skip this; otherwise the posted grid state is marked for
		// refresh and the application reloaded.
		if (_projAppl.ProjectApplicationKey > 1 )
		{
			string gridID = GetGridID(sGridName);
			GridState _gs = (GridState) GetControlValue(gridID);
			if (_gs != null)
			{
				_gs.Refresh(true); 
			}
			_projAppl.LoadByKey();
		}
	}

	return _result;
}

/// <summary>
/// Opens ProjConditionApplet in add mode with the application key; when the child returns,
/// LoadCondition reloads the grid. An exception goes to OpenErrorBox and the method still returns
/// success.
/// </summary>
public Result OnConditionAdd()
{
	Result _result = Result.Success;

	try
	{
		IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);
		if(_projAppl!=null)
		{
			#region call applet
			_result = CallChildApplet("Welririx.CDR.Project.ProjConditionApplet", new EventDelegate(this.LoadCondition),
				m_nActionAdd, _projAppl.ProjectApplicationKey, "Add");
			#endregion call applet
		}
	}	
	catch (Exception exp)
	{
		OpenErrorBox(exp);
	}

	return _result;
}
/// <summary>
/// Callback for the child condition applet; the keys it passes are not used. Finds the grid state
/// whose name contains gConditions, reloads the application's conditions and refreshes the grid;
/// without such a grid state nothing is reloaded.
/// </summary>
public Result LoadCondition(params object[] keys)
{
	Result _result = Result.Success;

	GridState _gs = GetControlValueContaining("gConditions") as GridState;
	if (_gs != null)
	{
		IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);
		_projAppl.Conditions.Load();
		_gs.Refresh(true);
	}
	
	return _result;
}

/// <summary>
/// Same as OnConditionAdd but passes the chosen key and "Update" to the child applet.
/// </summary>
public Result OnConditionChange(object key)
{
    Result _result = Result.Success;

	try
	{
		IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);
		if(_projAppl!=null)
		{
			#region call applet
			_result = CallChildApplet("Welririx.CDR.Project.ProjConditionApplet", new EventDelegate(this.LoadCondition),
				key, _projAppl.ProjectApplicationKey, "Update");
			
			#endregion call applet
		}
	}	
	catch (Exception exp)
	{
		OpenErrorBox(exp);
	}

	return _result;
}

/// <summary>
/// Deletes only when the grid state reports exactly one deleted key; with none or several nothing
/// is deleted, but the application is still reloaded.
/// </summary>
public Result OnConditionDelete()
{
	Result _result = Result.Success;

	ICondition _condition = (ICondition)NewComponent("Welririx.CDR.Project.Condition");

	IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);

	string gridName = GetGridID("gConditions");
	if (gridName != null)
	{
		object _gsObject = GetControlValue(gridName);
		if (_gsObject is GridState )
		{
			GridState _gs = (GridState) _gsObject;
			ArrayList _deletedItems = _gs.DeletedKeys;
			if (_deletedItems.Count == 1)
			{
				string _appKeyValue = _deletedItems[0].ToString();
				try
				{
					// A key that fails to convert becomes error 1004 and skips the delete;
					// converted keys of 0 or 1 are skipped as well.
					_condition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(_appKeyValue);
				}
				catch(Exception ex)
				{
					_result = new Result(1004, ResultSeverity.Error, ex.Message, ex);
				}
				
				if(_result.IsSuccess && _condition.ConditionKey > 1 )
				{
					_result = _projAppl.DeleteCondition(_condition);
				}
			}

			// refresh grid
			if (_projAppl != null && _projAppl.ProjectApplicationKey > 1 )
			{
				// Runs only for application keys above 1; the grid state itself is not refreshed
				// here.
				_projAppl.LoadByKey();
			}
		}
	}

	return _result;
}

/// <summary>
/// Opens the condition type search popup and saves the caller's source ID in session for
/// PopupClosed; the application is loaded first if it is not yet loaded.
/// </summary>
public Result ProjConditionTypePopup()
{
	Result _result = Result.Success;

	// _keys[0] is the modal flag and _keys[1] the application type key, in the parameter order of
	// ProjConditionTypePopupApplet.InitView(bool modal, int nProjApplTypeKey); without an
	// application, _keys[1] stays null.
	object [] _keys = new object[2];
	_keys[0] = true; // modal= true
	
	IProjectApplication _projAppl = (IProjectApplication)CompList.GetByID(m_Proj);
	if(_projAppl!=null)
	{
		if(!_projAppl.IsLoaded)
		{
			_projAppl.LoadByKey();
		}
		_keys[1] = _projAppl.ApplicationType.ApplicationTypeKey;
	}

	VContext.Session[SessionPopupSource] = VContext.SourceID;

	// call the child applet passing as parameters the applet to call,
	// the delegate function and the keys		
	_result = CallChildApplet("Welririx.CDR.Project.ProjConditionTypePopupApplet",
						new EventDelegate(this.PopupClosed),
						_keys);

	return _result;
}

public Result PopupClosed(params object [] info)
{
	GridState _gridState = FindGridState("gConditions");
	// Acts only when the popup returned a GridState and the source ID is still in session; the
	// entry is removed below, so a repeated call does nothing.
	if( info != null && info.Length>0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
	{
		string _condTypeCode = (string)VContext.Session[SessionPopupSource];

		VContext.Session.Remove(SessionPopupSource);
		GridState _gsPopup = info[0] as GridState;

		if (_gsPopup != null   && _gsPopup.SelectedRows.Count>0)
		{
			foreach (GridState.GridRow _grPopup in _gsPopup.SelectedRows)
			{
				foreach(GridState.GridCell _cellPopup in _grPopup.Cells)
				{
					if(_cellPopup.Column.ID!=null)
					{
						//sets Condition Type key and Code
						if(_cellPopup.Column.Bind.CompareTo("ConditionType.ConditionTypeKey")==0)
						{
							// Int32.Parse throws on a non-integer cell; keys of 0 or 1 are
							// ignored.
							int _nCondTypeKey = Int32.Parse(_cellPopup.Value.ToString());
							if(_nCondTypeKey > 1 && _gridState!=null)
							{
								// Writes the key into the grid's editor record at column index 10
								// and records in state that it came from the popup.
								_gridState.SetCellValue("_EDITOR_RECORD_", _gridState.Columns[10], _nCondTypeKey);
								SaveStateValue(m_KeyFromPopup,true);
							}
						}
						else if(_cellPopup.Column.Bind.CompareTo("ConditionType.Code")==0)
							SetControlValue(_condTypeCode, _cellPopup.Value.ToString());
					}
				}
			}
		}
	}

	// Returns success in every case, including when nothing was applied.
	return Result.Success;
}

/// <summary>
/// Returns the text of the cell whose column Bind equals sBind, taken from the only added row (flag
/// 1) or the only updated row (any other flag). With one updated row and sBind "Comments" it
/// returns that row's Comments text; otherwise it returns an empty string.
/// </summary>
private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
{
	string strValue="";

	string _gridName="";
	if(sGridName!=null && sGridName.Length>0)
	{
		_gridName = GetGridID(sGridName);
		if(_gridName != null)
		{
			GridState _gs = null;

			object obj = GetControlValue(_gridName);
			_gs = obj as GridState;
			if (_gs != null)
			{
				GridState.GridRowCollection _grs = null;
				if (nActionFlag == m_nActionAdd)
				{
					_grs = _gs.AddedRows;
				}
				else
				{
					_grs = _gs.UpdatedRows;
				}

				// Zero or several rows give an empty string, so callers never mix values from
				// different rows.
				if (_grs.Count == 1)
				{
					foreach(GridState.GridCell _cell in _grs[0].Cells)
					{
						if(_cell.Column.ID!=null)
						{
							if (_cell.Column.Bind.CompareTo(sBind) == 0)
							{
								strValue = _cell.Value.ToString();
								break;
							}
						}
					}
				}
			}
		}
	}
	return strValue;
}

/// <summary>
/// Returns the first saved client ID ending with sGridID; if none matches, the loop ends on the
/// last entry and that is returned, and an empty list gives an empty string.
/// </summary>
private string GetGridID(string sGridID)
{
	string gridFullName = "";
	foreach(object o in m_GridNamesList)
	{
		gridFullName =(string) o;
		if(gridFullName.EndsWith(sGridID))
			break;
	}

	return gridFullName;
}
/// <summary>
/// Scans all control values for a key equal to sGridID or containing "_" + sGridID, and returns the
/// first whose value's full type name is GridState; returns null when none matches.
/// </summary>
private GridState FindGridState(string sGridID)
{
	string _sGridID = "_" + sGridID;
	// loop through all control values to find the control value with the same name
	// or ends with the name as in the case of contained applets
	IDictionaryEnumerator _controlEnum = VContext.ControlValues.GetEnumerator();
	while (_controlEnum.MoveNext())
	{
		if( _controlEnum.Key.ToString() == sGridID || _controlEnum.Key.ToString().IndexOf(_sGridID) != -1 )
		{
			if(_controlEnum.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
			{
				return (GridState)_controlEnum.Value;
			}
		}
	}
	return null;
}

/// <summary>
/// Function is provided to enable access rights to the Add and Delete buttons based on
/// the status of the application.
/// </summary>
/// <returns></returns>
private Result SetAccessFromType()
{
	// Rights change only when a parent delegate, the decorated gConditions grid and the
	// application all exist and the parent reports a listed AccessType.
	Result res = Result.Success;

	IProjectApplication _projAppl= (IProjectApplication)CompList.GetByID(m_Proj);
	Grid conditionGrid = (Grid)FindControl(GetDecoratedName("gConditions"));
	if (ParentDelegate != null && conditionGrid != null && _projAppl != null)
	{
		string baseAccessPath = (string)GetDelegateProperty(ParentDelegate,"BaseAccessPath");
		string accessType = (string)GetDelegateProperty(ParentDelegate,"AccessType");

		string path = "";
		string fullPath = "";

		if( baseAccessPath != null && accessType != null )
		{
			// Each AccessType picks a path under BaseAccessPath and a fixed full path; an unlisted
			// type leaves both empty and the grid's rights untouched.
			switch (accessType)
			{
				case "InfoViewer" : //Application Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Application/View Application/View Activities/View Conditions/";
					break ;
				case "InspRecordResult" : //Record Inspection Results
					path = baseAccessPath + "View Conditions/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Inspection/Record Inspection Results/View Conditions/View Conditions/";
					break ;
				case "InspectionViewer" : //Inspection Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Inspection/View Inspection/View Activities/View Conditions/";
					break ;
				case "RevRecordResult" : //Record Reviewer Approval
					path = baseAccessPath + "View Conditions/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Review/Record Review Results/View Conditions/View Conditions/";
					break ;
				case "Review Viewer" ://Review Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Review/View Review/View Activities/View Conditions/";
					break;
			}

			if (path.Length >0 && fullPath.Length > 0)
			{
				// Each right is checked with path + action and fullPath + action + "/Status/" +
				// status code; for "InfoViewer", Add checks BaseAccessPath + "View Activities/View
				// Conditions/Add" with the full path ending "View Conditions/Add/Status/" plus the
				// code.
				conditionGrid.CanAdd = CurrentUser.HaveAccRight(path + "Add", fullPath + "Add/Status/" + _projAppl.ProjectApplicationStatus.Code);
				conditionGrid.CanEdit = CurrentUser.HaveAccRight(path + "Update", fullPath + "Update/Status/" + _projAppl.ProjectApplicationStatus.Code);
				conditionGrid.CanDelete = CurrentUser.HaveAccRight(path + "Delete", fullPath + "Delete/Status/" + _projAppl.ProjectApplicationStatus.Code);
				// The view check uses "View Conditions" in the short path but "View" in the full
				// one; the grid is shown or hidden by it and the result combined into res.
				res += ShowControl(GetDecoratedName("gConditions"), CurrentUser.HaveAccRight(path + "View Conditions", fullPath + "View/Status/" + _projAppl.ProjectApplicationStatus.Code));
			}
		}
	}
	return res;
}

/// <summary>
/// Repeats the rights logic of SetAccessFromType after the base load, combining the show result
/// into the load result.
/// </summary>
protected override Result LoadPrimaryComponent()
{
	Result _result= base.LoadPrimaryComponent();

	IProjectApplication _projAppl= (IProjectApplication)CompList.GetByID(m_Proj);
	Grid conditionGrid = (Grid)FindControl(GetDecoratedName("gConditions"));
	if (ParentDelegate != null && conditionGrid != null && _projAppl != null)
	{
		string baseAccessPath = (string)GetDelegateProperty(ParentDelegate,"BaseAccessPath");
		string accessType = (string)GetDelegateProperty(ParentDelegate,"AccessType");

		string path = "";
		string fullPath = "";

		if( baseAccessPath != null && accessType != null )
		{
			switch (accessType)
			{
				case "InfoViewer" : //Application Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Application/View Application/View Activities/View Conditions/";
				break ;
				case "InspRecordResult" : //Record Inspection Results
					path = baseAccessPath + "View Conditions/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Inspection/Record Inspection Results/View Conditions/View Conditions/";
				break ;
				case "InspectionViewer" : //Inspection Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Inspection/View Inspection/View Activities/View Conditions/";
				break ;
				case "RevRecordResult" : //Record Reviewer Approval
					path = baseAccessPath + "View Conditions/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Review/Record Review Results/View Conditions/View Conditions/";
				break ;
				case "Review Viewer" ://Review Viewer
					path = baseAccessPath + "View Activities/View Conditions/";
					fullPath = "CDR/Project/Status Codes/Review/View Review/View Activities/View Conditions/";
				break;
			}

			if (path.Length >0 && fullPath.Length > 0)
			{	
				conditionGrid.CanAdd = CurrentUser.HaveAccRight(path + "Add", fullPath + "Add/Status/" + _projAppl.ProjectApplicationStatus.Code);
				conditionGrid.CanEdit = CurrentUser.HaveAccRight(path + "Update", fullPath + "Update/Status/" + _projAppl.ProjectApplicationStatus.Code);
				conditionGrid.CanDelete = CurrentUser.HaveAccRight(path + "Delete", fullPath + "Delete/Status/" + _projAppl.ProjectApplicationStatus.Code);
				_result += ShowControl(GetDecoratedName("gConditions"), CurrentUser.HaveAccRight(path + "View Conditions", fullPath + "View/Status/" + _projAppl.ProjectApplicationStatus.Code));
			}
		}
	}
	return _result;
}

#endregion logic

}
}
