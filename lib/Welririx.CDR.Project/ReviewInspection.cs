/*
 * Declares plan reviews and inspections of a project application as business components. Each has
 * an interface, a class whose plain properties keep their values through the base class's Get and
 * Set, and a typed collection. Both reach their application only through a read-only Ref property,
 * so the link can be read here but not assigned. The inspection collection also carries
 * IReadOnlyComponent, which the review collection does not.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A plan review of a project application (the reviews module keeps them up).
	/// </summary>
	public interface IReview : IComponent
	{
		int ReviewKey { get; set; }
		/// <summary>
		/// There is no setter, so the application comes only from the stored reference that Ref
		/// resolves, and callers of this interface cannot repoint it.
		/// </summary>
		IProjectApplication ProjectApplication { get; }
		string ReviewType { get; set; }
		string Status { get; set; }
		DateTime DueDateTime { get; set; }
	}

	public interface IReviewCollection : IComponentCollection
	{
	}

	/// <summary>
	/// An inspection of a project application (the inspections module keeps them up).
	/// </summary>
	public interface IInspection : IComponent
	{
		int InspectionKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		string InspectionType { get; set; }
		string Status { get; set; }
		DateTime ScheduledDateTime { get; set; }
	}

	public interface IInspectionCollection : IComponentCollection, IReadOnlyComponent
	{
	}

	public class Review : BusinessComponent, IReview
	{
		#region Properties
		public int ReviewKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public string ReviewType { get { return Get<string>(); } set { Set(value); } }
		public string Status { get { return Get<string>(); } set { Set(value); } }
		public DateTime DueDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	public class ReviewCollection : ComponentCollection<Review>, IReviewCollection
	{
	}

	public class Inspection : BusinessComponent, IInspection
	{
		#region Properties
		public int InspectionKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// Same read-only Ref pattern as Review.ProjectApplication.
		/// </summary>
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public string InspectionType { get { return Get<string>(); } set { Set(value); } }
		public string Status { get { return Get<string>(); } set { Set(value); } }
		public DateTime ScheduledDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	public class InspectionCollection : ComponentCollection<Inspection>, IInspectionCollection
	{
	}
}
