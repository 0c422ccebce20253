using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.CDR
{
	/// <summary>
	/// What an application row holds besides fees: its plan copies, its attachments and the
	/// properties it concerns.
	/// </summary>
	public partial interface IApplication
	{
		IPlanCopyCollection PlanCopies { get; }
		IApplicationAttachmentCollection ApplicationAttachments { get; }
		IApplicationPropertyCollection ApplicationProperties { get; }
	}

	public partial class Application
	{
		public IPlanCopyCollection PlanCopies { get { return Children<IPlanCopyCollection>(); } }
		public IApplicationAttachmentCollection ApplicationAttachments { get { return Children<IApplicationAttachmentCollection>(); } }
		public IApplicationPropertyCollection ApplicationProperties { get { return Children<IApplicationPropertyCollection>(); } }
	}

	/// <summary>
	/// A stored document (a file of the attachments module), known by its attachment ID.
	/// </summary>
	public partial interface IAttachment : IComponent
	{
		int AttachmentKey { get; set; }
		string AttachmentID { get; set; }
	}

	/// <summary>
	/// An attachment of an application.
	/// </summary>
	public partial interface IApplicationAttachment : IComponent
	{
		int ApplicationAttachmentKey { get; set; }
		IApplication Application { get; }
		IAttachment Attachment { get; }
	}

	public partial interface IApplicationAttachmentCollection : IComponentCollection
	{
	}

	public partial class Attachment : BusinessComponent, IAttachment
	{
		public int AttachmentKey { get { return Get<int>(); } set { Set(value); } }
		public string AttachmentID { get { return Get<string>(); } set { Set(value); } }
	}

	public partial class ApplicationAttachment : BusinessComponent, IApplicationAttachment
	{
		public int ApplicationAttachmentKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public IAttachment Attachment { get { return Ref<IAttachment>(); } }
	}

	public partial class ApplicationAttachmentCollection : ComponentCollection<ApplicationAttachment>, IApplicationAttachmentCollection
	{
	}

	/// <summary>
	/// A property an application concerns besides its sites (a grid of property IDs).
	/// </summary>
	public partial interface IApplicationProperty : IComponent
	{
		int ApplicationPropertyKey { get; set; }
		IApplication Application { get; }
		IPropertyInformation Property { get; }
	}

	public partial interface IApplicationPropertyCollection : IComponentCollection
	{
		Result Remove(IApplicationProperty item);
	}

	public partial class ApplicationProperty : BusinessComponent, IApplicationProperty
	{
		public int ApplicationPropertyKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } }
	}

	public partial class ApplicationPropertyCollection : ComponentCollection<ApplicationProperty>, IApplicationPropertyCollection
	{
		public Result Remove(IApplicationProperty item)
		{
			int n = m_items.Count;
			base.Remove(item);
			return m_items.Count < n ? Result.Success : Result.NoDataFound;
		}
	}

	/// <summary>
	/// An application related to the one being started (an application of a family, by key),
	/// as a group add links them.
	/// </summary>
	public partial interface IApplicationRelatedLink : IComponent
	{
		int ApplicationRelatedLinkKey { get; set; }
		int RelatedApplicationKey { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
	}

	public partial interface IApplicationRelatedLinkCollection : IComponentCollection
	{
		Result Add(int relatedApplicationKey, CDRProductFamily family);
	}

	public partial class ApplicationRelatedLink : BusinessComponent, IApplicationRelatedLink
	{
		public int ApplicationRelatedLinkKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>The key of the related application in its family's table.</summary>
		public int RelatedApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public CDRProductFamily CDRProductFamily { get { return Get<CDRProductFamily>(); } set { Set(value); } }
	}

	public partial class ApplicationRelatedLinkCollection : ComponentCollection<ApplicationRelatedLink>, IApplicationRelatedLinkCollection
	{
		/// <summary>
		/// Adds a link to the application of that key of the family, once.
		/// </summary>
		public Result Add(int relatedApplicationKey, CDRProductFamily family)
		{
			foreach (IApplicationRelatedLink link in m_items)
			{
				if (link.RelatedApplicationKey == relatedApplicationKey && link.CDRProductFamily == family) return Result.Success;
			}
			ApplicationRelatedLink added = (ApplicationRelatedLink)ServerApplication.NewComponent(typeof(IApplicationRelatedLink), CurrentUser);
			added.RelatedApplicationKey = relatedApplicationKey;
			added.CDRProductFamily = family;
			base.Add(added);
			return Result.Success;
		}
	}
}
