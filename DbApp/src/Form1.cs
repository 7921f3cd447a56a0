/*
 * Shows a publisher-by-publisher list of titles: the constructor fills the typed DataSet through
 * the data component, two text boxes bound to the publishers table show the current publisher, and
 * the grid lists titles through a DataView filtered to that publisher's pub_id. The arrow buttons
 * move the publishers position and then refilter, while fill errors are reported through the
 * component's Error event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Xml.XPath;
using System.Xml.Xsl;
using DbDll;


namespace DbApp{
	//-- タイトル一覧 フォーム --
    public class Form1 : System.Windows.Forms.Form{
        private System.Windows.Forms.TextBox txtPubId;
        private System.Windows.Forms.TextBox txtPubName;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.DataGrid dgridTitles;
        private DbDll.MyDataSet myDataSet1; //-- データ --
        private System.Data.DataView dataView1; //-- データビュー --
        //-- SampleDB アクセス --
        private DbDll.Component1 comp;
        private System.ComponentModel.IContainer components;

        //-- コンストラクタ --
        public Form1(){
            InitializeComponent();
            // Fill must follow InitializeComponent, which creates both comp and myDataSet1.
            comp.Fill(myDataSet1);
        }

        //-- Disposeメソッドのオーバーライド
        protected override void Dispose( bool disposing ){
            if( disposing ){
                if(components != null){
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        //-- !!! DESIGNER 対応 !!! --
        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            this.txtPubId = new System.Windows.Forms.TextBox();
            this.myDataSet1 = new MyDataSet();
            this.txtPubName = new System.Windows.Forms.TextBox();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.dgridTitles = new System.Windows.Forms.DataGrid();
            this.dataView1 = new System.Data.DataView();
            this.comp = new DbDll.Component1(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.myDataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgridTitles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPubId
            // 
            this.txtPubId.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.myDataSet1, "publishers.pub_id"));
            this.txtPubId.Location = new System.Drawing.Point(8, 16);
            this.txtPubId.Name = "txtPubId";
            this.txtPubId.Size = new System.Drawing.Size(72, 19);
            this.txtPubId.TabIndex = 0;
            this.txtPubId.Text = "";
            // 
            // myDataSet1
            // 
            this.myDataSet1.DataSetName = "MyDataSet";
            this.myDataSet1.Locale = new System.Globalization.CultureInfo("ja-JP");
            this.myDataSet1.Namespace = "http://www.tempuri.org/MyDataSet.xsd";
            // 
            // txtPubName
            // 
            this.txtPubName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.myDataSet1, "publishers.pub_name"));
            this.txtPubName.Location = new System.Drawing.Point(88, 16);
            this.txtPubName.Name = "txtPubName";
            this.txtPubName.Size = new System.Drawing.Size(192, 19);
            this.txtPubName.TabIndex = 1;
            this.txtPubName.Text = "";
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(288, 16);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(32, 19);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.Text = "<";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(328, 16);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(32, 19);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = ">";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // dgridTitles
            // 
            this.dgridTitles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dgridTitles.CaptionVisible = false;
            this.dgridTitles.DataMember = "";
            this.dgridTitles.DataSource = this.dataView1;
            this.dgridTitles.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgridTitles.Location = new System.Drawing.Point(8, 48);
            this.dgridTitles.Name = "dgridTitles";
            this.dgridTitles.RowHeadersVisible = false;
            this.dgridTitles.Size = new System.Drawing.Size(376, 216);
            this.dgridTitles.TabIndex = 4;
            // 
            // dataView1
            // 
            this.dataView1.Table = this.myDataSet1.titles;
            // 
            // comp
            // 
            this.comp.Error += new DbDll.MyHandler(this.comp_Error);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(392, 273);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.dgridTitles,
                                                                           this.btnNext,
                                                                           this.btnPrev,
                                                                           this.txtPubName,
                                                                           this.txtPubId});
            this.Name = "Form1";
            this.Text = "出版社別書籍一覧";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.myDataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgridTitles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).EndInit();
            this.ResumeLayout(false);
        }

        //-- メインメソッド --
        [STAThread]
        static void Main() {
            Application.Run(new Form1());
        }

        //-- 前ボタンクリック --
        private void btnPrev_Click(object sender, System.EventArgs e) {
            this.BindingContext[myDataSet1,"publishers"].Position -= 1;
            // The filter is rebuilt after the move so txtPubId already holds the new pub_id;
            // doubling quotes keeps the literal valid, e.g. O'B becomes 'O''B'.
            dataView1.RowFilter = "[pub_id]='" + txtPubId.Text.Replace("'", "''") + "'";
        }

        //-- 次ボタンクリック - 
        private void btnNext_Click(object sender, System.EventArgs e) {
            //-- 先ず、位置を設定
            this.BindingContext[myDataSet1,"publishers"].Position += 1;
            dataView1.RowFilter = "[pub_id]='" + txtPubId.Text.Replace("'", "''") + "'";
        }

        //-- フォームロード時  --
        private void Form1_Load(object sender, System.EventArgs e) {
            // Applies the first filter once the bindings show the first publisher.
            dataView1.RowFilter = "[pub_id]='" + txtPubId.Text.Replace("'", "''") + "'";
        }

        //-- Fill時エラーの表示  --
        private void comp_Error(string msg) {
            // Raised by comp during Fill; the message is shown as is.
            MessageBox.Show(msg, "DbApp");
        }
    }
}
