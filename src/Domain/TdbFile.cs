/*
 * Describes file metadata stored in tdb_file, readable only with the TdbRead permission. The empty
 * nested TdbDummyEntity serves as the entity type in the ISupportFileFor pairing. The mapper
 * builder overrides only the project id column name.
 */
using Infrastructure.ORM;

namespace Domain
{
  public class TdbFile : FileMeta, ISupportFileFor<TdbFile, TdbFile.TdbDummyEntity>
  {
    /// <inheritdoc />
    public override bool HasReadPermission(IUserPermission userPermission)
    {
      return userPermission.Has(Permission.TdbRead);
    }

    public class TdbDummyEntity : DbParametricItem, ISupportFile<TdbFile>
    {
    }
  }

  public class TdbFileMapper : FileMetaMapper<TdbFile>
  {
    public TdbFileMapper()
      : base(new TdbFileMapperBuilder())
    {
    }


    private sealed class TdbFileMapperBuilder : FileMetaMapperBuilderBase
    {
      public TdbFileMapperBuilder()
        : base("tdb_file")
      {
      }

      protected override string ProjectIdColumn => "project_id";
    }
  }
}
