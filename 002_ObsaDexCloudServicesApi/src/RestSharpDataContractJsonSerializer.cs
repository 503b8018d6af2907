/*
 * RestSharp serializer that writes request bodies as JSON with DataContractJsonSerializer and
 * reports application/json as its content type.
 */
using RestSharp.Serializers;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ObsaDex.CloudServices.Api
{
	public class RestSharpDataContractJsonSerializer : ISerializer
	{
		public RestSharpDataContractJsonSerializer()
		{
			ContentType = "application/json";
		}

		public string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				// The serializer is built for the object's runtime type, so a null object throws
				// here; the written bytes are then decoded as UTF-8 into the returned string.
				var serializer = new DataContractJsonSerializer(obj.GetType());
				serializer.WriteObject(stream, obj);

				var bytes = stream.ToArray();
				stream.Close();

				return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			}
		}

		public string ContentType { get; set; }
		public string DateFormat { get; set; }
		public string RootElement { get; set; }
		public string Namespace { get; set; }
	}
}
