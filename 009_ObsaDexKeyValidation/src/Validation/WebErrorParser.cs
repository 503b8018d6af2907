/*
 * Classifies an exception reported by a background task into an ErrorResult, and turns off retry
 * for failures it does not recognise. WebExceptions are sorted by status. XML, invalid-operation
 * and not-supported exceptions map to proxy or server errors.
 */
using System;
using System.Net;
using System.Xml;

namespace ObsaDex.KeyValidation.Validation
{
    public static class WebErrorParser
    {
        public static ErrorResult ParseResult(object sender, ExceptionEventArgs args)
        {
            if (args.Exception == null)
            {
                return ErrorResult.ResultNotSet;
            }

            var type = args.Exception.GetType();
            // Types are compared exactly, so subclasses of these exception types fall through to
            // UnexpectedError.
            if (type == typeof (WebException))
            {
                var webException = args.Exception as WebException;
                switch (webException.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.ReceiveFailure:
                    case WebExceptionStatus.SendFailure:
                    case WebExceptionStatus.PipelineFailure:
                    case WebExceptionStatus.RequestCanceled:
                    case WebExceptionStatus.ConnectionClosed:
                    case WebExceptionStatus.KeepAliveFailure:
                        return ErrorResult.InternetConnectionError;

                    case WebExceptionStatus.ProtocolError:
                        // A protocol error carries the HTTP response, which is disposed here after
                        // its status code is read. Only 407 counts as a proxy error, and any other
                        // code counts as a server error.
                        using (var response = (HttpWebResponse) webException.Response)
                        {
                            if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                return ErrorResult.ProxyError;
                            }
                        }
                        
                        return ErrorResult.ServerError;

                    case WebExceptionStatus.Timeout:
                        return ErrorResult.TimeoutError;

                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        return ErrorResult.ProxyError;

                    default:
                        // Retry is cleared only for unlisted statuses, so every classified web
                        // failure keeps the default true.
                        args.Retry = false;
                        return ErrorResult.UnexpectedError;
                }
            }

            if (type == typeof (XmlException))
            {
                // A reply that failed to parse as XML is reported as a possible proxy error
                // instead of a server error.
                return ErrorResult.PossibleProxyError;
            }

            if (type == typeof (InvalidOperationException))
            {
                return ErrorResult.ServerError;
            }

            if (type == typeof (NotSupportedException))
            {
                return ErrorResult.ServerError;
            }

            args.Retry = false;
            return ErrorResult.UnexpectedError;
        }
    }
}
