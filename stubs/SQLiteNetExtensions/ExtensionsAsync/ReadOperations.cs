// Stand-in for SQLiteNetExtensionsAsync.Extensions.ReadOperations: the async reads run the sync ones on a worker
// thread under the async connection's lock.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class ReadOperations
    {
        public static Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false, CancellationToken cancellationToken = default)
            where T : class, new()
        {
            return Task.Run(() =>
            {
                var connection = conn.GetConnection();
                using (connection.Lock())
                {
                    return connection.GetAllWithChildren(filter, recursive);
                }
            }, cancellationToken);
        }
    }
}
