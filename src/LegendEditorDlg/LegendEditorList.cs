/*
 * Shows the legends stored in an OLE DB database and lets the user load one into the shared
 * LegendEditorDlg state, delete it, rename it, or save the current legend under a name typed in
 * the text box. The form has three UI states: normal, new and rename. Each is set up by
 * relabelling and enabling buttons, and the handlers later tell which state is active by comparing
 * button texts with resource strings. LoadGrid rebinds the grid through
 * LegendEditorUtils.LoadLegendInfo, and each write path ends by reloading it. Writes use Legend2
 * for the header and LegendRow2 for the rows, both keyed by legend name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace LegendEditor
{
    /// <summary>
    /// The mode given to the constructor only picks the opening UI state and changes what New and
    /// Rename do; later state changes never touch it.
    /// </summary>
    public class LegendEditorList : Form
    {
        /// <param name="inCon"></param>
        /// <param name="inMode"></param>
        public LegendEditorList( OleDbConnection inCon, int inMode = (int)Mode.normal )
        {
            // The connection is kept as given and used directly by every command; ExecuteNonQuery
            // needs it open.
            con = inCon;
            // The int is cast without a check, so a value outside the enum matches no case in the
            // Load switch, and the form keeps its designer settings.
            mode = (Mode)inMode;

            InitializeComponent();
        }

        /// <summary>
        /// Replaces the designer placeholder texts with localized ones. It runs on Load before the
        /// mode setup, which then overwrites some of these texts.
        /// </summary>
        private void SetLabels()
        {
            Text = rm.GetString( "frm_LegendEditorList" );
            label1.Text = rm.GetString( "lbl_search" );
            button1_load.Text = rm.GetString( "bt_Load" );
            button2_save.Text = rm.GetString( "bt_Save" );
            button3_delete.Text = rm.GetString( "bt_Delete" );
            button4_new.Text = rm.GetString( "bt_New" );
            button5_rename.Text = rm.GetString( "bt_Rename" );
        }

        /// <summary>
        /// ritorna il nome della legenda selezionata
        /// </summary>
        /// <returns>Ritorna il nome della legenda</returns>
        private string GetSelectedLegendName()
        {
            // MultiSelect is off, so at most one cell is selected. Callers check that
            // SelectedCells is not empty, because indexing an empty collection throws.
            var n = dataGridView1.SelectedCells[0].RowIndex;

            return dataGridView1.Rows[n].Cells[ "legname" ].Value.ToString();
        }

        /// <summary>
        /// ritorna il tipo della legenda selezionata
        /// </summary>
        /// <returns>Ritorna il tipo della legenda</returns>
        private string GetSelectedLegendType()
        {
            // After LoadGrid this cell holds the localized label, not the stored type code.
            var n = dataGridView1.SelectedCells[0].RowIndex;

            return dataGridView1.Rows[n].Cells[ "legtype" ].Value.ToString();
        }

        /// <summary>
        /// The name is passed through to LoadLegendInfo: the search box passes its text, and
        /// NormalMode and DeleteLegend pass null. The method always returns true.
        /// </summary>
        private bool LoadGrid( string name )
        {
            LegendTable = LegendEditorUtils.LoadLegendInfo( con, name );

            dataGridView1.DataSource = LegendTable;

            // Replaces each stored type code with its localized label for display.
            // button1Load_Click maps the label back to an enum member, so the two lookups must
            // stay consistent.
            foreach( DataGridViewRow r in dataGridView1.Rows )
            {
                string lab = LegendEditorUtils.GetTypeLable( ref rm, r.Cells[ "legtype" ].Value.ToString() );
                r.Cells[ "legtype" ].Value = lab;
            }

            var totRec = dataGridView1.RowCount;
            // The counter assumes the first row is current, so five rows show "Leg: 1/5" and an
            // empty result shows "Leg: 0/0".
            var curRec = totRec == 0 ? 0 : 1;
            label2.Text = $"Leg: {curRec}/{totRec}";

            return true;
        }

        private void FormLegendList_Load( object sender, EventArgs e )
        {
            // The language is set before any resource lookup in this handler.
            if( !string.IsNullOrEmpty( LegendEditorDlg.m_Language ) )
            {
                LegendEditorUtils.SetLanguage( LegendEditorDlg.m_Language );
            }

            SetLabels();

            // NormalMode also calls LoadGrid, so in normal mode the grid is loaded twice on
            // opening.
            switch( mode )
            {
                case Mode.normal: NormalMode(); break;
                case Mode.newLeg: NewMode(); break;
                case Mode.rename: RenameMode(); break;
            }

            if( !LoadGrid( null ) )
            {
                return;
            }

            // The columns are generated from the bound table, so their headers can only be
            // localized after binding. Columns not listed here keep their database names.
            foreach( DataGridViewColumn c in dataGridView1.Columns )
            {
                switch( c.Name )
                {
                    case "legname": c.HeaderText = rm.GetString( "gv_Name" ); break;
                    case "legtype": c.HeaderText = rm.GetString( "gv_Type" ); break;
                    case "precision": c.HeaderText = rm.GetString( "gv_Precision" ); break;
                }
            }
        }

        private void textBox1_TextChanged( object sender, EventArgs e )
        {
            // In rename mode the text box holds the new name. Filtering on it would hide the row
            // being renamed, so no reload is done.
            if( button5_rename.Text == rm.GetString( "bt_Cancel" ) )
            {
                return;
            }

            LoadGrid( textBox1.Text );
        }

        private void dataGridView1_CellSelected( object sender, DataGridViewCellEventArgs e )
        {
            var totRec = dataGridView1.RowCount;
            // CellClick also fires on a header click with RowIndex -1, which shows e.g. "Leg:
            // 0/5".
            var curRec = e.RowIndex + 1;
            label2.Text = $"Leg: {curRec}/{totRec}";
        }

        private void dataGridView1_DoubleClick( object sender, DataGridViewCellEventArgs e )
        {
            if( dataGridView1.SelectedCells.Count == 0 )
            {
                return;
            }

            // Setting the text raises TextChanged, so outside rename mode the grid is filtered to
            // this name.
            textBox1.Text = GetSelectedLegendName();
        }

        private void button1Load_Click( object sender, EventArgs e )
        {
            if( dataGridView1.SelectedCells.Count == 0 )
            {
                return;
            }

            // Richiede la legenda
            var name = GetSelectedLegendName();

            if( LegendEditorUtils.AskConfirm( string.Format( rm.GetString( "msg_LoadConf" ), name ),
                                              rm.GetString( "msg_Load" ) )
            == DialogResult.No )
            {
                return;
            }

            string err = "";

            // On failure, err carries the reason, which is put into the warning.
            if( !LegendEditorUtils.GetNamedLegend( con, name, ref err ) )
            {
                MessageBox.Show( String.Format( rm.GetString( "msg_LoadErr" ), err ),
                                 "Errore", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            // The grid is not reloaded between the confirmation and here, so the selected row is
            // still the one that was confirmed.
            var n = dataGridView1.SelectedCells[0].RowIndex;
            LegendEditorDlg.legType.lable = dataGridView1.Rows[n].Cells[ "legtype" ].Value.ToString();
            // Reverse lookup from the displayed label to the enum member whose localized label
            // matches. If two members share a label, Last picks the later one. If none matches,
            // Last throws InvalidOperationException.
            LegendEditorDlg.legType.cod = Enum.GetValues( typeof( LegendEditorDlg.LegType ) ).Cast<LegendEditorDlg.LegType>()
                .Last( t => LegendEditorUtils.GetTypeLable( ref rm, t.ToString() ) == LegendEditorDlg.legType.lable );
            // Unboxing with (int) works only if the column holds Int32 values; any other numeric
            // type throws InvalidCastException.
            LegendEditorDlg.m_precision 
                = (int)dataGridView1.Rows[n].Cells[ "precision" ].Value; 

            LegendEditorDlg.LegendName = name;
            // The OK result and the static LegendName tell the caller which legend was loaded.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button2Save_Click( object sender, EventArgs e )
        {
            // A New button labelled Cancel means the new state is active, and a Rename button
            // labelled Cancel means the rename state is active.
            if( button4_new.Text == rm.GetString( "bt_Cancel" ) )
            {
                if( !SaveLegend() )
                {
                    // On failure the handler returns before NormalMode, so the user stays in the
                    // same state and can retry.
                    return;
                }

                DialogResult = DialogResult.OK;

                MessageBox.Show( rm.GetString( "msg_CurLegSaved" ) );
            }

            // Premuto save 
            else if( button5_rename.Text == rm.GetString( "bt_Cancel" ) )
            {
                if( !RenameLegend() )
                {
                    return;
                }
            }

            // Resets the buttons and reloads the grid once a save or rename succeeds, or when
            // neither state was active.
            NormalMode();
        }

        private void button3Delete_Click( object sender, EventArgs e )
        {
            if( dataGridView1.SelectedCells.Count == 0 )
            {
                return;
            }

            // Richiede la legenda
            var name = GetSelectedLegendName();

            if( LegendEditorUtils.AskConfirm( string.Format( rm.GetString( "msg_DelConf" ), name ),
                                              rm.GetString( "msg_Delete" ) )
            == DialogResult.No )
            {
                return;
            }

            // The result is ignored because DeleteLegend shows its own error message.
            DeleteLegend( ref name );
        }

        private void button4New_Click( object sender, EventArgs e )
        {
            // When the form was opened in newLeg mode, this button (labelled Cancel by NewMode)
            // closes the dialog instead of toggling.
            if( mode == Mode.newLeg )
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // Clearing the box raises TextChanged, which reloads the grid with an empty filter
            // unless the rename state is active.
            textBox1.Clear();

            if( button4_new.Text == rm.GetString( "bt_New" ) )
            {
                NewMode();
            }
            else
            {
                NormalMode();
            }
        }

        private void button5Rename_Click( object sender, EventArgs e )
        {
            // When the form was opened in rename mode, this button closes the dialog with Cancel.
            if( mode == Mode.rename )
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            if( dataGridView1.SelectedCells.Count == 0 )
            {
                return;
            }

            // The name is set while the button still reads Rename, so TextChanged still filters
            // the grid to this legend. After RenameMode, later edits to the box no longer
            // refilter, and the row stays in view for RenameLegend.
            textBox1.Text = GetSelectedLegendName();

            if( button5_rename.Text == rm.GetString( "bt_Rename" ) )
            {
                RenameMode();
            }
            else
            {
                NormalMode();
            }
        }

        /// <summary>
        /// Only Save and the relabelled New button stay enabled; the grid is left as it is.
        /// </summary>
        private void NewMode()
        {
            label1.Text = rm.GetString( "bt_New" );
            button4_new.Text = rm.GetString( "bt_Cancel" );
            button2_save.Enabled = true;
            button1_load.Enabled = false;
            button3_delete.Enabled = false;
            button5_rename.Enabled = false;
        }

        private void RenameMode()
        {
            label1.Text = rm.GetString( "bt_Rename" );
            button5_rename.Text = rm.GetString( "bt_Cancel" );
            button2_save.Enabled = true;
            button1_load.Enabled = false;
            button3_delete.Enabled = false;
            button4_new.Enabled = false;
        }

        /// <summary>
        /// Both button texts are reset because either the new state or the rename state may have
        /// been active.
        /// </summary>
        private void NormalMode()
        {
            label1.Text = rm.GetString( "lbl_search" );
            button4_new.Text = rm.GetString( "bt_New" );
            button5_rename.Text = rm.GetString( "bt_Rename" );
            button2_save.Enabled = false;
            button1_load.Enabled = true;
            button3_delete.Enabled = true;
            button4_new.Enabled = true;
            button5_rename.Enabled = true;

            LoadGrid( null );
        }

        private bool DeleteLegend( ref string name )
        {
            try
            {
                using( var comm = new OleDbCommand(
                    "DELETE FROM Legend2 WHERE LEGNAME = ?", con ) )
                {
                    // OLE DB binds "?" placeholders by position, so the parameter name has no
                    // effect; only the order of parameters matters.
                    comm.Parameters.AddWithValue( "@legname", name );
                    comm.ExecuteNonQuery();
                }

                // delete leg rows
                using( var comm = new OleDbCommand(
                    "DELETE FROM LegendRow2 WHERE NAME = ?", con ) )
                {
                    comm.Parameters.AddWithValue( "@name", name );
                    comm.ExecuteNonQuery();
                }

                // The grid is reloaded only when both deletes succeed. On an OleDbException the
                // user is warned and false is returned.
                LoadGrid( null );
            }
            catch( OleDbException ex )
            {
                MessageBox.Show(
                    string.Format( rm.GetString( "msg_DelErr" ), ex.Message ),
                    "Errore", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }
            return true;
        }

        private bool RenameLegend()
        {
            // The old name comes from the selected row and the new name from the text box.
            if( dataGridView1.SelectedCells.Count == 0 )
            {
                return false;
            }

            // Richiedo la legenda
            var name = GetSelectedLegendName();

            // Richiedo il nuovo nome della legenda
            var newName = textBox1.Text;

            if( LegendEditorUtils.AskConfirm( string.Format( rm.GetString( "msg_RenameConf" ), name, newName ),
                                              rm.GetString( "msg_Rename" ) )
            == DialogResult.No )
            {
                return false;
            }

            // Rinomina legend
            try
            {
                using( var comm = new OleDbCommand() )
                {
                    comm.Connection = con;
                    comm.CommandType = CommandType.Text;
                    // Named placeholders are still bound by position under OLE DB, so the
                    // parameters must be added in the order they appear: newName, then oldName.
                    comm.CommandText =
                        $"UPDATE Legend2 SET [legname] = @newName" +
                        " WHERE [legname] = @oldName";

                    comm.Parameters.Add( new OleDbParameter( "@newName", OleDbType.VarChar ) ).Value = newName;
                    comm.Parameters.Add( new OleDbParameter( "@oldName", OleDbType.VarChar ) ).Value = name;

                    comm.ExecuteNonQuery();
                }
            }
            catch( OleDbException e )
            {
                MessageBox.Show( e.Message );
                return false;
            }

            // Rinomina legendRows
            try
            {
                // The row table is renamed with a second statement that uses the same parameter
                // order.
                using( var comm = new OleDbCommand() )
                {
                    comm.Connection = con;
                    comm.CommandType = CommandType.Text;
                    comm.CommandText =
                        $"UPDATE LegendRow2 SET [name] = @newName" +
                        " WHERE [name] = @oldName";

                    comm.Parameters.Add( new OleDbParameter( "@newName", OleDbType.VarChar ) ).Value = newName;
                    comm.Parameters.Add( new OleDbParameter( "@oldName", OleDbType.VarChar ) ).Value = name;

                    comm.ExecuteNonQuery();
                }
            }
            catch( OleDbException e )
            {
                MessageBox.Show( e.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// If the name already exists, the user confirms an overwrite and the old legend is
        /// deleted. Then a header row is inserted and the current rows are written under the new
        /// name. Every failure returns false.
        /// </summary>
        private bool SaveLegend()
        {
            // Controllo il nome della legenda
            var legName = textBox1.Text;
            // Nomr Des Table che è fissa
            var legRowTab = "LegendRow2";

            // Controllo nome legenda
            if( LegendExist( "Legend2", legName ) )
            {
                // Se esiste varifico se va sovrascritta
                if( LegendEditorUtils.AskConfirm( string.Format( rm.GetString( "msg_OverwriteConf" ), legName ),
                                                  rm.GetString( "msg_Overwrite" ) )
                == DialogResult.No )
                {
                    return false;
                }

                // Nel caso procedo alla cancellazione					      
                if( !DeleteLegend( ref legName ) )
                {
                    return false;
                }
            }

            // The rows to save are taken from the first table of the shared LegendEditorDlg
            // dataset.
            var dt = LegendEditorDlg.dsLegend.Tables[ 0 ];

            // Scriviotutto nel DB
            try
            {
                // Legends
                using( var comm = new OleDbCommand() )
                {
                    comm.Connection = con;
                    comm.CommandType = CommandType.Text;
                    comm.CommandText =
                        $"INSERT INTO Legend2 ([legname], [legtype], [precision])" +
                        " VALUES (?, ?, ?)";

                    comm.Parameters.Add( new OleDbParameter( "@legname", OleDbType.VarChar ) ).Value = legName;
                    // The type code and precision come from the static state set when a legend was
                    // loaded or edited.
                    comm.Parameters.Add( new OleDbParameter( "@legtype", OleDbType.VarChar ) ).Value = LegendEditorDlg.legType.cod;
                    comm.Parameters.Add( new OleDbParameter( "@precision", OleDbType.Integer ) ).Value = LegendEditorDlg.m_precision;

                    comm.ExecuteNonQuery();
                }

                // Salvo le Legend row correnti
                if( !LegendEditorUtils.WriteLegendRow( ref dt, con, legRowTab, legName ) )
                {
                    return false;
                }
            }
            catch( OleDbException e )
            {
                MessageBox.Show( e.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// The table name is put into the SQL text, and the legend name goes in as a parameter. A
        /// null name becomes DBNull, and "= NULL" matches no rows, so the result is false. On an
        /// OleDbException the error is shown and false is returned, which SaveLegend reads as "does
        /// not exist".
        /// </summary>
        internal bool LegendExist( string tableName, string legendName )
        {
            var newTable = new DataTable();

            // Riempie la tabella Tabelle
            try
            {
                var adapter = new OleDbDataAdapter(
                    $"SELECT * FROM {tableName} WHERE LEGNAME = ?", con );
                adapter.SelectCommand.Parameters.AddWithValue( "@legname", (object)legendName ?? DBNull.Value );

                // Fill opens the connection if it is closed and returns it to its previous state
                // afterwards.
                adapter.Fill( newTable );
            }
            catch( OleDbException e )
            {
                MessageBox.Show( e.Message );
                return false;
            }

            return newTable.Rows.Count > 0;
        }

        private void button6_Help_Click(object sender, EventArgs e)
        {
            IeSUtilNet.CpHelp Help = new(new Form());
            // A negative status means the help could not be shown, and the user gets a warning
            // naming the help file.
            int Status = Help.ShowHelp(LegendEditorUtils.LEDlg_FileName, LegendEditorUtils.LEDlg_Gestione_legende);
            if (Status < 0) MessageBox.Show(string.Format(rm.GetString("msg_HelpNotFound"), LegendEditorUtils.LEDlg_FileName), rm.GetString("msg_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the connection passed to the
            // constructor is not.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        // *******************************

        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private DataGridView dataGridView1;
        private Button button1_load;
        private Button button2_save;
        private Button button3_delete;
        private Button button4_new;
        private Label label2;
        private Button button5_rename;
        private Button button6_Help;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            label1 = new Label();
            textBox1 = new TextBox();
            dataGridView1 = new DataGridView();
            button1_load = new Button();
            button2_save = new Button();
            button3_delete = new Button();
            button4_new = new Button();
            label2 = new Label();
            button5_rename = new Button();
            button6_Help = new Button();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(15, 203);
            label1.Name = "label1";
            label1.Size = new Size(51, 13);
            label1.TabIndex = 0;
            label1.Text = "lbl_Name";
            // 
            // textBox1
            // 
            textBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.Location = new Point(18, 219);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(464, 20);
            textBox1.TabIndex = 1;
            textBox1.TextChanged += textBox1_TextChanged;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToOrderColumns = true;
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.ActiveCaption;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.Location = new Point(18, 15);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Size = new Size(464, 176);
            dataGridView1.TabIndex = 2;
            dataGridView1.CellClick += dataGridView1_CellSelected;
            dataGridView1.CellDoubleClick += dataGridView1_DoubleClick;
            // 
            // button1_load
            // 
            button1_load.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1_load.Location = new Point(83, 245);
            button1_load.Name = "button1_load";
            button1_load.Size = new Size(75, 23);
            button1_load.TabIndex = 3;
            button1_load.Text = "bt_Load";
            button1_load.UseVisualStyleBackColor = true;
            button1_load.Click += button1Load_Click;
            // 
            // button2_save
            // 
            button2_save.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2_save.Enabled = false;
            button2_save.Location = new Point(407, 245);
            button2_save.Name = "button2_save";
            button2_save.Size = new Size(75, 23);
            button2_save.TabIndex = 4;
            button2_save.Text = "bt_Save";
            button2_save.UseVisualStyleBackColor = true;
            button2_save.Click += button2Save_Click;
            // 
            // button3_delete
            // 
            button3_delete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button3_delete.Location = new Point(326, 245);
            button3_delete.Name = "button3_delete";
            button3_delete.Size = new Size(75, 23);
            button3_delete.TabIndex = 5;
            button3_delete.Text = "bt_Delete";
            button3_delete.UseVisualStyleBackColor = true;
            button3_delete.Click += button3Delete_Click;
            // 
            // button4_new
            // 
            button4_new.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button4_new.Location = new Point(164, 245);
            button4_new.Name = "button4_new";
            button4_new.Size = new Size(75, 23);
            button4_new.TabIndex = 6;
            button4_new.Text = "bt_New";
            button4_new.UseVisualStyleBackColor = true;
            button4_new.Click += button4New_Click;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(437, 194);
            label2.Name = "label2";
            label2.Size = new Size(45, 13);
            label2.TabIndex = 7;
            label2.Text = "lbl_Num";
            // 
            // button5_rename
            // 
            button5_rename.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button5_rename.Location = new Point(245, 245);
            button5_rename.Name = "button5_rename";
            button5_rename.Size = new Size(75, 23);
            button5_rename.TabIndex = 8;
            button5_rename.Text = "bt_Rename";
            button5_rename.UseVisualStyleBackColor = true;
            button5_rename.Click += button5Rename_Click;
            // 
            // button6_Help
            // 
            button6_Help.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button6_Help.Location = new Point(18, 245);
            button6_Help.Name = "button6_Help";
            button6_Help.Size = new Size(28, 23);
            button6_Help.TabIndex = 14;
            button6_Help.Text = "?";
            button6_Help.UseVisualStyleBackColor = true;
            button6_Help.Click += button6_Help_Click;
            // 
            // LegendEditorList
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(501, 283);
            Controls.Add(button6_Help);
            Controls.Add(button5_rename);
            Controls.Add(label2);
            Controls.Add(button4_new);
            Controls.Add(button3_delete);
            Controls.Add(button2_save);
            Controls.Add(button1_load);
            Controls.Add(dataGridView1);
            Controls.Add(textBox1);
            Controls.Add(label1);
            MinimumSize = new Size(517, 322);
            Name = "LegendEditorList";
            ShowIcon = false;
            Text = "frm_LegendEditorList";
            Load += FormLegendList_Load;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        // *******************************

        private static ResourceManager rm = new("LegendEditorDlg.Language.LegendEditorDlg", typeof(LegendEditorDlg).Assembly);

        /// <summary>
        /// normal, newLeg and rename match the three UI states, but only the opening one is stored
        /// here.
        /// </summary>
        private enum Mode { normal, newLeg, rename }
        /// <summary>
        /// Set only in the constructor, so it keeps the opening mode for the form's whole lifetime.
        /// </summary>
        private Mode mode;

        private OleDbConnection con { get; set; }
        /// <summary>
        /// Holds the table from the last LoadGrid call, which is bound to the grid.
        /// </summary>
        private DataTable LegendTable { get; set; }
	}
}
