using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security.Authentication;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A detail as its own viewer edits it: its comments, its save, and its log (each add and
	/// update of the detail writes a row of it).
	/// </summary>
	public partial interface IApplicationDetail
	{
		string Comments { get; set; }
		Result UpdateApplicationDetail();
		Result RemoveAgencyChildren();
	}

	/// <summary>The detail types an application type asks for, as the set-up of them lists them.</summary>
	public partial interface IApplicationDetailTypeCollection
	{
		int ApplicationType { get; set; }
		int AddOnProcessState { get; set; }
	}

	/// <summary>A detail type as its set-up saves it.</summary>
	public partial interface IApplicationDetailType
	{
		Result AddApplicationDetailType();
	}

	/// <summary>A change of a detail: when, by whom, what.</summary>
	public interface IApplicationDetailLog : IComponent
	{
		int ApplicationDetailLogKey { get; set; }
		IApplicationDetail ApplicationDetail { get; set; }
		DateTime LogDateTime { get; set; }
		string UserName { get; set; }
		string Description { get; set; }
	}

	/// <summary>The log of a detail (set ApplicationDetail to its key, then Load).</summary>
	public interface IApplicationDetailLogCollection : IComponentCollection
	{
		int ApplicationDetail { get; set; }
	}

	public partial class ApplicationDetail
	{
		#region Properties
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>Saves the changes of the detail.</summary>
		public Result UpdateApplicationDetail()
		{
			return Update();
		}

		/// <summary>
		/// Drops the components a page extension hung under the detail before another detail is
		/// shown; a detail of this program keeps none, so there is nothing to drop.
		/// </summary>
		public Result RemoveAgencyChildren()
		{
			return Result.Success;
		}
		#endregion

		#region Save with its log
		protected override Result Add()
		{
			Result result = base.Add();
			if (result.IsSuccess) result += WriteLog("Detail added");
			return result;
		}

		protected override Result Update()
		{
			Result result = base.Update();
			if (result.IsSuccess) result += WriteLog("Detail updated");
			return result;
		}

		private Result WriteLog(string what)
		{
			IApplicationDetailLog log = (IApplicationDetailLog)ServerApplication.NewComponent(typeof(IApplicationDetailLog), CurrentUser);
			log.ApplicationDetail = this;
			log.LogDateTime = ServerApplication.GetDateNow();
			User user = CurrentUser as User;
			log.UserName = user == null ? "" : user.UserName;
			log.Description = what;
			return ((ApplicationDetailLog)log).AddLog();
		}
		#endregion
	}

	public partial class ApplicationDetailTypeCollection
	{
		#region Filters
		/// <summary>The key of the application type whose detail types are loaded.</summary>
		public int ApplicationType { get { return Filter<int>(); } set { SetFilter(value); } }
		/// <summary>The key of the milestone from which the detail types are asked.</summary>
		public int AddOnProcessState { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}

	public partial class ApplicationDetailType
	{
		/// <summary>
		/// Saves the detail type: one of the set-up's as it is; a new one as a new row, guarded, as
		/// the set-up's are, by the access item of its name (".../Application Details/name/View"),
		/// the one a type of that name has already or a new one.
		/// </summary>
		public Result AddApplicationDetailType()
		{
			if (ApplicationDetailTypeKey > 1) return Update();
			return Database.InOneTransaction(delegate
			{
				AccessItem.AccessId = Converter.CastToInt(Database.Scalar("INSERT INTO accessitem (path) SELECT 'CDR/Project/Application Types/' || applicationtype || " +
					"'/Application Details/' || @p1 || '/View' FROM applicationtype WHERE applicationtypekey = @p0 " +
					"ON CONFLICT (path) DO UPDATE SET path = EXCLUDED.path RETURNING accessid", ForeignKey("ApplicationType"), Description));
				return Add();
			});
		}
	}

	public class ApplicationDetailLog : BusinessComponent, IApplicationDetailLog
	{
		#region Properties
		public int ApplicationDetailLogKey { get { return Get<int>(); } set { Set(value); } }
		public IApplicationDetail ApplicationDetail { get { return Ref<IApplicationDetail>(); } set { SetRef(value); } }
		public DateTime LogDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string UserName { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion

		internal Result AddLog()
		{
			return Add();
		}
	}

	public class ApplicationDetailLogCollection : ComponentCollection<ApplicationDetailLog>, IApplicationDetailLogCollection
	{
		#region Filters
		/// <summary>The key of the detail whose log is loaded.</summary>
		public int ApplicationDetail { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
