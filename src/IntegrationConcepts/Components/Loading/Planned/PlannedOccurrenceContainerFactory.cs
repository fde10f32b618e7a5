/*
 * Turns a domain Occurrence into a planned-occurrence container. It copies the occurrence's id as
 * a string, its article, room and primary system ids, its label and its quantity. Keys are taken
 * from the value of the given key attribute, with one key per array element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedOccurrenceContainerFactory : IPlannedOccurrenceContainerFactory
    {
        public IPlannedOccurrenceContainer Create(Occurrence occurrence, AttributeDefinition keyAttributeDefinition)
        {
            var keys = this.CreateKeys(occurrence, keyAttributeDefinition);

            return new PlannedOccurrenceContainer(
                occurrence,
                Convert.ToString(occurrence.Id),
                occurrence.ArticleId,
                occurrence.RoomId,
                occurrence.PrimarySystemId,
                keys,
                occurrence.Label,
                occurrence.Quantity);
        }

        private List<PlannedOccurrenceKey> CreateKeys(Occurrence occurrence, AttributeDefinition keyAttributeDefinition)
        {
            var value = occurrence.GetValue(keyAttributeDefinition);

            // For array attributes the result always has at least one key. A missing value or an
            // empty array gives one key with an empty string, and ["A","B"] gives two keys.
            if (keyAttributeDefinition.AttributeType.IsArray)
            {
                var array = value as string[];

                if (null == array)
                {
                    return new List<PlannedOccurrenceKey>(1) { new PlannedOccurrenceKey(string.Empty) };
                }

                switch (array.Length)
                {
                    case 0:
                        return new List<PlannedOccurrenceKey>(1) { new PlannedOccurrenceKey(string.Empty) };

                    case 1:
                        return new List<PlannedOccurrenceKey>(1) { new PlannedOccurrenceKey(array.Single()) };

                    default:
                        return array.Select(arrayValue => new PlannedOccurrenceKey(arrayValue)).AsList();
                }
            }

            // A non-array attribute value is passed on unchanged as the single key.
            return new List<PlannedOccurrenceKey>(1) { new PlannedOccurrenceKey(value) };
        }
    }
}
