// Stand-in for SQLiteNetExtensionsAsync.Extensions.WriteOperations: the async writes run the sync ones on a worker
// thread under the async connection's lock.
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class WriteOperations
    {
        public static Task InsertWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false, CancellationToken cancellationToken = default)
            => Run(conn, c => c.InsertWithChildren(element, recursive), cancellationToken);

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false, CancellationToken cancellationToken = default)
            => Run(conn, c => c.InsertOrReplaceWithChildren(element, recursive), cancellationToken);

        public static Task InsertOrReplaceAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false, CancellationToken cancellationToken = default)
            => Run(conn, c => c.InsertOrReplaceAllWithChildren(elements, recursive), cancellationToken);

        private static Task Run(SQLiteAsyncConnection conn, Action<SQLiteConnection> action, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                var connection = conn.GetConnection();
                using (connection.Lock())
                {
                    action(connection);
                }
            }, cancellationToken);
        }
    }
}
