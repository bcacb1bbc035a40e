/*
 * Serializes any object to a JSON string using Newtonsoft.Json's default settings.
 */
using Newtonsoft.Json;
using JaltaBex.Shared.Bl;

public class CommandRegistratorSerializer : ISerializer
{

	public string Serialize (object data)
	{
		return JsonConvert.SerializeObject (data);
	}
}
