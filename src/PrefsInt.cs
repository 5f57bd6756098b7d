/// <summary>
/// Caches an int from PlayerPrefs under the given key with the client uid appended. It reads the
/// value once when constructed, and writes and saves it only when SetValue changes it.
/// </summary>
public class PrefsInt {
	private string key;
	private int value;

	public PrefsInt(string key, int defaultValue) {
		this.key = string.Format("{0}{1}", key, Auth.GetClientUid()); 
		this.value = UnityEngine.PlayerPrefs.GetInt(this.key, defaultValue);
   }
	
	public void SetValue(int newValue) {
		if (value != newValue) {
			value = newValue;
			UnityEngine.PlayerPrefs.SetInt(key, value);
			UnityEngine.PlayerPrefs.Save();
		}
	}
	
	public static implicit operator int(PrefsInt x) {
		return x.value;
	}
}
