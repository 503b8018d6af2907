/*
 * RestSharp deserializer that turns the response body into T with Json.NET; RootElement, Namespace
 * and DateFormat are stored but not read here.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace ObsaDex.CloudServices.Api.RestSharp
{
	public class NewtonSoftJsonDeserializer : IDeserializer
	{
		public T Deserialize<T>(IRestResponse response)
		{
			return JsonConvert.DeserializeObject<T>(response.Content);
		}

		public string RootElement { get; set; }
		public string Namespace { get; set; }
		public string DateFormat { get; set; }
	}
}
