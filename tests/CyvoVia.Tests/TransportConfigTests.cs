/*
 * Tests the main configuration form against a scratch INI file. Showing the form runs its load,
 * which reads language and sample count into the shared SharedObjects singleton and writes missing
 * defaults back to the file. The language menu items rewrite the lang key. Alt+F12 opens a
 * password dialog that unlocks the nonlinear correction menu. Each test restores the singleton
 * fields it changed in finally, since other tests share them.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CyvoVia.Tests
{
    public class TransportConfigTests
    {
        SharedObjects global = SharedObjects.getInstance();

        [Fact]
        public void LoadReadsSystemIniWritesMissingDefaultsAndLanguageMenuSavesLang()
        {
            string ini = TestUi.ScratchDir();
            // The file sets language and sample count but no baud_rate, so the load must write
            // that default.
            File.WriteAllText(ini, "[INFO]\nlang=2\nnumber=NO_200\n");
            TransportConfig form = new TransportConfig();
            try
            {
                // Show runs the load handler; a constructed but unshown form would not read the
                // file.
                form.Show();
                Assert.Equal(SharedObjects.language_enum_t.EN_US, global.Language);
                Assert.Equal(SharedObjects.sample_numbers_enum_t.NO_200, global.Sample_Number);
                Assert.Equal("1M", IniFileClass.Ini_Read("INFO", "baud_rate", ini));
                Assert.StartsWith("RALTERIX-ToF16X Client-V2.3.11", form.Text);

                // Choosing Chinese writes 1 to lang and moves the check mark; English writes 2.
                TestUi.Call(form, "tsm_Chinese_Click", form, System.EventArgs.Empty);
                Assert.Equal("1", IniFileClass.Ini_Read("INFO", "lang", ini));
                Assert.True(TestUi.Get<ToolStripMenuItem>(form, "tsm_Chinese").Checked);
                Assert.False(TestUi.Get<ToolStripMenuItem>(form, "tsm_English").Checked);
                TestUi.Call(form, "tsm_English_Click", form, System.EventArgs.Empty);
                Assert.Equal("2", IniFileClass.Ini_Read("INFO", "lang", ini));
                // Changing the language leaves the other keys in the file as they were.
                Assert.Equal("NO_200", IniFileClass.Ini_Read("INFO", "number", ini));
            }
            finally
            {
                form.Dispose();
                global.Language = SharedObjects.language_enum_t.ZH_CN;
                global.changeLanguage(global.Language);
                global.Sample_Number = SharedObjects.sample_numbers_enum_t.NO_500;
            }
        }

        [Theory]
        [InlineData("tof16x", true)]
        [InlineData("wrong", false)]
        public void AltF12PasswordShowsNonLinearReviseMenuOnlyWhenRight(string password, bool unlocked)
        {
            TestUi.ScratchDir();
            TransportConfig form = new TransportConfig();
            try
            {
                form.Show();
                var notes = new System.Collections.Generic.List<string>();
                // The outer call opens the password dialog, which the callback receives as f. The
                // inner call clicks OK and collects any message box texts. An open dialog is then
                // closed so the outer modal loop can end.
                TestUi.WhileModal(
                    () => TestUi.Call(form, "FrmTConfig_KeyDown", form, new KeyEventArgs(Keys.Alt | Keys.F12)),
                    f =>
                    {
                        TestUi.Get<TextBox>(f, "tb_password").Text = password;
                        TestUi.WhileModal(() => TestUi.Call(f, "bt_ok_Click", f, System.EventArgs.Empty)).ForEach(notes.Add);
                        if (f.Visible) f.Close();
                    });
                Assert.Equal(unlocked, global.isSuperuser);
                Assert.Equal(unlocked, TestUi.Get<ToolStripMenuItem>(form, "tsm_NonLinearRevise").Available);
                // A wrong password raises one message; the right one raises none.
                Assert.Equal(unlocked ? 0 : 1, notes.Count);
            }
            finally
            {
                form.Dispose();
                global.isSuperuser = false;
            }
        }
    }
}
