/*
 * Checks Report against real SQLite files in each test's fresh working directory. Readings saved
 * per IP add up to a count and a total, and the scale and final CSV reports list them. Delete
 * empties one scale's file while another's stays.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using tr_app_desktop_weight_capture.Common;
using tr_app_desktop_weight_capture.Models;
using Xunit;

namespace tr_app_desktop_weight_capture.Tests {
    public class ReportTests : WorkingDirectory {
        // As the view does: the weight formatted "n2", the file named by Report.database.
        private static void save(int key, float weight, string ip) {
            // For 1234.25, n2 adds a group separator, as in 1,234.25, and float.Parse in the same
            // culture reads it back.
            Report.save(key, weight.ToString("n2"), "kg", ip, Report.database(ip));
        }

        private static async Task<(string samples, float total)> info(string ip) {
            TRScaleOnLine scale = await Report.getInfoTotalByDataBase("Bascula", ip);
            Assert.Equal(ip, scale.ip);
            return (scale.samples, float.Parse(scale.total));
        }

        private string[] report(string pattern) {
            return File.ReadAllLines(Assert.Single(Directory.GetFiles(Path.Combine(folder, Report.REPORTS_FOLDER), pattern)));
        }

        [Fact]
        public async Task StoredReadingsAddUpAndAnUnusedIpGivesZero() {
            save(1, 12.5f, "10.0.0.1");
            save(2, 1234.25f, "10.0.0.1");
            save(3, 0.25f, "10.0.0.1");
            // 12.5 + 1234.25 + 0.25 = 1247, and each is exact in binary, so float equality holds.
            Assert.Equal(("3", 1247f), await info("10.0.0.1"));
            // An IP with no file gets an empty table from open, so COUNT gives 0 and TOTAL gives
            // 0.0, not null.
            Assert.Equal(("0", 0f), await info("10.0.0.9"));
        }

        [Fact]
        public async Task ReportsHoldTheReadingsAndDeleteEmptiesOnlyThatScale() {
            TRDataBase.createDB();
            TRSocketSettings.SaveSocketSettings("Uno", "10.0.0.1", 0, false);
            TRSocketSettings.SaveSocketSettings("Dos", "10.0.0.2", 0, false);
            save(1, 10.5f, "10.0.0.1");
            save(2, 1500f, "10.0.0.1");
            save(1, 3f, "10.0.0.2");

            await Report.createReport("Uno", "10.0.0.1");
            await Report.finalReport();
            string[] scale = report("Uno_10_0_0_1_*.csv");
            Assert.Equal(4, scale.Length);
            Assert.StartsWith("1,10.5,kg,", scale[1]);
            Assert.StartsWith("2,1500,kg,", scale[2]);
            // 10.5 + 1500 = 1510.5, written in the invariant culture, so no group separator
            // appears.
            Assert.Equal("samples,2,total,1510.5", scale[3]);
            // Scales follow their saved order, and 1510.5 + 3 = 1513.5 is the grand total.
            Assert.Equal(new[] { "Uno,10.0.0.1,2,1510.5", "Dos,10.0.0.2,1,3", "total,,,1513.5" }, report("final_*.csv").Skip(1));

            await Report.delete("10.0.0.1");
            Assert.Equal(("0", 0f), await info("10.0.0.1"));
            Assert.Equal(("1", 3f), await info("10.0.0.2"));
        }
    }
}
