/*
 * Base for services that load, expose and save the dynamic fields of one item; it gives subclasses
 * the SQL executer and leaves every data operation abstract.
 */
using Domain.DynGui;
using Infrastructure.Data;
using Infrastructure.DynGUI;

namespace Domain.Services.DynGUI
{
    public abstract class FieldDataManager : IFieldDataManager
    {
        protected FieldDataManager( ISqlExecuter sqlExecuter )
        {
            this.SqlExecuter = sqlExecuter;
        }

        protected ISqlExecuter SqlExecuter { get; }

        /// <summary>
        /// The IDynamicFieldData[] is returned as object[] through array covariance, without a
        /// copy, so storing an element of another type into it throws ArrayTypeMismatchException.
        /// </summary>
        public object[] GetAsArrayVulcan( string flagNo )
        {
            return GetAsArray( flagNo );
        }

        /// <summary>
        /// Gives the same covariant object[] view of the derived field array.
        /// </summary>
        public object[] GetAllDerivedDataVulcan()
        {
            return GetAllDerivedData();
        }

        public abstract bool ReadOnly { get; }

        public abstract bool MarkElements { get; }

        public abstract int ItemId { get; }

        public abstract bool Save();

        public abstract bool HasAnyFieldDataChanged();

        public abstract MarkType GetMarkTypeIfFlagHasAny( string flagNo );

        public abstract IDynamicFieldData GetField( FieldCache fieldDefinition );

        public abstract IDynamicFieldData CreateField( FieldCache fieldDefinition );

        public abstract bool FlagIsReadOnly( string no );
        public abstract void LoadById( int id );

        public abstract bool HasItem();

        public abstract IDynamicFieldData[] GetAsArray( string flagNo );

        public abstract IDerivedFieldData[] GetAllDerivedData();
    }
}
