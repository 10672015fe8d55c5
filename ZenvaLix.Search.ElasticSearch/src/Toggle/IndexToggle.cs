using System;
using System.Linq;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Infrastructure;
using Nest;

namespace ZenvaLix.Search.ElasticSearch.Toggle {
    public class IndexToggle : IIndexToggle
    {
        /// <summary>
        /// The provider is resolved on every access and not kept in a field.
        /// </summary>
        public IElasticSearchProvider ElasticSearchProvider => ObjectFactory.Instance.Resolve<IElasticSearchProvider>();
        
        
        /// <summary>
        /// The MetaIndex contains information about index states and so forth.
        /// </summary>
        public     ZenvaLix.Search.IIndex<Models.Meta> MetaIndex => ObjectFactory.Instance.Resolve<IIndex<Models.Meta>>();
        
        public IndexToggle()
        {
            // ActiveSide is static but replaced by every new instance, so making another toggle
            // throws away the current state, including any override.
            ActiveSide = new OverridableLazy<SidePair>( GetSideFromActiveIndex );
        }

        /// <summary>
        /// When a process such as rebuilding or index versioning requires for a specific side to be used, this property will be explicitly set
        /// to that side and all future calls to indices that use side for retrieveal, the writing/read side for those indices will be locked
        /// to the side in this variable until @ToggleReadSide/&ToggleWriteSide has been called.
        /// </summary>
        public static OverridableLazy<SidePair> ActiveSide { get; set; }

        SidePair GetSideFromActiveIndex()
        {
            // Side state is read from the aliases of the invariant-culture meta index.
            var meta = new IndexLocation().Index( (NonGeneric.IIndex)MetaIndex ).Culture( System.Globalization.CultureInfo.InvariantCulture );

            var readSide  = InferActiveReadSide( meta );
            var writeSide = InferActiveWriteSide( meta );

            return new SidePair( readSide, writeSide );
        }

        protected virtual Models.Side InferActiveReadSide( IndexLocation metaIndexLocation )
        {
            // SingleOrDefault throws when the alias points to more than one index.
            var indexName = ElasticSearchProvider.Client.GetIndicesPointingToAlias( metaIndexLocation.ReadAlias ).SingleOrDefault();
            if ( indexName == null )
            {
                // With no meta index yet, both sides default to Top.
                return Models.Side.Top;
            }
            else
            {
                // The side is the last dash-separated part of the index name, matching the last
                // part of FullPath; it is parsed ignoring case because names are stored
                // lower-cased.
                return (Models.Side) Enum.Parse( typeof(Models.Side), indexName.Split( '-' ).Last(), true );
            }
        }

        protected virtual Models.Side InferActiveWriteSide( IndexLocation metaIndexLocation )
        {
            var indexName = ElasticSearchProvider.Client.GetIndicesPointingToAlias( metaIndexLocation.WriteAlias ).SingleOrDefault();
            if ( indexName == null )
            {
                return Models.Side.Top;
            }
            else
            {
                return (Models.Side) Enum.Parse( typeof(Models.Side), indexName.Split( '-' ).Last(), true );
            }
        }
        
        /// <summary>
        /// Sets <see cref="ActiveSide"/> to store the other side as the write side.
        /// </summary>
        /// <returns>The new <see cref="SidePair"/> for this instance.</returns>
        /// <seealso cref="ActiveSide"/>
        public SidePair ToggleWriteSide()
        {
            // The value is set again as a whole, so this toggle holds until the value is
            // overridden once more.
            ActiveSide.Value = new SidePair(ActiveSide.Value.Reading, ActiveSide.Value.Writing.Other());
            return ActiveSide.Value;
        }

        /// <summary>
        /// Sets <see cref="ActiveSide"/> to store the other side as the read side.
        /// </summary>
        /// <returns>The new <see cref="SidePair"/> for this instance.</returns>
        /// <seealso cref="ActiveSide"/>
        public SidePair ToggleReadSide()
        {
            ActiveSide.Value = new SidePair(ActiveSide.Value.Reading.Other(), ActiveSide.Value.Writing);
            return ActiveSide.Value;
        }

        /// <summary>
        /// Simple method for retrieving the current state of <see cref="ActiveSide"/>
        /// </summary>
        public SidePair GetActiveSide() => ActiveSide.Value;
    }
}
