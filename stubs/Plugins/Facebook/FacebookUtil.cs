// Stand-in for the Facebook SDK sample's FacebookUtil: reads the Graph answers for scores and pictures.
using System.Collections.Generic;
using Facebook.MiniJSON;

public static class FacebookUtil
{
    /// <summary>
    /// The "data" list of an /app/scores answer: entries with "score" and a "user" holding "id" and "name".
    /// Empty when the answer has none.
    /// </summary>
    public static List<object> DeserializeScores(string response)
    {
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        if (answer != null && answer.TryGetValue("data", out data) && data is List<object>)
        {
            return (List<object>)data;
        }
        return new List<object>();
    }

    /// <summary>
    /// The "url" inside "data" of a picture answer, or null.
    /// </summary>
    public static string DeserializePictureURLString(string response)
    {
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        object url;
        if (answer != null && answer.TryGetValue("data", out data) && data is Dictionary<string, object>
            && ((Dictionary<string, object>)data).TryGetValue("url", out url))
        {
            return url as string;
        }
        return null;
    }
}
