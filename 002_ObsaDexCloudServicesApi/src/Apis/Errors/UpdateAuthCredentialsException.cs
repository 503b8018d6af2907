/*
 * A plain Exception subclass for credential-update failures, with the usual message,
 * inner-exception and serialization constructors; [Serializable] together with the protected
 * constructor lets instances be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Errors
{
    [Serializable]
    public class UpdateAuthCredentialsException : Exception
    {
        public UpdateAuthCredentialsException()
        {
        }

        public UpdateAuthCredentialsException( string message ) : base( message )
        {
        }

        public UpdateAuthCredentialsException( string message, Exception innerException ) : base( message, innerException )
        {
        }

        protected UpdateAuthCredentialsException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    }
}
