/*
 * Keeps a one-to-one map between keys and values by storing every entry in two dictionaries, one
 * keyed by key and one keyed by value, so lookups work in both directions. Every method that
 * changes the map updates both dictionaries together. Keys and values must each be unique, and
 * adding a duplicate of either throws ArgumentException. Enumeration, Keys, Values, Count and
 * CopyTo all read the key-side dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace IXVALIN.Utils
{
    public class BidirectionalMap<TKey, TValue> : IDictionary<TKey, TValue>
    {
      /// <summary>
      /// These two dictionaries must always hold the same pairs, mirrored; if they drift apart,
      /// GetByValue and ContainsValue disagree with the key side.
      /// </summary>
      private readonly IDictionary<TKey, TValue> _byKey = new Dictionary<TKey, TValue>();
      private readonly IDictionary<TValue, TKey> _byValue = new Dictionary<TValue, TKey>();
      
      
      /// <summary>
      /// Removes the entry only when the key is present with an equal value; a pair with the right
      /// key but a different value is left in place and the call returns false.
      /// </summary>
      public bool Remove(KeyValuePair<TKey, TValue> item)
      {
         if (!Contains(item))
            return false;
         RemoveByKey(item.Key);
         return true;
      }

      public int Count { get { return _byKey.Count; } }
      public bool IsReadOnly { get; private  set; }
      
      public bool ContainsKey(TKey key) { return _byKey.ContainsKey(key); }

      /// <summary>
      /// Both sides are checked before either insert, so a rejected duplicate leaves neither
      /// dictionary changed.
      /// </summary>
      public void Add(TKey key, TValue value)
      {
         if (_byKey.ContainsKey(key))
            throw new ArgumentException("Duplicate key.");
         // A null value makes the reverse dictionary throw, so null values can never be stored.
         if (_byValue.ContainsKey(value))
            throw new ArgumentException("Duplicate value.");
         _byKey.Add(key, value);
         _byValue.Add(value, key);
      }

      public bool Remove(TKey key)
      {
          TValue value;
          // The value is looked up first because it is needed to remove the reverse entry.
          if(!_byKey.TryGetValue(key, out value))
              return false;
          _byKey.Remove(key);
          _byValue.Remove(value);
          return true;
      }

      public bool TryGetValue(TKey key, out TValue value)
      {
         value = default(TValue);
         if(!_byKey.ContainsKey(key))
             return false;
         value = _byKey[key];
         return true;
      }

      public TValue this[TKey key]
      {
         get { return _byKey[key]; }
         // Reassigning a key to the value it already holds is allowed: with 1 mapped to "a",
         // setting map[1] = "a" passes the check, removes "a" and adds it again. If a different
         // key owns the value, the setter throws before anything changes.
         set
         {
            if(_byKey.ContainsKey(key))
            {
               if(_byValue.ContainsKey(value) && !_byValue[value].Equals(key))
                  throw new ArgumentException("Duplicate value.");
               // The old reverse entry is dropped before the new value is stored, so another key
               // can claim the old value later.
               _byValue.Remove(_byKey[key]);
               _byKey[key] = value;
               _byValue.Add(value, key);
            }
            else
            {
               Add(key, value);
            }
         }
      }
      public ICollection<TKey> Keys { get { return _byKey.Keys; } }
      /// <summary>
      /// Values come from the key-side dictionary, in the same order as Keys.
      /// </summary>
      public ICollection<TValue> Values { get { return _byKey.Values; } }
      
      public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }

      public void Clear()
      {
          _byKey.Clear();
          _byValue.Clear();
      }

      public bool Contains(KeyValuePair<TKey, TValue> item)
      {
         if(_byKey.ContainsKey(item.Key))
            return _byKey[item.Key].Equals(item.Value);
         return false;
      }

      public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { _byKey.CopyTo(array, arrayIndex); }

      public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
      {
         return _byKey.GetEnumerator();
      }
      
      IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

      public bool ContainsValue(TValue value) { return _byValue.ContainsKey(value); }

      public TValue GetByKey(TKey key)
      {
         TValue result;
         if(!_byKey.TryGetValue(key, out result))
            throw new ArgumentException(string.Format("Unknown key {0}", key), "key");
         return result;
      }

      public TKey GetByValue(TValue value)
      {
         TKey result;
         if(!_byValue.TryGetValue(value, out result))
            throw new ArgumentException("value");
         return result;
      }

      public void RemoveByKey(TKey key) { Remove(key); }

      /// <summary>
      /// Throws on an unknown value, while RemoveByKey ignores an unknown key and does nothing.
      /// </summary>
      public void RemoveByValue(TValue value)
      {
         TKey key;
         if(!_byValue.TryGetValue(value, out key))
            throw new ArgumentException(string.Format("Unknown value {0}", value), "value");
         _byValue.Remove(value);
         _byKey.Remove(key);
      }
   }
}
