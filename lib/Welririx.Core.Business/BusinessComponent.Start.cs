using System;
using System.Data;
using Welririx.Core;

namespace Welririx.Core.Business
{
	/// <summary>
	/// What the start of a new application does with components: whether a new component loads
	/// what it refers to (AutoLoad), whether its row is in the database (CheckInDatabase), and its
	/// save as a new row, or changes, by the business methods of other components.
	/// </summary>
	public abstract partial class BusinessComponent : Component
	{
		private bool m_autoLoad = true;

		/// <summary>
		/// Whether the components this one refers to are loaded from the database when first used.
		/// A new component the user is filling in refers to rows by keys it is given, so the start
		/// turns it off; its references are loaded when asked (LoadByKey).
		/// </summary>
		[NotStored]
		public bool AutoLoad
		{
			get { return m_autoLoad; }
			set { m_autoLoad = value; }
		}

		/// <summary>
		/// Whether the component's row is in the database: the row of its key (IsLoaded is set
		/// from it), or without a key the row of the values that have been set (its identifying
		/// values, such as an application number). A row that is not there gives code 2005.
		/// </summary>
		public Result CheckInDatabase()
		{
			try
			{
				object found;
				if (Key > 1)
				{
					found = Database.Scalar("SELECT 1 FROM " + Meta.Table + " WHERE " + Meta.KeyColumn + " = @p0", Key);
					m_loaded = found != null && !(found is DBNull);
				}
				else
				{
					System.Text.StringBuilder where = new System.Text.StringBuilder();
					System.Collections.Generic.List<object> parms = new System.Collections.Generic.List<object>();
					foreach (System.Collections.Generic.KeyValuePair<string, System.Reflection.PropertyInfo> c in Meta.Columns)
					{
						object v = Value(c.Key);
						if (v == null || (v is int && (int)v == 0) || (v is string && ((string)v).Length == 0)) continue;
						if (where.Length > 0) where.Append(" AND ");
						where.Append(ComponentMeta.ColumnOf(c.Key)).Append(" = @p").Append(parms.Count);
						parms.Add(Converter.ChangeType(v, c.Value.PropertyType));
					}
					m_loaded = false;
					if (where.Length == 0) return new Result(this, 2005, ResultSeverity.Info, "The record is not in the database.");
					found = Database.Scalar("SELECT 1 FROM " + Meta.Table + " WHERE " + where + " LIMIT 1", parms.ToArray());
				}
				if (found == null || found is DBNull) return new Result(this, 2005, ResultSeverity.Info, "The record is not in the database.");
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>Saves the component as a new row (for another component's business method).</summary>
		internal Result AddRow()
		{
			return Add();
		}

		/// <summary>Saves the changes of the component (for another component's business method).</summary>
		internal Result UpdateRow()
		{
			return Update();
		}

		/// <summary>Points a reference property of the component at another component.</summary>
		internal void SetReference(string property, IComponent value)
		{
			SetRef(value, property);
		}
	}
}
