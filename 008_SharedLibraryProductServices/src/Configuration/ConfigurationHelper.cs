/*
 * Maps a target-server value to a new server configuration factory, with or without credentials,
 * and maps a language code to a fixed culture name that becomes the calling thread's UI culture.
 * In both mappings, a value without its own case falls back to the Live factory or to en-US.
 */
using System;
using RestSharp;
using System.Runtime.Serialization.Json;
using SharedLibrary.Product.Services.Model;

namespace SharedLibrary.Product.Services.Configuration
{
    internal class ConfigurationHelper
    {        
        /// <summary>
        /// Each call constructs a new factory instance and passes it no credentials.
        /// </summary>
        internal static IServerConfigurationFactory MakeServerConfigurationFactory(TargetServer targetServer)
        {
            switch (targetServer)
            {
                case TargetServer.Development:
                    return new DevelopmentServerConfigurationFactory();                   
                case TargetServer.Stage:
                    return new StageServerConfigurationFactory();                    
                case TargetServer.Live:
                    return new LiveServerConfigurationFactory();                    
                // Any other value, such as an integer cast to TargetServer, also yields the Live
                // factory.
                default:
                    return new LiveServerConfigurationFactory();                    
            }    
        }

        /// <summary>
        /// Selects the same factory type as the overload above, handing username and password
        /// unchanged to its constructor.
        /// </summary>
        internal static IServerConfigurationFactory MakeServerConfigurationFactory(TargetServer targetServer, String username, String password)
        {
            switch (targetServer)
            {
                case TargetServer.Development:
                    return new DevelopmentServerConfigurationFactory(username, password);
                case TargetServer.Stage:
                    return new StageServerConfigurationFactory(username, password);
                case TargetServer.Live:
                    return new LiveServerConfigurationFactory(username, password);
                default:
                    return new LiveServerConfigurationFactory(username, password);
            }
        }

        /// <summary>
        /// Sets only CurrentUICulture, the culture used for resource lookup, and only on the
        /// calling thread. Formatting culture and other threads keep their own settings.
        /// </summary>
        internal static void SetCurrentUiCulture(SharedLibrary.Product.UI.Implementation.LanguageCode languageCode)
        {
            switch(languageCode)
            {
                case UI.Implementation.LanguageCode.English:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(@"en-US");
                    break;
                case UI.Implementation.LanguageCode.German:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(@"de-DE");
                    break;
                case UI.Implementation.LanguageCode.Japanese:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(@"ja-JP");
                    break;                                
                // A language code without its own case gets en-US, the same culture as English.
                default:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(@"en-US");
                    break;
            }
        }
    }
}
