using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Start
{
    // The client started as the README starts it: the game server stand-in and the host example,
    // each in its own process on loopback, watched through their consoles.
    public class StartTests : IDisposable
    {
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(40);

        private readonly List<Process> processes = new List<Process>();

        private readonly DateTime deadline = DateTime.UtcNow + Limit;

        private readonly BlockingCollection<string> server = new BlockingCollection<string>();

        private readonly BlockingCollection<string> client = new BlockingCollection<string>();

        private Process serverProcess;

        [Fact]
        public void TheClientLogsInAndStartsTheLevelTheServerOrders()
        {
            string id;
            string scene;
            StartUntilTheOrderedLevel(out id, out scene);

            Assert.Equal("1001", id);
            Assert.Equal("Starter", scene);
            // Logged in, the client logs in to the chat with the player the server named.
            Assert.Equal("Recruit", WaitFor(server, @"chat \[\d+\]: (\w+) logged in \(id 1001"));
        }

        [Fact]
        public void StoppingTheServerTakesTheClientToTheDisconnectLevel()
        {
            string id;
            string scene;
            StartUntilTheOrderedLevel(out id, out scene);

            serverProcess.Kill();
            string reason = WaitFor(client, @"^Disconnected: (.+)$");
            WaitFor(client, @"^Level started: DisconnectLevel$");
            Assert.Matches("closed|reset|aborted", reason);
        }

        // The server's own lines name the player id it sent and the scene it ordered; the client
        // must show the same id in Game.Me and then that scene's level started.
        private void StartUntilTheOrderedLevel(out string id, out string scene)
        {
            serverProcess = Run(Built("stubs/GameServer", "GameServer.dll"), "--port 0 --chat-port 0", server);
            string port = WaitFor(server, @"listening on 127\.0\.0\.1:(\d+)$");
            string chatPort = WaitFor(server, @"chat server stand-in listening on 127\.0\.0\.1:(\d+)$");
            Run(Built("example", "Example.dll"), "+gameServer 127.0.0.1:" + port + " +session s1 +language en"
                + " +projectID 547 +sessionID 1 +chatServer 127.0.0.1:" + chatPort, client);

            WaitFor(client, @"^Connected to 127\.0\.0\.1:" + port + "$");
            id = WaitFor(server, @"sent Player\.ID (\d+)$");
            scene = WaitFor(server, @"sent Scene\.LoadNextScene (\w+)");
            WaitFor(client, @"^Game\.Me\.ServerID = +" + id + "$");
            WaitFor(client, @"^Level started: " + scene + "Level$");
        }

        // The project's output beside this test's: <root>/<project>/bin/<configuration>/<framework>.
        private static string Built(string project, string file)
        {
            DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
            DirectoryInfo root = output;
            while (!File.Exists(Path.Combine(root.FullName, "Client.sln")))
            {
                root = root.Parent;
            }
            return Path.Combine(root.FullName, project, "bin", output.Parent.Name, output.Name, file);
        }

        private Process Run(string dll, string arguments, BlockingCollection<string> lines)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments);
            info.WorkingDirectory = Path.GetDirectoryName(dll);
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process process = new Process();
            process.StartInfo = info;
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    lines.Add(e.Data);
                }
            };
            // The client's errors are read only so that a full pipe can't stall it.
            process.ErrorDataReceived += (sender, e) => { };
            process.Start();
            processes.Add(process);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        // Reads lines until one matches and returns its first group; fails at the deadline.
        private string WaitFor(BlockingCollection<string> lines, string pattern)
        {
            string line;
            while (lines.TryTake(out line, Remaining()))
            {
                Match match = Regex.Match(line, pattern);
                if (match.Success)
                {
                    return match.Groups[1].Value;
                }
            }
            Assert.Fail("no line matching " + pattern + " within " + Limit.TotalSeconds + "s");
            return null;
        }

        private TimeSpan Remaining()
        {
            TimeSpan left = deadline - DateTime.UtcNow;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    process.Kill(true);
                }
                process.Dispose();
            }
        }
    }
}
