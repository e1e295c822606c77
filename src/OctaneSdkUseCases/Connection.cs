using System;
using Impinj.OctaneSdk;

namespace OctaneSdkUseCases
{
	/// <summary>
	/// This example shows how to connect to an Impinj Reader and monitor connection status.
	/// Note that connectivity management is built into the Octane SDK. Users need not write their own.
	/// </summary>
	public static class Connection
	{
		/// <summary>
		/// Registers both connection handlers on a new reader but does not connect it. The reader
		/// is held only in this local, so nothing else can reach it after return.
		/// </summary>
		public static void Run()
		{
			// Create an instance of the ImpinjReader class.
			ImpinjReader reader = new ImpinjReader();

            // Register for connection events on the reader.
            reader.ConnectionLost += OnReaderConnectionLost;
            reader.ConnectionRestored += OnReaderConnectionRestored;
		}

        static ImpinjReader PC_lukija;

        public static void arvopit(String laitteen_osoite)
        {
            // The reader of the previous call is released before a new one takes its place.
            if (PC_lukija != null) PC_lukija.Disconnect();
            PC_lukija= new ImpinjReader();
            // Handlers are attached before Connect so that a connection lost during or right after
            // connecting is still reported to them.
            PC_lukija.ConnectionLost += OnReaderConnectionLost;
            PC_lukija.ConnectionRestored += OnReaderConnectionRestored;
            PC_lukija.Connect(laitteen_osoite);
        }
		/// <summary>
		/// This method is called by the SDK when a reader is disconnected.
		/// Your application should almost always register a disconnect handler.
		/// Like the connect handler, the disconnect handler can be run on a different thread.
		/// Keep this in mind if your disconnect handle code talks to a UI.
		/// </summary>
		/// <param name="reader">The reader that disconnected.</param>
		static void OnReaderConnectionLost(ImpinjReader reader)
		{
		}

		/// <summary>
		/// This method is called by the SDK when a reader's connection is restored after having been lost.
		/// Your code should almost always register a reconnect handler. The reconnect handler runs on a different thread than main().
		/// If your reconnect handler might talk to your UI, take this into account.
		/// </summary>
		/// <param name="reader">The reader whose connection was restored.</param>
		static void OnReaderConnectionRestored(ImpinjReader reader)
		{
		}
	}
}
