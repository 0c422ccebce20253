using System;
using System.Data;

namespace Welririx.Core.Data.Paging
{
	/// <summary>
	/// The rows of a lookup for a grid, as a data set: its first table holds them, its columns
	/// named as the grid's columns.
	/// </summary>
	public class DataSetPager : DataSet
	{
		public DataSetPager()
		{
		}
	}
}
