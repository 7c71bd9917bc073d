/*
 * Tests the trial-period files: the CYSAREX tool run under mono, the expiry checks, and the
 * encrypt and decrypt pair used for stored dates. Each test moves both trial files aside through
 * TestFiles, and Dispose puts them back. The assembly attribute turns off parallel runs, so these
 * tests never share the fixed paths at the same time.
 */
using System;
using System.Diagnostics;
using System.IO;
using ReUsableCode.ProductsHelper;
using ReUsableCode.TrialWareHelper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    // Under Mono SpecialFolder.System is empty, so with MONO_IOMAP=all the trial files land in "/".
    public class TrialWareTests : IDisposable
    {
        internal const string FileRB = "/i32sys54.dll";
        internal const string FileTRA = "/i32sysmaincad54.dll";
        private readonly TestFiles saved = new TestFiles(FileRB, FileTRA);

        public void Dispose()
        {
            saved.Restore();
        }

        /// <summary>
        /// UseShellExecute must be false for the environment variable to apply, and MONO_IOMAP
        /// makes the tool write to the same root paths; a nonzero exit fails the test.
        /// </summary>
        private static void RunCysarex(params string[] args)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(TrialWareTests).Assembly.Location), "CYSAREX.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        private static DateTime ReadTrialDate(string file)
        {
            // Parses with the current culture, as does the DateTime.ToString used when the tests
            // write dates.
            return Convert.ToDateTime(TrialWare.DecrptData(File.ReadAllBytes(file)));
        }

        [Fact]
        public void Cysarex_RegistersEachProductOnceAndIgnoresOtherArguments()
        {
            // Neither lower-case "tra" nor an empty argument list creates a file; only the exact
            // product names register.
            RunCysarex("tra");
            RunCysarex();
            Assert.False(File.Exists(FileRB));
            Assert.False(File.Exists(FileTRA));

            RunCysarex("RB");
            Assert.True(File.Exists(FileRB));
            Assert.False(File.Exists(FileTRA));
            Assert.True(Math.Abs((DateTime.Now - ReadTrialDate(FileRB)).TotalMinutes) < 5);

            // A backdated date is written directly, and the next "RB" run keeps it rather than
            // overwriting an existing file.
            File.WriteAllBytes(FileRB, TrialWare.EncrptData(DateTime.Now.AddDays(-3).ToString()));
            RunCysarex("RB");
            Assert.Equal(DateTime.Now.AddDays(-3).Date, ReadTrialDate(FileRB).Date);

            RunCysarex("TRA");
            Assert.True(File.Exists(FileTRA));
        }

        [Fact]
        public void HasTrialWareExpired_MissingFreshAndOldDates()
        {
            // No file at all counts as expired.
            Assert.True(TrialWare.HasTrialWareExpired(Products.CompanyProducts.RegistryBouncer));

            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Assert.False(TrialWare.HasTrialWareExpired(Products.CompanyProducts.RegistryBouncer));

            // One day beyond the product's allowance counts as expired; the test relies on
            // RegistryJumper reading FileTRA.
            int days = Products.GetProductExpirationDays(Products.CompanyProducts.RegistryJumper);
            File.WriteAllBytes(FileTRA, TrialWare.EncrptData(DateTime.Now.AddDays(-days - 1).ToString()));
            Assert.True(TrialWare.HasTrialWareExpired(Products.CompanyProducts.RegistryJumper));
        }

        [Fact]
        public void EncrptData_DecrptData_RoundTrip()
        {
            byte[] data = TrialWare.EncrptData("12/18/2026 11:32:00");
            // The encrypted bytes must differ from the plain ASCII text.
            Assert.NotEqual("12/18/2026 11:32:00", System.Text.Encoding.ASCII.GetString(data));
            Assert.Equal("12/18/2026 11:32:00", TrialWare.DecrptData(data));
        }
    }
}
