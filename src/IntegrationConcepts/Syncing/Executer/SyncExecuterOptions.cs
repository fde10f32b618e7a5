namespace Integration.Concepts.Syncing.Executer
{
    /// <summary>
    /// What a sync run may do: copy values into the database or into the model, create database
    /// items for items found only in the model, delete database items found only in the database.
    /// </summary>
    public class SyncExecuterOptions
    {
        public bool UpdateGaltenix { get; set; }

        public bool UpdateModel { get; set; }

        public bool CreateInGaltenix { get; set; }

        public bool DeleteFromGaltenix { get; set; }

        /// <summary>
        /// The configuration whose key matches the items and whose elements say what is copied.
        /// </summary>
        public IAttributeConfiguration AttributeConfiguration { get; set; }
    }
}
