using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A kind of further information an application type asks for (a detail): whether it is
	/// asked when an application is started, from which milestone, under which condition, and
	/// the class of the page extension that edits it.
	/// </summary>
	public partial interface IApplicationDetailType : IComponent
	{
		int ApplicationDetailTypeKey { get; set; }
		IApplicationType ApplicationType { get; }
		string Description { get; set; }
		string ClassName { get; set; }
		int DisplayOrder { get; set; }
		bool IsShownInStartApplication { get; set; }
		bool IsEffective { get; set; }
		IProcessState AddOnProcessState { get; }
		IHandler AddOnConditionFormula { get; }
	}

	/// <summary>
	/// The detail types of an application type.
	/// </summary>
	public partial interface IApplicationDetailTypeCollection : IComponentCollection
	{
		Result Add(IApplicationDetailType item);
	}

	/// <summary>
	/// A detail of a project application: the type of the information it holds.
	/// </summary>
	public partial interface IApplicationDetail : IComponent
	{
		int ApplicationDetailKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IApplicationDetailType ApplicationDetailType { get; }
	}

	/// <summary>
	/// The details of a project application. Keys of details not yet saved are numbered by the
	/// applet so that one can be removed by its key.
	/// </summary>
	public partial interface IApplicationDetailCollection : IComponentCollection
	{
		Result Add(IApplicationDetail item);
		Result RemoveByKey(int key);
		Result GetSortedListByDisplayOrder(out IApplicationDetailCollection sorted);
	}

	public partial class ApplicationDetailType : BusinessComponent, IApplicationDetailType
	{
		#region Properties
		public int ApplicationDetailTypeKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The application type that asks for the detail.
		/// </summary>
		public IApplicationType ApplicationType { get { return Ref<IApplicationType>(); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		/// <summary>
		/// The full name of the page extension that edits the detail; empty when it has none.
		/// </summary>
		public string ClassName { get { return Get<string>(); } set { Set(value); } }
		public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
		public bool IsShownInStartApplication { get { return Get<bool>(); } set { Set(value); } }
		public bool IsEffective { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>
		/// The milestone from which the detail is asked; none means from the start.
		/// </summary>
		public IProcessState AddOnProcessState { get { return Ref<IProcessState>(); } }
		/// <summary>
		/// The handler whose answer (true or false) decides whether the detail is added; none
		/// means always.
		/// </summary>
		public IHandler AddOnConditionFormula { get { return Ref<IHandler>(); } }
		#endregion
	}

	public partial class ApplicationDetailTypeCollection : ComponentCollection<ApplicationDetailType>, IApplicationDetailTypeCollection
	{
		public Result Add(IApplicationDetailType item)
		{
			base.Add(item);
			return Result.Success;
		}
	}

	public partial class ApplicationDetail : BusinessComponent, IApplicationDetail
	{
		#region Properties
		public int ApplicationDetailKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public IApplicationDetailType ApplicationDetailType { get { return Ref<IApplicationDetailType>(); } }
		#endregion
	}

	public partial class ApplicationDetailCollection : ComponentCollection<ApplicationDetail>, IApplicationDetailCollection
	{
		public Result Add(IApplicationDetail item)
		{
			base.Add(item);
			return Result.Success;
		}

		/// <summary>
		/// A new collection of the same details in the display order of their types.
		/// </summary>
		public Result GetSortedListByDisplayOrder(out IApplicationDetailCollection sorted)
		{
			ApplicationDetailCollection list = (ApplicationDetailCollection)ServerApplication.NewComponent(typeof(IApplicationDetailCollection), CurrentUser);
			List<IComponent> items = new List<IComponent>(m_items);
			items.Sort((a, b) => ((IApplicationDetail)a).ApplicationDetailType.DisplayOrder.CompareTo(((IApplicationDetail)b).ApplicationDetailType.DisplayOrder));
			foreach (IComponent item in items) list.m_items.Add(item);
			sorted = list;
			return Result.Success;
		}
	}
}
