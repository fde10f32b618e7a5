/*
 * Disposable transaction contract with explicit commit and rollback.
 */
using System;

namespace Infrastructure.Framework.LifeCycle
{
    public interface ITransaction : IDisposable
    {
        void Commit();

        void Rollback();
    }
}
