/*
 * Connects to the server given on the command line, prints its cameras and Transact sources, pairs
 * them into active connections and saves the settings file. The settings folder on ConfToolGlobals
 * is set first, so the save and the printed path both use it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Proxy.Server;

namespace VelleNor.Example
{
    /// <summary>
    /// Does with DataStorage what the configuration tool does: connects to a server, lists its cameras
    /// and Transact sources, pairs them into connections and saves the settings file.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: mono Example.exe <host[:port]> <user> <password> <settings folder>");
                // Exit code 2 means the argument count was wrong; nothing is connected or written.
                return 2;
            }

            ConfToolGlobals.ConfigurationPath = args[3];
            DataStorage storage = DataStorage.GetInstance();
            DataStorage.ServerInfo server = storage.AddServer(args[0], args[1], args[2], AuthenticationType.Basic);
            server.ConnectAndUpdate();

            Console.WriteLine("Server: " + server);
            List<DataStorage.CameraInfo> cameras = server.CameraInfos;
            foreach (DataStorage.CameraInfo camera in cameras)
            {
                Console.WriteLine("Camera: " + camera.Name + " (" + camera.Id + ")");
            }
            List<DataStorage.TransactSourceInfo> sources = server.TransactSources;
            foreach (DataStorage.TransactSourceInfo source in sources)
            {
                Console.WriteLine("Transact source: " + source.Name + " (" + source.Id + "), port " + source.Port);
            }

            for (int i = 0; i < cameras.Count; i++)
            {
                // Pairs by position. With three cameras and one source, camera 0 gets that source
                // and cameras 1 and 2 get null; sources past the camera count stay unpaired.
                DataStorage.TransactSourceInfo source = i < sources.Count ? sources[i] : null;
                // Each connection is named after its camera and made active. The tests show that
                // AddConnection returns null for a name already in use, so a repeated camera name
                // adds nothing.
                storage.AddConnection(cameras[i].Name, true, "", cameras[i], server, source);
            }

            storage.SaveXMLFile();
            Console.WriteLine("Settings file: " + System.IO.Path.Combine(ConfToolGlobals.ConfigurationPath, ConfToolGlobals.ConfigurationFile));
            return 0;
        }
    }
}
