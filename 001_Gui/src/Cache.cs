/*
 * Lazily builds one value per key: the first Get for a key creates a new T or V, calls SetKey, and
 * stores it.
 */
using System.Collections.Generic;

public class Cache<U,T> where T : ICacheValue<U>, new()
{
	private Dictionary<U,T> cache = new Dictionary<U, T>();
	public T Get(U key)
	{
		T val;
		if ( !cache.TryGetValue(key, out val) )
		{
			val = new T();
			val.SetKey(key);
			cache.Add(key,val);
		}
		return val;
	}
	
	public V Get<V>(U key) where V : T, new()
	{
		T val;
		if ( !cache.TryGetValue(key, out val) )
		{
			val = new V();
			val.SetKey(key);
			cache.Add(key,val);
		}
		// Throws InvalidCastException if the key was first created with another type.
		return (V)val;
	}
}
