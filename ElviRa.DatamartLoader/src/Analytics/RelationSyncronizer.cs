/*
 * Brings the relations stored through AdHoc in line with those declared by the registry.
 * Synchronize materializes the registry output once, fetches the existing name-to-id map, and
 * hands both to Match. Match sorts each side by name and walks them together like a merge. Names
 * only in the registry are inserted, names only in storage are removed by id, and names on both
 * sides are updated under their existing id. Insert and update skip descriptors flagged
 * ExcludeFromAdhoc and wrap failures with the relation name.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
    public class RelationSyncronizer
    {
        private readonly AdHoc _adHoc;
        private readonly RelationDescriptorRegistry _relationDescriptorRegistry;
        private readonly ILog _log;

        public RelationSyncronizer(AdHoc adHoc, RelationDescriptorRegistry relationDescriptorRegistry, ILog log)
        {
            _adHoc = adHoc;
            _relationDescriptorRegistry = relationDescriptorRegistry;
            _log = log;
        }

        public void Synchronize()
        {
            var registeredRelations = _relationDescriptorRegistry.Relations().ToList();
            _log.InfoFormat("{0} JoinRelations Registered", registeredRelations.Count);
            var existingRelations = GetExistingRelations();
            _log.InfoFormat("{0} JoinRelations Already existing", existingRelations.Count);
            // Worked example: desired [A, C], existing [B→7, C→9]. A sorts before B, so A is
            // inserted. C sorts after B, so id 7 is removed. C equals C, so id 9 is updated with
            // the desired C. Actions run during the walk, so an exception part-way leaves the
            // earlier changes applied.
            Match<AdHocRelationDescriptor, KeyValuePair<string, int>, string>(registeredRelations,
                desired => desired.RelationName,
                existingRelations,
                existing => existing.Key,
                desired => InsertRelation(desired),
                existing => RemoveRelation(existing.Value),
                (desired, existing) => UpdateRelation(existing.Value, desired)
            );
        }

        /// <summary>
        /// Requires CompareTo to order keys the same way OrderBy does. A key repeated on one side
        /// matches at most one item on the other side; extra copies fall through to add or remove.
        /// </summary>
        private void Match<X, Y, KEYTYPE>(
            IEnumerable<X> xs,
            Func<X, KEYTYPE> keyFromX,
            IEnumerable<Y> ys,
            Func<Y, KEYTYPE> keyFromY,
            Action<X> addAction,
            Action<Y> removeAction,
            Action<X, Y> updateAction) where KEYTYPE : IComparable
        {
            var xEnumerator = xs.OrderBy(keyFromX).GetEnumerator();
            var yEnumerator = ys.OrderBy(keyFromY).GetEnumerator();

            var xRemains = xEnumerator.MoveNext();
            var yRemains = yEnumerator.MoveNext();

            while (xRemains & yRemains)
            {
                var xValue = xEnumerator.Current;
                var yValue = yEnumerator.Current;

                // A negative result means the desired key is absent from storage, because with
                // both sides ascending no later existing key can equal it.
                var keyCompare = keyFromX(xValue).CompareTo(keyFromY(yValue));
                if (keyCompare < 0)
                {
                    addAction(xEnumerator.Current);
                    xRemains = xEnumerator.MoveNext();
                }
                else if (keyCompare > 0)
                {
                    removeAction(yEnumerator.Current);
                    yRemains = yEnumerator.MoveNext();
                }
                else
                {
                    updateAction(xValue, yValue);
                    xRemains = xEnumerator.MoveNext();
                    yRemains = yEnumerator.MoveNext();
                }
            }
            // Once the existing items run out, every remaining desired item is new.
            while (xRemains)
            {
                addAction(xEnumerator.Current);
                xRemains = xEnumerator.MoveNext();
            }
            // Once the desired items run out, every remaining existing item has no registration
            // and is removed.
            while (yRemains)
            {
                removeAction(yEnumerator.Current);
                yRemains = yEnumerator.MoveNext();
            }
        }

        private void RemoveRelation(int relationId)
        {
            _adHoc.RemoveRelation(relationId);
        }

        private void UpdateRelation(int id, AdHocRelationDescriptor relation)
        {
            // An excluded relation that already exists is neither updated nor removed, so its
            // stored form is left unchanged.
            if (relation.ExcludeFromAdhoc)
            {
                return;
            }
            _log.DebugFormat("\tUpdating {0}", relation.RelationName);
            try
            {
                _adHoc.UpdateRelation(id, relation);
            }
            catch (Exception e)
            {
                // Keeps the original exception as the inner exception and adds the relation name.
                throw new Exception(string.Format("Error Updating relation {0}", relation.RelationName), e);
            }
        }

        private void InsertRelation(AdHocRelationDescriptor relation)
        {
            // An excluded relation that does not exist yet is never created.
            if (relation.ExcludeFromAdhoc)
            {
                return;
            }
            _log.DebugFormat("\tInserting {0}", relation.RelationName);
            try
            {
                _adHoc.InsertRelation(relation);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error Inserting relation {0}", relation.RelationName), e);
            }
        }

        /// <summary>
        /// Keys are relation names and values are ids, matching RelationName and the ids used for
        /// removal and update.
        /// </summary>
        private NameIDMap GetExistingRelations()
        {
            return _adHoc.GetExistingRelations();
        }
    }
}
