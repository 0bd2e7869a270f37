/*
 * Converts cloud code payloads between dictionaries and base64-encoded UTF-8 JSON. Outgoing
 * parameters are wrapped under a single "data" key, and incoming answers are decoded back into a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

// Cloud code parameters travel as {"data": base64(JSON)}; encrypted answers are base64(JSON) strings.
public class SecureUtils
{
    public static Dictionary<string, object> DecryptDictionary(string result)
    {
        // A string that is not valid base64 makes Convert.FromBase64String throw a
        // FormatException.
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(result));
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
    }

    public static IDictionary<string, object> EncryptCloudCodeParams(Dictionary<string, object> requestParams)
    {
        string json = JsonConvert.SerializeObject(requestParams);
        return new Dictionary<string, object> { { "data", Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) } };
    }
}
