/*
 * Reports the outcome of starting an instant-message session, with the remote URI, the session if
 * one exists, and a status code.
 */
using System;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class StartImSessionEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        /// <summary>
        /// Used when only the remote URI is known: ImSession stays null and StatusCode is 0.
        /// </summary>
        internal StartImSessionEventHandlerArgs(string remoteUri, bool success)
            : base(success)
        {
            RemoteUri = remoteUri;
            StatusCode = 0;
        }

        internal StartImSessionEventHandlerArgs(Session imSession, bool success, int statusCode)
            : base(success)
        {
            ImSession = imSession;
            StatusCode = statusCode;
            // The remote URI is read through the ISession view of the session, so a null imSession
            // throws NullReferenceException here.
            RemoteUri = ((ISession)imSession).RemoteParticipant.Uri;
        }
        
        public string RemoteUri { get; private set; }
        public ISession ImSession { get; private set; }
        public int StatusCode { get; private set; }
    }
}
