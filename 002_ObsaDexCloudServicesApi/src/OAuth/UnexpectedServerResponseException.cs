/*
 * Exception that can carry the REST response that caused it, next to the usual message and
 * inner-exception constructors.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
    [Serializable]
	public class UnexpectedServerResponseException : Exception
	{
		public IRestResponse Response { get; private set; }

		public UnexpectedServerResponseException()
		{ }

		public UnexpectedServerResponseException(string message)
			: base(message)
		{ }

		public UnexpectedServerResponseException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected UnexpectedServerResponseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
            // Reverses GetObjectData by reading the Response string back and deserializing it as
            // IRestResponse.
            Response = JsonConvert.DeserializeObject<IRestResponse>(info.GetString("Response"));
		}

		public UnexpectedServerResponseException(IRestResponse response)
		{
			Response = response;
		}

		public UnexpectedServerResponseException(string message, IRestResponse response)
			: base(message)
		{
			Response = response;
		}

		public UnexpectedServerResponseException(string message, Exception inner, IRestResponse response)
			: base(message, inner)
		{
			Response = response;
		}

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The response is stored in the serialization data as a JSON string under the key
            // Response, after the base class has written its own fields.
            info.AddValue("Response", JsonConvert.SerializeObject(Response));
        }
	}
}
