/*
 * Runs the EngineTest program as a separate process and checks that its output holds each expected
 * check line and no assert, exception or error line. It also checks that JTestAssert, given a null
 * expected value, reports to standard error only the comparisons that fail.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zensator.Tests;

namespace Tests
{
    public class EngineSelfTest
    {
        [Fact]
        public void EngineTestStartReportsItsChecks()
        {
            using var run = new StartProcess("EngineTest");
            // The viewer's P, O line is awaited before the output is copied, so the checks below
            // see output up to that line.
            run.WaitFor("[Viewer] P, O: info shown False, list shown False, 3 list items", 60);
            var output = run.Output.ToArray();

            foreach (var line in new[]
            {
                "[TestJEngine]End",
                "[Message]TestText: read by JAssetManager as text.",
                "[Deserialization] [NetData]D1=10,D2=,D3=bbbb,D4=eeee",
                "[Deserialization] [NetData]D1=cccc,D2=cccc",
                "[Serialization] [NormalGameObject]3",
                "[Serialization] [JEntity]6",
                "[Serialization] [LoadServerPrefabs]33",
                "[Viewer] RightArrow: showing 2.VampireQueen, camera at (0.00, 1.70, -2.65) angles (12.00, 0.00, 0.00)",
                "[Viewer] Return: camera at (0.00, 1.70, -2.65)",
            })
                Assert.Contains(line, output);
            // A line mentioning [Assert], Exception or [ERROR] fails the test even when every
            // expected line is present.
            Assert.DoesNotContain(output, l => l.Contains("[Assert]") || l.Contains("Exception") || l.Contains("[ERROR]"));
        }

        [Fact]
        public void AssertsReportAgainstANullExpectedValue()
        {
            var error = Console.Error;
            var text = new StringWriter();
            // Standard error is captured so the assert reports can be read back; the finally
            // restores it even if an assert throws.
            Console.SetError(text);
            try
            {
                JTestAssert.AreEqual(null, null, "null-null");
                JTestAssert.AreEqual(null, 1, "null-1");
                JTestAssert.AreNotEqual(null, null, "not-null-null");
                JTestAssert.AreNotEqual(null, 1, "not-null-1");
            }
            finally
            {
                Console.SetError(error);
            }

            // Splitting on '\n' and trimming '\r' makes the comparison hold for either line
            // ending.
            var lines = text.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r'));
            // Only null-1 and not-null-null fail, because null equals null and null differs from
            // 1.
            Assert.Equal(new[] { "Error: [Assert] [AreEqual]null-1", "Error: [Assert] [AreNotEqual]not-null-null" }, lines);
        }
    }
}
