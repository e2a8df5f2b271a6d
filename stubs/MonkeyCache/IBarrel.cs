// Stands in for MonkeyCache's IBarrel: the cache calls Data/Cache makes.
using System;

namespace MonkeyCache
{
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        T Get<T>(string key);
        bool Exists(string key);
        bool IsExpired(string key);
        void Empty(params string[] key);
        void EmptyAll();
        void EmptyExpired();
    }
}
