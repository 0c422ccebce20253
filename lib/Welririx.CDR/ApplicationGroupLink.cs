using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	/// <summary>
	/// The membership of an application in an application group.
	/// </summary>
	public interface IApplicationGroupLink : IComponent
	{
		int ApplicationGroupLinkKey { get; set; }
		IApplication Application { get; }
		IApplicationGroup ApplicationGroup { get; }
		bool CheckForDuplicate();
		Result AddApplicationGroupLink();
		Result DeleteApplicationGroupLink();
	}

	public interface IApplicationGroupLinkCollection : IComponentCollection
	{
	}

	public class ApplicationGroupLink : BusinessComponent, IApplicationGroupLink
	{
		#region Properties
		public int ApplicationGroupLinkKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public IApplicationGroup ApplicationGroup { get { return Ref<IApplicationGroup>(); } }
		#endregion

		#region Business methods
		/// <summary>
		/// True when the application is already linked to the group.
		/// </summary>
		public bool CheckForDuplicate()
		{
			int applicationKey = ForeignKey("Application");
			int groupKey = ForeignKey("ApplicationGroup");
			if (applicationKey <= 1 || groupKey <= 1) return false;
			object found = Database.Scalar("SELECT 1 FROM " + Meta.Table + " WHERE applicationkey = @p0 AND applicationgroupkey = @p1 LIMIT 1", applicationKey, groupKey);
			return found != null && !(found is DBNull);
		}

		/// <summary>
		/// Links the application to the group: a new row whose key the table gives.
		/// </summary>
		public Result AddApplicationGroupLink()
		{
			if (ForeignKey("Application") <= 1)
				return new Result(this, 2011, ResultSeverity.Error, "The group link has no application.");
			if (ForeignKey("ApplicationGroup") <= 1)
				return new Result(this, 2012, ResultSeverity.Error, "The group link has no application group.");
			return Add();
		}

		/// <summary>
		/// Loads the link of its key; a link given by its application and group instead (no key
		/// of its own) is the row that links the two.
		/// </summary>
		public override Result LoadByKey()
		{
			if (Key > 1) return base.LoadByKey();
			int applicationKey = ForeignKey("Application");
			int groupKey = ForeignKey("ApplicationGroup");
			if (applicationKey <= 1 || groupKey <= 1) return Result.NoDataFound;
			return LoadWhere("applicationkey = @p0 AND applicationgroupkey = @p1", applicationKey, groupKey);
		}

		/// <summary>
		/// Takes the application out of the group: deletes the loaded link row.
		/// </summary>
		public Result DeleteApplicationGroupLink()
		{
			return Delete();
		}
		#endregion
	}

	public class ApplicationGroupLinkCollection : ComponentCollection<ApplicationGroupLink>, IApplicationGroupLinkCollection
	{
	}
}
