using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// An associated site as the select of a site fills it in: its relationship to the work and
	/// its status are entered by their codes.
	/// </summary>
	public partial class AssociatedProperty
	{
		#region Save
		/// <summary>
		/// The relationship and the status entered by their codes take the keys of the rows of
		/// those codes. A code no row has fails the save; a code taken away (the row it had is
		/// shown no more) leaves the site without one.
		/// </summary>
		protected override Result BeforeSave()
		{
			Result result = FindByCode((BusinessComponent)SiteRelationship, SiteRelationship.Code, "Site Relationship");
			if (result.IsSuccess) result += FindByCode((BusinessComponent)SiteStatus, SiteStatus.Code, "Site Status");
			return result;
		}

		/// <summary>
		/// Gives a code component the key of the row of its code.
		/// </summary>
		private static Result FindByCode(BusinessComponent comp, string code, string what)
		{
			code = code == null ? "" : code.Trim();
			if (code.Length == 0)
			{
				if (comp.IsLoaded)
				{
					object user = comp.CurrentUser;
					comp.Clear();
					comp.CurrentUser = user;
				}
				return Result.Success;
			}
			try
			{
				ComponentMeta meta = ComponentMeta.For(comp.GetType());
				int key = Converter.CastToInt(Database.Scalar("SELECT " + meta.KeyColumn + " FROM " + meta.Table + " WHERE code = @p0", code));
				if (key <= Database.m_iDEFAULT_KEY) return new Result(comp, 2052, ResultSeverity.Error, code + " is an invalid value for " + what + ".");
				if (key == comp.Key && comp.IsLoaded) return Result.Success;
				comp.Key = key;
				return comp.LoadByKey();
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion
	}
}
