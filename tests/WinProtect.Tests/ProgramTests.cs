/*
 * Tests the WinProtect console program in-process: Run invokes its entry point with an argument
 * array, captures standard output and returns the exit code, which each test checks against
 * expected outputs and codes.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace WinProtect.Tests
{
    public class ProgramTests
    {
        static int Run(out string output, params string[] args)
        {
            var writer = new StringWriter();
            var console = Console.Out;
            Console.SetOut(writer);
            try
            {
                // The entry point must take a string array and return int, or the cast throws.
                return (int)Assembly.Load("WinProtect").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restoring in finally keeps a throwing entry point from leaving Console
                // redirected for later tests.
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        [Fact]
        public void ProtectThenUnprotectRoundTrips()
        {
            string blob, data, output;
            Assert.Equal(0, Run(out blob, "protect", "base64", "aGVsbG8=", "c2FsdA=="));
            Assert.NotEqual("aGVsbG8=", blob);
            Assert.Equal(0, Run(out data, "unprotect", "base64", blob, "c2FsdA=="));
            Assert.Equal("aGVsbG8=", data);
            // Unprotecting without the fourth argument given at protect time is expected to fail
            // with code 5.
            Assert.Equal(5, Run(out output, "unprotect", "base64", blob));
        }

        [Fact]
        public void ExitCodes()
        {
            string output;
            Assert.Equal(1, Run(out output, "protect", "utf8"));
            Assert.Equal(1, Run(out output, "protect", "utf8", "a", "b", "c"));
            Assert.Equal(2, Run(out output, "frob", "utf8", "a"));
            Assert.Equal(3, Run(out output, "protect", "hex", "a"));
            Assert.Equal(4, Run(out output, "protect", "utf8", ""));
            Assert.Equal(5, Run(out output, "protect", "base64", "!!"));
            // Only the last run's output is checked here.
            Assert.NotEmpty(output);
        }
    }
}
