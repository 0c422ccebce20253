using System;

namespace Welririx.CDR
{
	/// <summary>
	/// Helpers of the CDR applets.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// The parts of a path under the site joined by single slashes
		/// ("ProjectApplicationApplet", "InfoAsset.ascx": "ProjectApplicationApplet/InfoAsset.ascx").
		/// </summary>
		public static string UrlCombine(params string[] parts)
		{
			System.Text.StringBuilder url = new System.Text.StringBuilder();
			foreach (string part in parts)
			{
				if (String.IsNullOrEmpty(part)) continue;
				string p = part.Trim('/');
				if (p.Length == 0) continue;
				if (url.Length > 0) url.Append('/');
				url.Append(p);
			}
			return url.ToString();
		}
	}
}
