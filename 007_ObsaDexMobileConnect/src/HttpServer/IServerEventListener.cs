/*
 * Receives notice that a user scanned the code, and any server exception.
 */
using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IServerEventListener
    {
        void UserScannedCode();
        void ServerException(Exception exception);
    }
}
