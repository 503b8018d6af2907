/*
 * Holds a profile value as raw text with a type tag, and String is the default tag.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    public class ProfileItem
    {
        public ProfileItemType Type { get; set; }

        public string RawValue { get; set; }

        public ProfileItem(string value, ProfileItemType type)
        {
            RawValue = value;
            Type = type;
        }

        public ProfileItem(string value)
        {
            RawValue = value;
            Type = ProfileItemType.String;
        }

        /// <summary>
        /// Type is not consulted here: string returns RawValue unchanged, and any other class is
        /// parsed from RawValue as JSON by Json.NET.
        /// </summary>
        public T AsType<T>() where T : class
        {
            if(typeof(T) == typeof(string)) {
                return RawValue as T;
            }

            return JsonConvert.DeserializeObject<T>(RawValue);
        }
    }
}
