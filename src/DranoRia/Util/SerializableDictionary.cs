/*
 * Implements IDictionary over two parallel lists, keys and values, so that Unity can serialize the
 * contents. Index i in one list always pairs with index i in the other. Every lookup is a linear
 * IndexOf scan, so each operation takes time in proportion to Count. Values must be reference
 * types because a new slot is filled with null before its value is stored.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace DranoRia.Util {
	/// <summary>
	/// Abstract with a protected constructor, so it is only used through concrete subclasses.
	/// </summary>
	[Serializable]
	public abstract class SerializableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
		where TValue : class
	{
		[SerializeField]
		public List<TKey> keys = new List<TKey>();

		[SerializeField]
		public List<TValue> values = new List<TValue>();

		protected SerializableDictionary() {
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Returns the key's position in both lists, or -1 if the key is absent. With
		/// addIfNecessary, a missing key is appended with a null value, so the index is valid in
		/// both lists; for example, with 3 keys stored it returns 3.
		/// </summary>
		private int IndexByKey(TKey key, bool addIfNecessary = false) {
			int index = this.keys.IndexOf( key );
			if ( addIfNecessary && index == -1) {
				index = this.keys.Count;
				this.keys.Add( key );
				this.values.Add( null );
			}
			return index;
		}

		/// <summary>
		/// Adding a key that already exists overwrites its value instead of throwing, and the
		/// indexer setter relies on this.
		/// </summary>
		public void Add(TKey key, TValue value) {
			int index = this.IndexByKey( key, addIfNecessary: true );
			this.values[ index ] = value;
		}

		public bool ContainsKey(TKey key) {
			return ( this.IndexByKey( key, addIfNecessary: false ) != -1 );
		}

		/// <summary>
		/// Removing at the same index in both lists keeps the lists paired.
		/// </summary>
		public bool Remove(TKey key) {
			int index = this.IndexByKey( key, addIfNecessary: false );
			bool removed = ( index != -1 );
			if ( removed ) {
				this.keys.RemoveAt( index );
				this.values.RemoveAt( index );
			}
			return removed;
		}

		public bool TryGetValue(TKey key, out TValue value) {
			int index = this.IndexByKey( key, addIfNecessary: false );
			bool keyFound = ( index != -1 );
			if ( keyFound ) {
				value = this.values[ index ];
			} else {
				// A missing key yields null, which the class constraint on TValue permits.
				value = null;
			}
			return keyFound;
		}

		public TValue this [TKey key] {
			get {
				int index = this.IndexByKey( key, addIfNecessary: false );
				bool keyFound = ( index != -1 );
				if ( keyFound ) {
					return this.values[ index ];
				} else {
					throw new KeyNotFoundException();
				}
			}
			set {
				this.Add( key, value );
			}
		}

		/// <summary>
		/// Keys and Values return new lists, so changing them does not change the dictionary.
		/// </summary>
		public ICollection<TKey> Keys
		{
			get { return new List<TKey>( this.keys ); }
		}

		public ICollection<TValue> Values
		{
			get { return new List<TValue>( this.values ); }
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			this.Add( item.Key, item.Value );
		}

		public void Clear()
		{
			this.keys.Clear();
			this.values.Clear();
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			TValue value;
			return this.TryGetValue( item.Key, out value ) && EqualityComparer<TValue>.Default.Equals( value, item.Value );
		}

		/// <summary>
		/// Writes the pairs in list order starting at arrayIndex, so the array needs room for Count
		/// entries from that position.
		/// </summary>
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			for ( int i = 0; i < this.keys.Count; ++i ) {
				array[ arrayIndex + i ] = new KeyValuePair<TKey, TValue>( this.keys[ i ], this.values[ i ] );
			}
		}

		/// <summary>
		/// Removes the key only when its stored value equals item.Value by the default comparer.
		/// </summary>
		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return this.Contains( item ) && this.Remove( item.Key );
		}

		public int Count
		{
			get { return this.keys.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Yields the pairs in the order their keys were first added.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			for ( int i = 0; i < this.keys.Count; ++i ) {
				yield return new KeyValuePair<TKey, TValue>( this.keys[ i ], this.values[ i ] );
			}
		}
	}
}
