/*
 * Drives the legend list form through its buttons, grid and search box against a database seeded
 * with three saved legends. Afterwards it checks the grid rows, the captions of the boxes each
 * click opens, the shared LegendEditorDlg state and the stored tables. Forms are opened with Show,
 * so a click returns and the form can be inspected while it is still open; boxes are answered
 * through Answer. LegendEditorDlg is static, so each test sets the parts it reads or checks only
 * values its own steps produce.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LegendEditor.Tests
{
    public class LegendEditorListTests : LegendDb
    {
        public LegendEditorListTests()
        {
            // Legend2 columns run name, type name, precision, as the later SELECT * results such
            // as "Gamma|Equal|3" show.
            Exec("INSERT INTO Legend2 VALUES ('Alfa', 'Quantile', 2)");
            Exec("INSERT INTO Legend2 VALUES ('Alfabeto', 'FixedStep', 1)");
            Exec("INSERT INTO Legend2 VALUES ('Beta', 'Unique', 0)");
            // LegendRow2 columns run name, prog, color, from, to, tag, number. 9e999 overflows a
            // double, so SQLite stores Infinity. Alfa's rows go in with prog 2 before prog 1, so
            // loading them must reorder them.
            Exec("INSERT INTO LegendRow2 VALUES ('Alfa', 2, '0,0,255', 1.5, 9e999, 'alto', 0)");
            Exec("INSERT INTO LegendRow2 VALUES ('Alfa', 1, '255,0,0', -9e999, 1.5, 'basso', 0)");
            Exec("INSERT INTO LegendRow2 VALUES ('Beta', 1, '0,255,0', 1, 1, 'uno', 0)");
        }

        /// <summary>
        /// Show returns at once, unlike ShowDialog, so the test keeps control while the form is
        /// open.
        /// </summary>
        private LegendEditorList Open(int mode = 0)
        {
            LegendEditorList form = new LegendEditorList(con, mode);
            form.Show();
            return form;
        }

        private static DataGridView Grid(Form form) => (DataGridView)form.Controls["dataGridView1"];

        private static void Click(Form form, string button) => ((Button)form.Controls[button]).PerformClick();

        private static void Type(Form form, string text) => form.Controls["textBox1"].Text = text;

        private static void Select(Form form, string legend)
        {
            DataGridView grid = Grid(form);
            // Single throws unless exactly one grid row has that name; setting CurrentCell makes
            // that row the selected legend.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["legname"].Value == legend).Cells[0];
        }

        [Fact]
        public void ListShowsNameTypeLabelAndPrecisionAndSearchKeepsNamesThatBeginWithTheText()
        {
            using (LegendEditorList form = Open())
            {
                Func<string[]> shown = () => Grid(form).Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                // The grid is expected to show a label rather than the stored type name: Quantile
                // as "Quantili", FixedStep as "Personalizzata", Unique as "Valori distinti".
                Assert.Equal(new[] { "Alfa|Quantili|2", "Alfabeto|Personalizzata|1", "Beta|Valori distinti|0" }, shown());

                // The filter keeps names that begin with the text: "Alf" keeps Alfa and Alfabeto
                // and drops Beta.
                Type(form, "Alf");
                Assert.Equal(new[] { "Alfa|Quantili|2", "Alfabeto|Personalizzata|1" }, shown());

                Type(form, "Zeta");
                // With no row left, load, delete and rename are expected to open no box at all.
                Assert.Empty(Answer(() => { Click(form, "button1_load"); Click(form, "button3_delete"); Click(form, "button5_rename"); }));
                Assert.Empty(shown());
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("it-IT")]
        public void LoadFillsTheLegendInProgOrderCountsTheDataAndSetsNameTypeAndPrecision(string language)
        {
            // Both cultures and m_Language are put back in finally, so a culture change made while
            // loading with it-IT cannot reach later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            LegendEditorDlg.m_Language = language;
            LegendEditorDlg.m_fieldName = "val";
            // The data column is named as m_fieldName and holds 1.2, 1.5, 1.7 and 3, which the
            // loaded bands are expected to count.
            DataTable data = LegendEditorDlg.dsLegendData.Tables["dtLegendData"];
            data.Clear();
            data.Columns.Clear();
            data.Columns.Add("val", typeof(double));
            foreach (double v in new[] { 1.2, 1.5, 1.7, 3 })
                data.Rows.Add(v);
            try
            {
                using (LegendEditorList form = Open())
                {
                    Select(form, "Alfa");
                    // With LegendRow2 renamed away, loading is expected to confirm, then show
                    // "Errore", and leave the form open with DialogResult None. The table is then
                    // renamed back for the next attempt.
                    Exec("ALTER TABLE LegendRow2 RENAME TO LegendRowOld");
                    Assert.Equal(new[] { "Carica legenda", "Errore" }, Answer(() => Click(form, "button1_load"), DialogResult.Yes, DialogResult.OK));
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Exec("ALTER TABLE LegendRowOld RENAME TO LegendRow2");

                    Assert.Equal(new[] { "Carica legenda" }, Answer(() => Click(form, "button1_load"), DialogResult.Yes));
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                LegendEditorDlg.m_Language = null;
            }

            Func<string, string[]> loaded = table => LegendEditorDlg.dsLegend.Tables[table].Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))).ToArray();
            // The counts follow from the bands, with the lower bound counted in and the upper
            // bound left out. -Infinity to 1.5 holds 1.2, giving 1. 1.5 to Infinity holds 1.5, 1.7
            // and 3, giving 3. The backup keeps the stored number 0.
            Assert.Equal(new[] { "1|255,0,0|-Infinity|1.5|basso|1", "2|0,0,255|1.5|Infinity|alto|3" }, loaded("dtLegend"));
            Assert.Equal(new[] { "1|255,0,0|-Infinity|1.5|basso|0", "2|0,0,255|1.5|Infinity|alto|0" }, loaded("dtLegendBAK"));
            Assert.Equal("Alfa", LegendEditorDlg.LegendName);
            Assert.Equal(2, LegendEditorDlg.m_precision);
            Assert.Equal("Quantili", LegendEditorDlg.legType.lable);
            Assert.Equal(LegendEditorDlg.LegType.Quantile, LegendEditorDlg.legType.cod);
        }

        [Fact]
        public void NewThenSaveStoresTheCurrentLegendWithItsOpenEndsAsInfinities()
        {
            // The current legend has open ends (null from on the first row, null to on the last),
            // type Equal and precision 3; saving should take it as it is.
            DataTable legend = LegendEditorDlg.dsLegend.Tables["dtLegend"];
            legend.Clear();
            legend.Rows.Add(1, "255,0,0", DBNull.Value, 10.0, "basso", 4);
            legend.Rows.Add(2, "0,0,255", 10.0, DBNull.Value, "alto", 5);
            LegendEditorDlg.legType.cod = LegendEditorDlg.LegType.Equal;
            LegendEditorDlg.m_precision = 3;

            using (LegendEditorList form = Open())
            {
                Click(form, "button4_new");
                Type(form, "Gamma");
                // One box with an empty caption, answered OK, is expected, after which the form
                // closes with OK.
                Assert.Equal(new[] { "" }, Answer(() => Click(form, "button2_save"), DialogResult.OK));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            Assert.Equal(new[] { "Gamma|Equal|3" }, Rows("SELECT * FROM Legend2 WHERE legname = 'Gamma'"));
            // The null ends come back as -Infinity and Infinity, the counts 4 and 5 are stored as
            // given, and 10.0 prints as "10".
            Assert.Equal(new[] { "Gamma|1|255,0,0|-Infinity|10|basso|4", "Gamma|2|0,0,255|10|Infinity|alto|5" },
                Rows("SELECT * FROM LegendRow2 WHERE name = 'Gamma' ORDER BY prog"));
        }

        [Fact]
        public void NewLegendModeKeepsTheLoadedTypeAndAsksBeforeOverwriting()
        {
            using (LegendEditorList form = Open())
            {
                Select(form, "Beta");
                // Loading Beta leaves type Unique, precision 0 and Beta's single row in the shared
                // state for the mode 1 form below.
                Answer(() => Click(form, "button1_load"), DialogResult.Yes);
            }

            // Mode 1 opens a new legend. Typing the existing name Alfa should make save ask before
            // overwriting, and No should leave Alfa's record and both of its rows as they were.
            using (LegendEditorList form = Open(1))
            {
                Type(form, "Alfa");
                Assert.Equal(new[] { "Sovrascrivi legenda" }, Answer(() => Click(form, "button2_save"), DialogResult.No));
                Assert.Equal(new[] { "Alfa|Quantile|2" }, Rows("SELECT * FROM Legend2 WHERE legname = 'Alfa'"));
                Assert.Equal(2, Rows("SELECT * FROM LegendRow2 WHERE name = 'Alfa'").Length);

                // Yes, then OK on the empty-caption box, should replace Alfa with Beta's loaded
                // type, precision and single row.
                Assert.Equal(new[] { "Sovrascrivi legenda", "" },
                    Answer(() => Click(form, "button2_save"), DialogResult.Yes, DialogResult.OK));
            }

            Assert.Equal(new[] { "Alfa|Unique|0" }, Rows("SELECT * FROM Legend2 WHERE legname = 'Alfa'"));
            Assert.Equal(new[] { "Alfa|1|0,255,0|1|1|uno|0" }, Rows("SELECT * FROM LegendRow2 WHERE name = 'Alfa'"));
        }

        [Fact]
        public void DeleteRemovesTheLegendFromBothTablesOnlyAfterYes()
        {
            using (LegendEditorList form = Open())
            {
                Select(form, "Alfa");
                // No keeps the record. Yes removes it from Legend2, LegendRow2 and the grid, which
                // drops from 3 rows to 2.
                Assert.Equal(new[] { "Elimina legenda" }, Answer(() => Click(form, "button3_delete"), DialogResult.No));
                Assert.Single(Rows("SELECT * FROM Legend2 WHERE legname = 'Alfa'"));

                Answer(() => Click(form, "button3_delete"), DialogResult.Yes);
                Assert.Equal(2, Grid(form).RowCount);
            }

            Assert.Empty(Rows("SELECT * FROM Legend2 WHERE legname = 'Alfa'"));
            Assert.Empty(Rows("SELECT * FROM LegendRow2 WHERE name = 'Alfa'"));
        }

        [Fact]
        public void RenameCarriesTheNewNameIntoBothTables()
        {
            using (LegendEditorList form = Open())
            {
                Select(form, "Alfa");
                // After rename, save is expected to ask once ("Rinomina legenda"). On Yes, both of
                // Alfa's rows in LegendRow2 should carry Gamma as well.
                Click(form, "button5_rename");
                Type(form, "Gamma");
                Assert.Equal(new[] { "Rinomina legenda" }, Answer(() => Click(form, "button2_save"), DialogResult.Yes));
            }

            Assert.Equal(new[] { "Alfabeto", "Beta", "Gamma" }, Rows("SELECT legname FROM Legend2 ORDER BY legname"));
            Assert.Equal(new[] { "Beta", "Gamma", "Gamma" }, Rows("SELECT name FROM LegendRow2 ORDER BY name"));
        }

        [Fact]
        public void HelpWarnsWhenTheHelpFileIsNotBesideTheProgram()
        {
            // The help file is not beside the test binaries, so only the "Attenzione" warning box
            // is expected.
            using (LegendEditorList form = Open())
                Assert.Equal(new[] { "Attenzione" }, Answer(() => Click(form, "button6_Help")));
        }
    }
}
