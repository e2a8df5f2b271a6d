/*
 * A single cached value with an expiry that can be set, read and emptied.
 */
using System;

namespace BellaTo.Data.Cache.CacheItem
{
    public interface ICacheItem<T>
    {
        T Get();
        void Set(T item, TimeSpan expireIn);
        void Empty();
        bool IsExpired { get; }
        bool Exists { get; }
    }
}
