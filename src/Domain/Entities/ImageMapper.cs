using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.Entities
{
    /// <summary>Maps the pictures of one kind of item; the builder names the table and the item's key column.</summary>
    public abstract class ImageMapper<TImage> : DbItemMapper<TImage>
        where TImage : Image, new()
    {
        protected ImageMapper(ImageMapperBuilder<TImage> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The columns every *_image table has besides the picture data.</summary>
    public class ImageMapperBuilder<TImage> : DbItemMapperBuilderBase<TImage>
        where TImage : Image, new()
    {
        private readonly string entityKeyColumn;
        private readonly AttributeDataType? entityKeyType;

        /// <summary>entityKeyType for an item whose key is not a number (the project's is text).</summary>
        public ImageMapperBuilder(string relationName, string entityKeyColumn, AttributeDataType? entityKeyType = null)
            : base(relationName)
        {
            this.entityKeyColumn = entityKeyColumn;
            this.entityKeyType = entityKeyType;
        }

        public override void Build()
        {
            SerialId("id").BindTo(x => x.Id);
            var entityKey = Value(entityKeyColumn).WithPublicId("entity_id").BindTo(x => x.EntityId);
            if (entityKeyType != null)
                entityKey.WithAttributeType(entityKeyType.Value);
            Value("position").BindTo(x => x.Position);
            Value("note").BindTo(x => x.Note);
            Value("username").BindTo(x => x.UserName);
            Value("time").BindTo(x => x.Time).WithAttributeType(AttributeDataType.DateTime);
        }
    }
}
