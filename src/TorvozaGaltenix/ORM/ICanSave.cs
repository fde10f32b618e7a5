/*
 * Declares contracts for database items that can save and report whether they are editable, and
 * for builders that create new DbItem-derived items, which must have parameterless constructors.
 */
using System;
using Infrastructure.ORM;

namespace Torvoza.Galtenix.ORM
{
    public interface ICanSave
    {
        bool Save();
    }

    public interface IDbItem : IParametricItem, IParametricItemRead, ICanSave
    {
        bool IsEditable { get;  }
    }
    public interface IDbItemBuilderConfig<out TDbItem> where TDbItem : DbItem, new()
    {
        TDbItem CreateNewItem();
    }
    public interface IDbItemBuilderOld<out TDbItem> : IDbItemBuilderOld, global::Infrastructure.ORM.Attribute.IDbAttributeManager where TDbItem : DbItem, new()
    {
        TDbItem CreateNewItem();
    }
}
