/*
 * A factory opens a disposable database context at read or read-write level; each context exposes
 * one database service.
 */
using Express.Interfaces;
using System;

namespace Express
{
    public enum DatabaseAccess
    {
        Read,
        ReadWrite
    }

    public interface IDatabaseContext : IDisposable
    {
        IDatabaseService DatabaseService { get; }
    }

    public interface IDatabaseContextFactory
    {
        IDatabaseContext CreateContext(DatabaseAccess accessLevel);
    }
}
