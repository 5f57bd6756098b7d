/// <summary>
/// Works like PrefsInt but for strings. The key suffix is the client uid, or "dev" when not
/// authorized. The value is read once and saved only when it changes.
/// </summary>
public class PrefsString {
	private string key;
	private string value;
	
	public PrefsString(string key, string defaultValue) {
		this.key = string.Format("{0}{1}", key, (Auth.IsAuthorized()) ? Auth.GetClientUid() : "dev"); 
		this.value = UnityEngine.PlayerPrefs.GetString(this.key, defaultValue);
	}
	
	public void SetValue(string newValue) {
		if (value != newValue) {
			value = newValue;
			UnityEngine.PlayerPrefs.SetString(key, value);
			UnityEngine.PlayerPrefs.Save();
		}
	}
	
	public override string ToString() {
		return value;
	}
	
	public static implicit operator string(PrefsString x) {
		return x.value;
	}
}
