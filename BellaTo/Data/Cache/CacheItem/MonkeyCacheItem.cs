/*
 * Wraps one MonkeyCache barrel entry under a fixed key, so callers can read, write, clear and
 * check that entry without passing the key; every member forwards straight to the barrel.
 */
using MonkeyCache;
using System;
using BellaTo.Domain;

namespace BellaTo.Data.Cache.CacheItem
{
    public class MonkeyCacheItem<T> : ICacheItem<T>
    {

        private readonly string _key;
        private readonly IBarrel _barrel;

        public MonkeyCacheItem(IBarrel barrel, string key)
        {
            _key = key;
            _barrel = barrel;
        }

        public T Get()
        {
            return _barrel.Get<T>(_key);
        }

        public void Set(T item, TimeSpan expireIn)
        {

            // The entry expires expireIn after this call; writing again under the same key
            // replaces it.
            _barrel.Add(_key, item, expireIn);
        }

        public void Empty()
        {
            _barrel.Empty(_key);
        }

        public bool IsExpired => _barrel.IsExpired(_key);


        public bool Exists => _barrel.Exists(_key);
    }
}
