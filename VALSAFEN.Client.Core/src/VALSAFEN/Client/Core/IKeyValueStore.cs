namespace VALSAFEN.Client.Core
{
	/// <summary>
	/// Named settings. A value reads back converted to the type asked for (a bool written reads
	/// as 1 or 0, an enum as its number); a name never written reads as default(T).
	/// </summary>
	public interface IKeyValueStore
	{
		T GetValue<T> (string key);

		void SetValue<T> (string key, T value);
	}
}
