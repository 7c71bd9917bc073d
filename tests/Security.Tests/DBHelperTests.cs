/*
 * Checks that DBHelper.AddGuids inserts license rows over a network connection. The test starts
 * SqlServerStandIn.exe under mono on a free loopback port with a temp file, points
 * DBHELPER_CONNECTION_STRING at that port, and expects one line in the file per insert, in call
 * order. Dispose kills the process and deletes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ReUsableCode.DBManager;
using Xunit;

namespace Security.Tests
{
    public class DBHelperTests : IDisposable
    {
        private readonly string rowsFile = Path.GetTempFileName();
        private Process standIn;

        public void Dispose()
        {
            if (standIn != null && !standIn.HasExited)
                standIn.Kill();
            File.Delete(rowsFile);
        }

        [Fact]
        public void AddGuids_InsertsTheGivenLicenses()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped so that
            // the child process can bind the same port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServerStandIn.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + rowsFile + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            standIn = Process.Start(psi);
            // ReadLine blocks until the child writes its first line, so AddGuids is not called
            // before it is listening.
            Assert.StartsWith("listening", standIn.StandardOutput.ReadLine());
            Environment.SetEnvironmentVariable("DBHELPER_CONNECTION_STRING",
                "Data Source=127.0.0.1," + port + ";Database=FenreRelCom;User ID=sa;Password=stand-in;Connect Timeout=10");

            string first = Guid.NewGuid().ToString();
            string second = Guid.NewGuid().ToString();
            // Zero is the result the test expects from each successful insert.
            Assert.Equal(0, DBHelper.AddGuids(1, first));
            Assert.Equal(0, DBHelper.AddGuids(2, second));

            Assert.Equal(new[] {
                "Licenses: ProductType=1 License=" + first,
                "Licenses: ProductType=2 License=" + second }, File.ReadAllLines(rowsFile));
        }
    }
}
