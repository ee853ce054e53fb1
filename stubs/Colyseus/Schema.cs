// A small working replacement of the Colyseus client SDK's schema types: the synced state's base
// class, its field attribute, and the map and array collections with their change events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Colyseus.Schema
{
    public class Schema { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TypeAttribute : Attribute
    {
        public TypeAttribute(int index, string type, Type childType = null) { }
    }

    /// <summary>Keys stay in the order they came.</summary>
    public class MapSchema<T>
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, T> items = new Dictionary<string, T>();
        public event System.Action<T, string> OnAdd, OnRemove;
        public IEnumerable<string> Keys => keys.ToList();
        public T this[string key] => items[key];
        public int Count => keys.Count;

        public void Add(string key, T value)
        {
            keys.Add(key);
            items[key] = value;
            OnAdd?.Invoke(value, key);
        }

        public void Remove(string key)
        {
            if (!items.Remove(key, out var value)) return;
            keys.Remove(key);
            OnRemove?.Invoke(value, key);
        }
    }

    public class ArraySchema<T>
    {
        public List<T> Items = new List<T>();
        public T this[int index] => Items[index];
        public int Count => Items.Count;
        public void Add(T item) => Items.Add(item);
        public void Clear() => Items.Clear();
    }
}
