/*
 * Checks TRSocketSettings against a fresh settings.db for each test. Two scales saved by saveTwo
 * come back in saving order and survive a second createDB, and an edit or delete by IP touches
 * only the matching row.
 */
using System.Linq;
using tr_app_desktop_weight_capture.Models;
using Xunit;

namespace tr_app_desktop_weight_capture.Tests {
    public class SettingsTests : WorkingDirectory {
        private static string[] rows() {
            // Joins the fields with | so that one array comparison checks both order and values; a
            // bool prints as True or False.
            return TRSocketSettings.GetSocketSettings().Select(s => s.name + "|" + s.ip + "|" + s.minWeight + "|" + s.saveZero).ToArray();
        }

        private static void saveTwo() {
            Assert.True(TRDataBase.createDB());
            TRSocketSettings.SaveSocketSettings("Bascula 1", "10.0.0.1", 5, true);
            TRSocketSettings.SaveSocketSettings("Bascula 2", "10.0.0.2", 0, false);
        }

        [Fact]
        public void SavedScalesComeBackInOrderAndSurviveCreateDB() {
            saveTwo();
            // Every view load calls createDB again; it must keep what is saved.
            Assert.True(TRDataBase.createDB());
            Assert.Equal(new[] { "Bascula 1|10.0.0.1|5|True", "Bascula 2|10.0.0.2|0|False" }, rows());
        }

        [Fact]
        public void EditChangesOnlyTheScaleWithThatIp() {
            saveTwo();
            TRSocketSettings.EditSocketSettings("Bascula B", "10.0.0.2", 7, true);
            // Bascula 1 keeps its values, so the WHERE on ip matched only 10.0.0.2.
            Assert.Equal(new[] { "Bascula 1|10.0.0.1|5|True", "Bascula B|10.0.0.2|7|True" }, rows());
        }

        [Fact]
        public void DeleteRemovesOnlyTheScaleWithThatIp() {
            saveTwo();
            TRSocketSettings.DeleteSocketSettings("10.0.0.1");
            Assert.Equal(new[] { "Bascula 2|10.0.0.2|0|False" }, rows());
        }
    }
}
