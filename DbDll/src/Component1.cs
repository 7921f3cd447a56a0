/*
 * Loads the publishers and titles tables from the pubs database through OLE DB into a MyDataSet,
 * and reports failures as message text through the Error event. Every command of both adapters
 * uses the one connection. Each insert and update ends by selecting the written row by its key, so
 * the adapter can copy the stored values back into the row. Subscribe to Error before calling
 * Fill, or the messages are dropped.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DbDll{
    /// <summary>
    /// Two adapters share one connection: the first maps publishers, the second maps titles.
    /// Updates and deletes match on original values, and "? IS NULL" pairs let null originals still
    /// match.
    /// </summary>
    public class Component1 : System.ComponentModel.Component{
        private OleDbDataAdapter oleDbDataAdapter1;
        private OleDbCommand oleDbSelectCommand1;
        private OleDbCommand oleDbInsertCommand1;
        private OleDbCommand oleDbUpdateCommand1;
        private OleDbCommand oleDbDeleteCommand1;
        private OleDbConnection oleDbConnection1;
        private OleDbDataAdapter oleDbDataAdapter2;
        private OleDbCommand oleDbSelectCommand2;
        private OleDbCommand oleDbInsertCommand2;
        private OleDbCommand oleDbUpdateCommand2;
        private OleDbCommand oleDbDeleteCommand2;
        /// <summary>
        /// Stays null until someone subscribes, so every raise checks for null first.
        /// </summary>
        private MyHandler errorHandler;
        public event MyHandler Error{
            add{ lock(this){ errorHandler += value; } }
            remove{ lock(this){ errorHandler -= value;} }
        }
        private System.ComponentModel.Container components = null;

        public Component1(System.ComponentModel.IContainer container)
        {
            // Registering with the container lets the container's disposal dispose this component
            // too.
            container.Add(this);
            InitializeComponent();
        }
        public Component1() { InitializeComponent(); /* 通常の環境でのデザイナ サポートに必要です。*/ }
        private void InitializeComponent()
        {
            oleDbDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();
            oleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
            oleDbConnection1 = new System.Data.OleDb.OleDbConnection();
            oleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
            oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
            oleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
            oleDbDataAdapter2 = new System.Data.OleDb.OleDbDataAdapter();
            oleDbDeleteCommand2 = new System.Data.OleDb.OleDbCommand();
            oleDbInsertCommand2 = new System.Data.OleDb.OleDbCommand();
            oleDbSelectCommand2 = new System.Data.OleDb.OleDbCommand();
            oleDbUpdateCommand2 = new System.Data.OleDb.OleDbCommand();
            // 
            // oleDbDataAdapter1
            // 
            oleDbDataAdapter1.DeleteCommand = oleDbDeleteCommand1;
            oleDbDataAdapter1.InsertCommand = oleDbInsertCommand1;
            oleDbDataAdapter1.SelectCommand = oleDbSelectCommand1;
            oleDbDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                   new System.Data.Common.DataTableMapping("Table", "publishers", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                                 new System.Data.Common.DataColumnMapping("pub_id", "pub_id"),
                                                                                                                                                                                                                 new System.Data.Common.DataColumnMapping("pub_name", "pub_name")})});
            oleDbDataAdapter1.UpdateCommand = oleDbUpdateCommand1;
            oleDbDataAdapter1.FillError += new System.Data.FillErrorEventHandler(oleDbDataAdapter1_FillError);
            // 
            // oleDbDeleteCommand1
            // 
            oleDbDeleteCommand1.CommandText = "DELETE FROM publishers WHERE (pub_id = ?) AND (pub_name = ? OR ? IS NULL AND pub_" +
                "name IS NULL)";
            oleDbDeleteCommand1.Connection = oleDbConnection1;
            oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_name", System.Data.OleDb.OleDbType.VarChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_name", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_name1", System.Data.OleDb.OleDbType.VarChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_name", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbConnection1
            // 
            oleDbConnection1.ConnectionString = "Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;User ID" +
                "=sa;Initial Catalog=pubs;Data Source=(local);Use Procedure for Prepare=1;Auto " +
                "Translate=True;Packet Size=4096;Workstation ID=workstation.example;Use Encryption for Data=Fa" +
                "lse;Tag with column collation when possible=False";
            // 
            // oleDbInsertCommand1
            // 
            oleDbInsertCommand1.CommandText = "INSERT INTO publishers(pub_id, pub_name) VALUES (?, ?); SELECT pub_id, pub_name F" +
                "ROM publishers WHERE (pub_id = ?)";
            oleDbInsertCommand1.Connection = oleDbConnection1;
            oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_name", System.Data.OleDb.OleDbType.VarChar, 40, "pub_name"));
            oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Select_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            // 
            // oleDbSelectCommand1
            // 
            oleDbSelectCommand1.CommandText = "SELECT pub_id, pub_name FROM publishers";
            oleDbSelectCommand1.Connection = oleDbConnection1;
            // 
            // oleDbUpdateCommand1
            // 
            oleDbUpdateCommand1.CommandText = @"UPDATE publishers SET pub_id = ?, pub_name = ? WHERE (pub_id = ?) AND (pub_name = ? OR ? IS NULL AND pub_name IS NULL); SELECT pub_id, pub_name FROM publishers WHERE (pub_id = ?)";
            oleDbUpdateCommand1.Connection = oleDbConnection1;
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_name", System.Data.OleDb.OleDbType.VarChar, 40, "pub_name"));
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_name", System.Data.OleDb.OleDbType.VarChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_name", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_name1", System.Data.OleDb.OleDbType.VarChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_name", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Select_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            // 
            // oleDbDataAdapter2
            // 
            oleDbDataAdapter2.DeleteCommand = oleDbDeleteCommand2;
            oleDbDataAdapter2.InsertCommand = oleDbInsertCommand2;
            oleDbDataAdapter2.SelectCommand = oleDbSelectCommand2;
            oleDbDataAdapter2.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {new System.Data.Common.DataTableMapping("Table", "titles", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                              new System.Data.Common.DataColumnMapping("pub_id", "pub_id"),
                                                                                                                                                                                                              new System.Data.Common.DataColumnMapping("title_id", "title_id"),
                                                                                                                                                                                                              new System.Data.Common.DataColumnMapping("title", "title"),
                                                                                                                                                                                                              new System.Data.Common.DataColumnMapping("price", "price")})});
            oleDbDataAdapter2.UpdateCommand = oleDbUpdateCommand2;
            oleDbDataAdapter2.FillError += new System.Data.FillErrorEventHandler(oleDbDataAdapter2_FillError);


            oleDbDeleteCommand2.CommandText = @"DELETE FROM titles WHERE (title_id = ?) AND (price = ? OR ? IS NULL AND price IS NULL) AND (pub_id = ? OR ? IS NULL AND pub_id IS NULL) AND (title = ?)";
            oleDbDeleteCommand2.Connection = oleDbConnection1;
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_title_id", System.Data.OleDb.OleDbType.VarChar, 6, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "title_id", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_price", System.Data.OleDb.OleDbType.Currency, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "price", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_price1", System.Data.OleDb.OleDbType.Currency, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "price", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id1", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbDeleteCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_title", System.Data.OleDb.OleDbType.VarChar, 80, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "title", System.Data.DataRowVersion.Original, null));

            oleDbInsertCommand2.CommandText = @"INSERT INTO titles(pub_id, title_id, title, price) VALUES (?, ?, ?, ?); SELECT pub_id, title_id, title, price FROM titles WHERE (title_id = ?)";
            oleDbInsertCommand2.Connection = oleDbConnection1;
            oleDbInsertCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            oleDbInsertCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("title_id", System.Data.OleDb.OleDbType.VarChar, 6, "title_id"));
            oleDbInsertCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("title", System.Data.OleDb.OleDbType.VarChar, 80, "title"));
            oleDbInsertCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("price", System.Data.OleDb.OleDbType.Currency, 8, "price"));
            oleDbInsertCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Select_title_id", System.Data.OleDb.OleDbType.VarChar, 6, "title_id"));

            oleDbSelectCommand2.CommandText = "SELECT pub_id, title_id, title, price FROM titles";
            oleDbSelectCommand2.Connection = oleDbConnection1;

            oleDbUpdateCommand2.CommandText = @"UPDATE titles SET pub_id = ?, title_id = ?, title = ?, price = ? WHERE (title_id = ?) AND (price = ? OR ? IS NULL AND price IS NULL) AND (pub_id = ? OR ? IS NULL AND pub_id IS NULL) AND (title = ?); SELECT pub_id, title_id, title, price FROM titles WHERE (title_id = ?)";
            oleDbUpdateCommand2.Connection = oleDbConnection1;
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("pub_id", System.Data.OleDb.OleDbType.VarChar, 4, "pub_id"));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("title_id", System.Data.OleDb.OleDbType.VarChar, 6, "title_id"));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("title", System.Data.OleDb.OleDbType.VarChar, 80, "title"));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("price", System.Data.OleDb.OleDbType.Currency, 8, "price"));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_title_id", System.Data.OleDb.OleDbType.VarChar, 6, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "title_id", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_price", System.Data.OleDb.OleDbType.Currency, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "price", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_price1", System.Data.OleDb.OleDbType.Currency, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "price", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_pub_id1", System.Data.OleDb.OleDbType.VarChar, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "pub_id", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_title", System.Data.OleDb.OleDbType.VarChar, 80, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "title", System.Data.DataRowVersion.Original, null));
            oleDbUpdateCommand2.Parameters.Add(new System.Data.OleDb.OleDbParameter("Select_title_id", System.Data.OleDb.OleDbType.VarChar, 6, "title_id"));
        }//InitializeComponent()

        /// <summary>
        /// Publishers load before titles, so an exception from the first fill skips the second. The
        /// adapters open and close the connection themselves.
        /// </summary>
        public void Fill(MyDataSet ds){
            // Any exception other than DbException ends the fill with no message.
            try{
              oleDbDataAdapter1.Fill(ds, "publishers");
              // Runs only if the publishers fill did not throw; publisher rows already loaded stay
              // in the dataset if this fill fails.
              oleDbDataAdapter2.Fill(ds, "titles");
            }catch(System.Data.Common.DbException ex){
              // A database error, such as an unreachable server, reaches Error with its own message;
              // a value that fails to convert has already been reported by FillError.
              if(errorHandler != null) errorHandler(ex.Message);
            }catch{
            }
        }
        /// <summary>
        /// Runs when a value fails to convert. e.Continue stays false, so the fill still throws
        /// after the message.
        /// </summary>
        private void oleDbDataAdapter1_FillError(object sender, System.Data.FillErrorEventArgs e)
        {
            if(errorHandler != null) errorHandler("出版社データの読み込みに失敗しました。");
        }
        /// <summary>
        /// Works like the publishers handler but sends a titles message; neither handler passes on
        /// the failing value or e.Errors.
        /// </summary>
        private void oleDbDataAdapter2_FillError(object sender, System.Data.FillErrorEventArgs e)
        {
            if(errorHandler != null) errorHandler("書籍データの読み込みに失敗しました。");
        }
    }//class
}//namespace
