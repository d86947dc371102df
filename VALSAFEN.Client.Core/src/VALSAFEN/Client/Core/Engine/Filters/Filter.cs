using System;

namespace VALSAFEN.Client.Core.Engine.Filters
{
	/// <summary>
	/// A filter that combines with others: a.And(b) passes what both pass, a.Not() what a
	/// refuses, Filter.By(predicate) what the predicate accepts.
	/// </summary>
	public abstract class Filter : IFileFilter
	{
		public abstract bool SatisfiedWith (FileEntry entry);

		public static Filter By (Func<FileEntry, bool> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException (nameof (predicate));

			return new PredicateFilter (predicate);
		}

		public Filter And (Filter other)
		{
			if (other == null)
				throw new ArgumentNullException (nameof (other));

			return new PredicateFilter (entry => SatisfiedWith (entry) && other.SatisfiedWith (entry));
		}

		public Filter Not ()
		{
			return new PredicateFilter (entry => !SatisfiedWith (entry));
		}

		sealed class PredicateFilter : Filter
		{
			readonly Func<FileEntry, bool> predicate;

			public PredicateFilter (Func<FileEntry, bool> predicate)
			{
				this.predicate = predicate;
			}

			public override bool SatisfiedWith (FileEntry entry)
			{
				return predicate (entry);
			}
		}
	}
}
