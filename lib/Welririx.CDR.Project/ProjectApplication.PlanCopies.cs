using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The plan copies of a project application (those of its application row).
	/// </summary>
	public partial interface IProjectApplication
	{
		IPlanCopyCollection PlanCopies { get; }
	}

	public partial class ProjectApplication
	{
		#region Members
		private IPlanCopyCollection m_planCopies;
		private int m_planCopiesOf;
		#endregion

		/// <summary>
		/// The plan copies of the application, loaded on first use (and again for another key).
		/// The plan copy dialogs change these same copies, so what one saves the others show.
		/// </summary>
		[NotStored]
		public IPlanCopyCollection PlanCopies
		{
			get
			{
				int key = ProjectApplicationKey;
				if (m_planCopies == null || m_planCopiesOf != key)
				{
					IPlanCopyCollection copies = (IPlanCopyCollection)ServerApplication.NewComponent(typeof(PlanCopyCollection), CurrentUser);
					copies.ProjectApplication = key;
					if (key > 1) copies.Load();
					m_planCopies = copies;
					m_planCopiesOf = key;
				}
				return m_planCopies;
			}
		}
	}
}
