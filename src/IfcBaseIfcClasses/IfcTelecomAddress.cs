/*
 * Telecom address holding a pager number and a home page reference as plain strings, plus four
 * aggregates: telephone numbers, fax numbers, e-mail addresses and messaging ids. Each aggregate
 * is cached in a private field that LoadValues fills from a column of the same name, after the
 * base class load. Each getter calls EnsureLoaded and then resolves the cached aggregate through
 * ObjectStore, returning null when nothing was loaded or set. Setters write to the store first and
 * then replace the cache.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTelecomAddress : IfcAddress
    {
        public IfcLabel PagerNumber
        {
            get { return (IfcLabel)(string)Attributes["PagerNumber"]; }
            set { this.SetAttribute<string>("PagerNumber", (string)value); }
        }

        public IfcURIReference WWWHomePageURL
        {
            get { return (IfcURIReference)(string)Attributes["WWWHomePageURL"]; }
            set { this.SetAttribute<string>("WWWHomePageURL", (string)value); }
        }

        /// <summary>
        /// This field is null until loaded or set; an absent column and a DBNull value both leave
        /// it null.
        /// </summary>
        private Aggregate<IfcLabel> aggTelephoneNumbers;
        public Aggregate<IfcLabel> TelephoneNumbers
        {
            get
            {
                this.EnsureLoaded();
                if (aggTelephoneNumbers == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcLabel>>(aggTelephoneNumbers);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "TelephoneNumbers", value);
                this.aggTelephoneNumbers = value;
            }
        }

        private Aggregate<IfcLabel> aggFacsimileNumbers;
        public Aggregate<IfcLabel> FacsimileNumbers
        {
            get
            {
                this.EnsureLoaded();
                if (aggFacsimileNumbers == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcLabel>>(aggFacsimileNumbers);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "FacsimileNumbers", value);
                this.aggFacsimileNumbers = value;
            }
        }

        private Aggregate<IfcLabel> aggElectronicMailAddresses;
        public Aggregate<IfcLabel> ElectronicMailAddresses
        {
            get
            {
                this.EnsureLoaded();
                if (aggElectronicMailAddresses == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcLabel>>(aggElectronicMailAddresses);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "ElectronicMailAddresses", value);
                this.aggElectronicMailAddresses = value;
            }
        }

        /// <summary>
        /// Messaging ids use IfcURIReference elements, unlike the three IfcLabel aggregates above.
        /// </summary>
        private Aggregate<IfcURIReference> aggMessagingIDs;
        public Aggregate<IfcURIReference> MessagingIDs
        {
            get
            {
                this.EnsureLoaded();
                if (aggMessagingIDs == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcURIReference>>(aggMessagingIDs);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "MessagingIDs", value);
                this.aggMessagingIDs = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // Base values load first. Each column is then checked with Contains, so a table
            // missing one of these columns leaves that aggregate null instead of making Field
            // throw.
            base.LoadValues(row);
            var cols = row.Table.Columns;

            // Example: a row with TelephoneNumbers equal to 42 caches ObjectStore.Get for id 42,
            // while a DBNull there gives null and leaves the field as it was.
            var id = (cols.Contains("TelephoneNumbers")) ? row.Field<Int64?>("TelephoneNumbers") : null;
            if (id != null)
                this.aggTelephoneNumbers = ObjectStore.Get<Aggregate<IfcLabel>>((long)id);

            id = (cols.Contains("FacsimileNumbers")) ? row.Field<Int64?>("FacsimileNumbers") : null;
            if (id != null)
                this.aggFacsimileNumbers = ObjectStore.Get<Aggregate<IfcLabel>>((long)id);

            id = (cols.Contains("ElectronicMailAddresses")) ? row.Field<Int64?>("ElectronicMailAddresses") : null;
            if (id != null)
                this.aggElectronicMailAddresses = ObjectStore.Get<Aggregate<IfcLabel>>((long)id);

            id = (cols.Contains("MessagingIDs")) ? row.Field<Int64?>("MessagingIDs") : null;
            if (id != null)
                this.aggMessagingIDs = ObjectStore.Get<Aggregate<IfcURIReference>>((long)id);
        }
    }
}
