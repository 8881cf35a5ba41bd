/*
 * Tests the process and file helpers in Utils. RestartApp chooses one of three players and
 * replaces any running one, RunProc_Adv captures output, CheckConnection probes a local HTTP
 * address, and CheckConfig demands a non-empty file. TearDown kills every player process so each
 * case starts without one.
 */
using ICU.BOL;
using NUnit.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace ICU.Tests
{
    public class UtilsTests : TestBase
    {
        private static readonly string[] Players = { "ObmeTra Display", "ObmeTra Player", "AlternativePlayer" };

        [TearDown]
        public void EndPlayers()
        {
            foreach (var player in Players.SelectMany(Process.GetProcessesByName))
            {
                player.Kill();
                // Waiting for exit keeps the next test from still seeing the dying process.
                player.WaitForExit();
            }
        }

        private static Process WaitForPlayer(string name)
        {
            // Polls up to 50 times at 100 ms, about five seconds. Single then fails if no instance
            // or more than one is running.
            for (int i = 0; i < 50 && Process.GetProcessesByName(name).Length == 0; i++)
                Thread.Sleep(100);
            return Process.GetProcessesByName(name).Single();
        }

        [TestCase(false, false, "ObmeTra Display")]
        [TestCase(false, true, "AlternativePlayer")]
        [TestCase(true, false, "ObmeTra Player")]
        public void RestartAppStartsThePlayerItChooses(bool physicalPlayer, bool useAlternative, string player)
        {
            if (physicalPlayer)
                File.WriteAllText(InMainPath("InfoCenter Player.exe"), "");
            Assert.That(Utils.RestartApp(false, useAlternative), Is.EqualTo("Restart in progress"));
            WaitForPlayer(player);
        }

        [Test]
        public void RestartAppEndsTheRunningPlayer()
        {
            Utils.RestartApp();
            var first = WaitForPlayer("ObmeTra Display").Id;
            Utils.RestartApp();
            // A different process ID, with Single passing, shows the first player was ended and
            // one new one started.
            Assert.That(WaitForPlayer("ObmeTra Display").Id, Is.Not.EqualTo(first));
        }

        [Test]
        public void RestartAppLogsAMissingPlayer()
        {
            // Renaming hides the alternative player; finally restores it for later tests.
            File.Move(InMainPath("AlternativePlayer"), InMainPath("AlternativePlayer.off"));
            try
            {
                var message = Utils.RestartApp(false, true);
                Assert.That(message, Is.Not.EqualTo("Restart in progress"));
                // The failure message is also written to the error log.
                Assert.That(File.ReadAllText(InMainPath("icuLogfile.txt")), Does.Contain(message));
            }
            finally
            {
                File.Move(InMainPath("AlternativePlayer.off"), InMainPath("AlternativePlayer"));
            }
        }

        [Test]
        public void RunProcAdvReturnsEveryLine()
        {
            // Lines are joined with Environment.NewLine, including a trailing one.
            Assert.That(Utils.RunProc_Adv("sh", "-c \"echo a; echo b\""), Is.EqualTo("a" + Environment.NewLine + "b" + Environment.NewLine));
        }

        [Test]
        public void CheckConnectionAsksTheConfiguredAddress()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:14331/");
                listener.Start();
                // Answers one request by closing an empty response; after disposal nothing
                // listens, so the next check is false.
                listener.BeginGetContext(result => listener.EndGetContext(result).Response.Close(), null);
                Assert.That(Utils.CheckConnection(), Is.True);
            }
            Assert.That(Utils.CheckConnection(), Is.False);
        }

        [Test]
        public void CheckConfigWantsAFileWithText()
        {
            File.WriteAllText(InMainPath("Config.txt"), "text");
            // Text gives true, while an empty or deleted file gives false; the name is resolved in
            // MainPath.
            Assert.That(Utils.CheckConfig("Config.txt"), Is.True);
            File.WriteAllText(InMainPath("Config.txt"), "");
            Assert.That(Utils.CheckConfig("Config.txt"), Is.False);
            File.Delete(InMainPath("Config.txt"));
            Assert.That(Utils.CheckConfig("Config.txt"), Is.False);
        }
    }
}
