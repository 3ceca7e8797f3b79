/*
 * Holds a version string and a VersionConfig, loaded from JSON either in a locally saved file or
 * in a bundled TextAsset. Both import paths go through ImportFromJsonString, which replaces config
 * only after a successful parse. WriteIntoLocalConfig saves config back under the same file name.
 * The boolean results let a caller try one source and then the other.
 */
using UnityEngine;
using System.Text;

using LitJson;

[System.Serializable]
public class PaymentsVersionDataConfig
{
    public string version;
    public VersionConfig versionConfig;
}

public class PaymentsVersionDataConfigAsset : ScriptableObject
{
    public TextAsset defaultConfig;

	public PaymentsVersionDataConfig config;

	public static string VERSION_LOCAL_FILE = "paymentsVersionConfig.json";

	public bool ImportFromLocalConfig()
    {
		string jsonString = FileDownloader.ReadFileLocal (VERSION_LOCAL_FILE);

		// A missing or empty local file counts as failure.
		if (string.IsNullOrEmpty (jsonString))
        {
			Debug.LogWarning ("[PaymentsVersionDataConfigAsset] No local file.");
			return false;
		}

		return ImportFromJsonString (jsonString);
	}

	public bool ImportFromDefaultConfig()
    {
        if (defaultConfig == null)
        {
            Debug.LogWarning("[PaymentsVersionDataConfigAsset] No default config.");
            return false;
        }

        string jsonString = defaultConfig.text;

		return ImportFromJsonString (jsonString);
	}

	public void WriteIntoLocalConfig()
    {
		// The output is pretty-printed JSON written to the same file that ImportFromLocalConfig
		// reads.
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.PrettyPrint = true;
		
		JsonMapper.ToJson(config, writer);
		string json = sb.ToString();
		
		FileDownloader.WriteFileLocal(VERSION_LOCAL_FILE, json);
	}


	
	private bool ImportFromJsonString(string json)
    {
		PaymentsVersionDataConfig newConfig = null;

		try
        {
			// Only JsonException is caught, so other exceptions reach the caller.
			newConfig = JsonMapper.ToObject<PaymentsVersionDataConfig> (json);

		}
		catch (JsonException jsonEx)
        {
			Debug.LogWarning (string.Format("[PaymentsConfig] {0}", jsonEx.Message));

			return false;
		}

		// Assigned only after parsing succeeds, so bad JSON leaves the old config in place.
		config = newConfig;

		return true;
	}



}
