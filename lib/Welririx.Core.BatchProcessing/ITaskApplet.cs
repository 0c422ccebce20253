using System;

namespace Welririx.Core.BatchProcessing
{
	/// <summary>
	/// An applet that sets up a batch task: its page edits the task's settings, kept as one text
	/// (TaskConfig) that the batch job reads when it runs.
	/// </summary>
	public interface ITaskApplet
	{
		/// <summary>The task's settings as one text.</summary>
		string TaskConfig { get; set; }

		/// <summary>Shows the page with the settings given (a TaskConfig text kept before).</summary>
		Result InitViewEx(object key, string id, string config);
	}
}
