/*
 * Search applet for the condition type popup, limited to condition types of one application type.
 * InitView(bool, int) stores that type key in session under an instance-scoped key, PerformSearch
 * reads it back and adds it as a filter, optionally with effective and expiry date filters, and
 * CleanUpStateSettings removes it. InitView(bool, int) has to run before a search, because
 * PerformSearch unboxes the session value to int and a missing entry throws.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Data;

using Welririx.Application;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.Search;

namespace Welririx.CDR.Project
{
	/// <summary>
	///		Summary description for ProjConditionTypePopupApplet.
	///		This is the applet to provide search capabilities for 
	///		condition types
	/// </summary>
	public class ProjConditionTypePopupApplet: SearchApplet
	{
		#region constructor logic
		public ProjConditionTypePopupApplet()
			: base()
		{
		}

		#endregion constructor logic

		#region SessionVariable
		/// <summary>
		/// Store caller source value
		/// </summary>
		protected string SessionApplTypeKey
		{
			// Scoped by instance id so each popup instance keeps its own application type key.
			get{ return VContext.InstanceId + "_APPLTYPEKEY";}
		}

		#endregion SessionVariable

		#region logic

		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ProjConditionTypePopup.ascx");
		}

		public Result InitView(bool modal)
		{
			return base.InitView(modal, true, PagePath + "/ProjConditionTypePopup.ascx");
		}

		public Result InitView(bool modal, int nProjApplTypeKey)
		{
			Result _result = InitView(modal);
			VContext.Session[SessionApplTypeKey] = nProjApplTypeKey;

			return _result;
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result _result = Result.Success;

			int nApplType = (int)VContext.Session[SessionApplTypeKey]; 

			if(wheres==null)
			{
				wheres = new DBOperativeCollection();
			}
			else if(wheres.Count > 0 && 
				wheres[0].Value!=null && wheres[0].Value.ToString().Length == 0)
			{
				// A leading criterion whose value is an empty string is dropped, so an empty
				// search field adds no filter.
				wheres.RemoveAt(0);
			}

			if( wheres != null  )
			{
				// Limits results to condition types of the application type passed to InitView.
				wheres.Add(new IDOperativeByCommonID("CDR.Project", "ConditionType.ApplicationType.ApplicationTypeKey", ComparisonOperator.Equal, nApplType));

				// if show effective only is true, it will append effective and expiration dates
				string _effCtrlValue = GetDecoratedName("cbEffectiveOnly");
				// Date filters are added when the checkbox name cannot be decorated or the
				// checkbox is checked. Each adds a nested group: effective date set and on or
				// before today, and expire date set and after today.
				if(_effCtrlValue==null || (bool)GetControlValue(_effCtrlValue))
				{
					string decorator = "CDR.Project"; 
					string strFieldName = "ConditionType"; 
					DBOperativeCollection collEffective = new DBOperativeCollection();		
					collEffective.Add(new IDOperativeByCommonID(decorator, strFieldName + ".EffectiveDate", ComparisonOperator.IsNot, "null"));
					collEffective.Add(new IDOperativeByCommonID(decorator, strFieldName + ".EffectiveDate", ComparisonOperator.LessThanEqual, Welririx.Core.ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(collEffective, Concatinator.And, Concatinator.None));

					DBOperativeCollection collExpire = new DBOperativeCollection();		
					collExpire.Add(new IDOperativeByCommonID(decorator, strFieldName + ".ExpireDate", ComparisonOperator.IsNot, "null"));
					collExpire.Add(new IDOperativeByCommonID(decorator, strFieldName + ".ExpireDate", ComparisonOperator.GreaterThan, Welririx.Core.ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(collExpire, Concatinator.And, Concatinator.None));
				}

				_result = base.PerformSearch(wheres, substitute);
			}
			return _result;
		}
		
		#endregion logic

		#region overridable logic

		protected override void CleanUpStateSettings()
		{
			// Removes the session entry before base cleanup, and only when a session and the entry
			// exist.
			if(VContext.Session != null && VContext.Session[SessionApplTypeKey] != null)
			{
				VContext.Session.Remove(SessionApplTypeKey);
			}
			base.CleanUpStateSettings();
		}

		#endregion overridable logic
	}
}
