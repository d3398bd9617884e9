/*
 * Holds a single string key and its string value.
 */
namespace PlanetPayApi
{
    public class ResponseData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
