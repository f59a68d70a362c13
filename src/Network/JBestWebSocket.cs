/*
 * Opens a BestHTTP WebSocket to a URL and keeps it in _webSocket for Close and the send helpers.
 * Every socket event is wired to a handler that only writes to the Unity log.
 */
using BestHTTP.WebSocket;
using UnityEngine;
using System;

namespace Zensator.Network
{
    public class JBestWebSocket
    {
        protected WebSocket _webSocket;

        /// <summary>
        /// Each call replaces _webSocket with the new socket. Handlers are attached before Open, so
        /// no event fires unobserved.
        /// </summary>
        public WebSocket ConnectWebSocket(string url)
        {
            WebSocket webSocket;

            Uri uri = new Uri(url);

            _webSocket = webSocket = new WebSocket(uri);
            webSocket.OnOpen += OnWebSocketOpen;
            webSocket.OnMessage += OnMessageReceived;
            webSocket.OnBinary += OnBinaryMessageReceived;
            webSocket.OnClosed += OnWebSocketClosed;
            webSocket.OnError += OnErrorDesc;

            webSocket.Open();

            return webSocket;
        }

        /// <summary>
        /// _webSocket is null until ConnectWebSocket has run, so Close, SendString and SendBuffer
        /// need that call first.
        /// </summary>
        public void Close()
        {
            _webSocket.Close();
        }

        static void OnWebSocketOpen(WebSocket webSocket)
        {
            Debug.Log("WebSocket Open!");
        }

        void OnMessageReceived(WebSocket webSocket, string message)
        {
            Debug.Log("Text Message received from server: " + message);
        }

        void OnBinaryMessageReceived(WebSocket webSocket, byte[] message)
        {
            Debug.Log("Binary Message received from server. Length: " + message.Length);
        }

        void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
        {
            Debug.Log("WebSocket Closed!");
        }

        void OnErrorDesc(WebSocket ws, string error)
        {
            Debug.Log("Error: " + error);
        }

        void SendString(string message)
        {
            _webSocket.Send(message);
        }

        void SendBuffer(byte[] buffer)
        {
            _webSocket.Send(buffer);
        }
    }
}
