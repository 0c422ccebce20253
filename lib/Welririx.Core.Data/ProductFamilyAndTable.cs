using System;

namespace Welririx.Core.Data
{
	/// <summary>
	/// The namespace (sProductFamily, "CDR.Project") and root class (sTable, "ApplicationType")
	/// of the path of a query term; setting them changes the term.
	/// </summary>
	public class ProductFamilyAndTable
	{
		private readonly IDOperative m_op;

		public ProductFamilyAndTable(IDOperative op)
		{
			m_op = op;
		}

		public string sProductFamily
		{
			get { return m_op.Namespace; }
			set { m_op.Namespace = value; }
		}

		public string sTable
		{
			get
			{
				string path = m_op.Path ?? "";
				int dot = path.IndexOf('.');
				return dot < 0 ? path : path.Substring(0, dot);
			}
			set
			{
				string path = m_op.Path ?? "";
				int dot = path.IndexOf('.');
				m_op.Path = value + (dot < 0 ? "" : path.Substring(dot));
			}
		}
	}
}

namespace Welririx.Core.Data
{
	public partial class IDOperative
	{
		/// <summary>
		/// The namespace (product family) and root class (table) of the term's path; changing
		/// them moves the term onto another class.
		/// </summary>
		public System.Collections.Generic.List<ProductFamilyAndTable> ProductFamilyAndTableArray
		{
			get { return new System.Collections.Generic.List<ProductFamilyAndTable> { new ProductFamilyAndTable(this) }; }
		}
	}
}
