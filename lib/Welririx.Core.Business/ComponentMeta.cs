using System;
using System.Collections.Generic;
using System.Reflection;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Names the table (and key column) of a component class where they differ from the
	/// convention: table = class name, key = ClassName + "Key", all lower case.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TableAttribute : Attribute
	{
		public string Name;
		public string Key;
		public TableAttribute(string name) { Name = name; }
	}

	/// <summary>
	/// Marks a component property that is computed and not kept in a column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NotStoredAttribute : Attribute
	{
	}

	/// <summary>
	/// How a component class maps to its table: scalar properties are columns, component
	/// properties are foreign keys (property name + "key"), collection properties are child
	/// tables that point back at this one.
	/// </summary>
	public class ComponentMeta
	{
		private static readonly Dictionary<Type, ComponentMeta> s_cache = new Dictionary<Type, ComponentMeta>();

		public Type ClassType;
		public string Table;
		public string KeyProperty;
		public string KeyColumn;
		public readonly Dictionary<string, PropertyInfo> Columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, PropertyInfo> References = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, PropertyInfo> Collections = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

		public static ComponentMeta For(Type type)
		{
			lock (s_cache)
			{
				ComponentMeta meta;
				if (!s_cache.TryGetValue(type, out meta))
				{
					meta = new ComponentMeta(type);
					s_cache[type] = meta;
				}
				return meta;
			}
		}

		private ComponentMeta(Type type)
		{
			ClassType = type;
			TableAttribute ta = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute));
			Table = ta != null ? ta.Name : type.Name.ToLowerInvariant();
			KeyProperty = ta != null && ta.Key != null ? ta.Key : type.Name + "Key";
			KeyColumn = KeyProperty.ToLowerInvariant();
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.DeclaringType == typeof(BusinessComponent) || p.GetIndexParameters().Length > 0) continue;
				if (Attribute.IsDefined(p, typeof(NotStoredAttribute))) continue;
				if (typeof(IComponentCollection).IsAssignableFrom(p.PropertyType)) Collections[p.Name] = p;
				else if (typeof(IComponent).IsAssignableFrom(p.PropertyType)) References[p.Name] = p;
				else if (p.CanWrite && IsScalar(p.PropertyType)) Columns[p.Name] = p;
			}
		}

		public static bool IsScalar(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
		}

		public static string ColumnOf(string property)
		{
			return property.ToLowerInvariant();
		}

		public static string ForeignKeyOf(string referenceProperty)
		{
			return referenceProperty.ToLowerInvariant() + "key";
		}

		/// <summary>
		/// The class a component property of this class holds.
		/// </summary>
		public Type ReferenceClass(string property)
		{
			return ServerApplication.ResolveClass(References[property].PropertyType);
		}

		/// <summary>
		/// The item class of a collection property, and the column of the item's table that
		/// holds this class's key.
		/// </summary>
		public Type CollectionItemClass(string property, out string parentColumn)
		{
			Type collType = ServerApplication.ResolveClass(Collections[property].PropertyType);
			Type item = ComponentCollection.ItemClassOf(collType);
			ComponentMeta itemMeta = For(item);
			parentColumn = KeyColumn;
			foreach (KeyValuePair<string, PropertyInfo> r in itemMeta.References)
			{
				if (ServerApplication.ResolveClass(r.Value.PropertyType) == ClassType)
				{
					parentColumn = ForeignKeyOf(r.Key);
					break;
				}
			}
			return item;
		}
	}
}
