namespace Microsoft.Shell
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Pipes;
    using System.Linq;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// Implemented by the application that runs as a single instance: it receives the command
    /// line of every later launch.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Window message identifiers, for NativeMethods.MessageHandler.
    /// </summary>
    internal enum WM
    {
    }

    /// <summary>
    /// Lets one instance of the application run per user. The first instance holds a named mutex
    /// and listens on a named pipe; a later launch sends its command line (without the program
    /// name) through the pipe and returns false, and the first instance hands those arguments to
    /// SignalExternalCommandLineArgs on its UI thread.
    /// </summary>
    public static class SingleInstance<TApplication>
        where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;
        private static string channelName;
        private static volatile bool listening;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string applicationIdentifier = uniqueName + Environment.UserName;
            channelName = applicationIdentifier + ":SingleInstanceIPCChannel";

            bool firstInstance;
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            List<string> commandLineArgs = NativeMethods.CommandLineToArgvW(Environment.CommandLine).Skip(1).ToList();

            if (firstInstance)
            {
                listening = true;
                new Thread(listen) { IsBackground = true, Name = channelName }.Start();
            }
            else
            {
                signalFirstInstance(commandLineArgs);
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            listening = false;
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.Close();
                singleInstanceMutex = null;
            }
        }

        private static void listen()
        {
            while (listening)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(channelName, PipeDirection.In))
                    using (var reader = new StreamReader(server))
                    {
                        server.WaitForConnection();
                        var args = new List<string>();
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            args.Add(line);
                        Application application = Application.Current;
                        if (application != null)
                            application.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static void signalFirstInstance(IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", channelName, PipeDirection.Out))
                {
                    client.Connect(5000);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (string arg in args)
                            writer.WriteLine(arg);
                    }
                }
            }
            catch (Exception)
            {
                // The first instance is closing or does not answer; this launch just ends.
            }
        }
    }
}
