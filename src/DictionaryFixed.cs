using System.Collections.Generic;

/// <summary>
/// The dictionary the game uses everywhere, enum keys included.
/// </summary>
public class DictionaryFixed<TKey, TValue> : Dictionary<TKey, TValue>
{
}
