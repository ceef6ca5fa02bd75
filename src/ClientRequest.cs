using Newtonsoft.Json;

/// <summary>
/// A request to the game's server, sent as JSON through the activity's "sendServer".
/// </summary>
public class ClientRequest{

	[JsonProperty("version_code")]
	int versionCode;

	[JsonProperty("package_name")]
	string packageName;

	/// <summary>
	/// Serialized as its number.
	/// </summary>
	[JsonProperty("command")]
	RequestCommand command;

	public ClientRequest(int versionCode){
		this.versionCode = versionCode;
	}

	public void setPackageName(string packageName){
		this.packageName = packageName;
	}

	public void setCommand(RequestCommand command){
		this.command = command;
	}

}
