// Stands in for Facebook.MiniJSON, the JSON helper the Facebook SDK for Unity ships.
using Newtonsoft.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// JSON text of dictionaries, lists, strings, numbers and booleans.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
