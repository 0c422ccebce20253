using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A valuation as its editor keeps it: the multiplier it was figured with, comments, and its
	/// add and update.
	/// </summary>
	public partial interface IValuation
	{
		double Multiplier { get; set; }
		string Comments { get; set; }
		Result AddValuation();
		Result UpdateValuation();
	}

	public partial class Valuation
	{
		#region Properties
		/// <summary>The set-up's multiplier when the valuation was figured; 0 for a bad set-up.</summary>
		public double Multiplier { get { return Get<double>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>Saves the valuation as a new row of its application.</summary>
		public Result AddValuation()
		{
			if (ForeignKey("ProjectApplication") <= 1)
				return new Result(this, 2027, ResultSeverity.Error, "The valuation has no application.");
			return Add();
		}

		/// <summary>Saves the changes of the valuation.</summary>
		public Result UpdateValuation()
		{
			return Update();
		}
		#endregion
	}
}
