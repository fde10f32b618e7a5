using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;

namespace Desktop.Common.Files
{
    /// <summary>
    /// What is to be saved of a file: the items it is attached to (starting with those the file
    /// read as its kind has), its responsibility, and a new content (Path) with its size and
    /// revision.
    /// </summary>
    public class FileData
    {
        private readonly Dictionary<Type, IList> items = new Dictionary<Type, IList>
        {
            [typeof(Article)] = new List<Article>(),
            [typeof(Occurrence)] = new List<Occurrence>(),
            [typeof(Product)] = new List<Product>(),
            [typeof(Domain.System)] = new List<Domain.System>(),
            [typeof(Room)] = new List<Room>(),
            [typeof(RoomTemplate)] = new List<RoomTemplate>(),
            [typeof(RoomLevel)] = new List<RoomLevel>(),
            [typeof(ProjectEntity)] = new List<ProjectEntity>(),
        };

        public FileData(FileMeta file)
        {
            File = file;
            Revision = file.Revision;
            Size = file.Size;
            // The typed file kinds hold their items in a list property of the item type.
            foreach (var property in file.GetType().GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IList<>)))
            {
                if (items.TryGetValue(property.PropertyType.GetGenericArguments()[0], out var list) && property.GetValue(file) is IEnumerable linked)
                {
                    foreach (var item in linked)
                        list.Add(item);
                }
            }

            Responsibility = (file as ResponsibilityFile)?.Responsibility;
        }

        /// <summary>The file as it was read (as its kind, when it was read as one).</summary>
        public FileMeta File { get; }

        public IList<Article> Articles => (IList<Article>)items[typeof(Article)];

        public IList<Occurrence> Occurrences => (IList<Occurrence>)items[typeof(Occurrence)];

        public IList<Product> Products => (IList<Product>)items[typeof(Product)];

        public IList<Domain.System> Systems => (IList<Domain.System>)items[typeof(Domain.System)];

        public IList<Room> Rooms => (IList<Room>)items[typeof(Room)];

        public IList<RoomTemplate> RoomTemplates => (IList<RoomTemplate>)items[typeof(RoomTemplate)];

        public IList<RoomLevel> RoomLevels => (IList<RoomLevel>)items[typeof(RoomLevel)];

        public IList<ProjectEntity> Projects => (IList<ProjectEntity>)items[typeof(ProjectEntity)];

        public Responsibility Responsibility { get; set; }

        /// <summary>The file on disk that becomes the file's new content; null keeps the content.</summary>
        public string Path { get; set; }

        public int Size { get; set; }

        public int Revision { get; set; }

        /// <summary>The extension of the file's name, with its dot (".pdf").</summary>
        public string Extension => global::System.IO.Path.GetExtension(File.Name);

        /// <summary>The items of the type the file is attached to (null for a type no file is attached to).</summary>
        public IList ItemsOf(Type itemType)
        {
            return items.FirstOrDefault(entry => entry.Key.IsAssignableFrom(itemType)).Value;
        }

        /// <summary>Attaches the file to the item, once (an item is known by its key).</summary>
        public void LinkTo(object item)
        {
            var list = ItemsOf(item.GetType()) ?? throw new ArgumentException($"No file is attached to a {item.GetType().Name}.", nameof(item));
            var id = ((DbParametricItem)item).GetObjectId();
            if (!list.Cast<DbParametricItem>().Any(linked => Equals(linked.GetObjectId(), id)))
                list.Add(item);
        }
    }
}
