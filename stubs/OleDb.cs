// Stand-in for the OLE DB provider (Mono's System.Data.OleDb throws "not implemented"), with only
// the members Component1 calls. Fill hands the select command's text to a PostgreSQL pubs
// database through Npgsql; the insert, update and delete commands are held, not run.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace System.Data.OleDb{
    public class OleDbConnection{
        public string ConnectionString{ get; set; }
    }

    public class OleDbParameter{
        // Only the insert, update and delete commands take parameters, and nothing runs those.
        public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn){
        }
        public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
                              byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value){
        }
    }

    public class OleDbCommand{
        public string CommandText{ get; set; }
        public OleDbConnection Connection{ get; set; }
        public List<OleDbParameter> Parameters{ get; private set; }
        public OleDbCommand(){ Parameters = new List<OleDbParameter>(); }
    }

    public class OleDbDataAdapter{
        private readonly NpgsqlDataAdapter adapter = new NpgsqlDataAdapter();
        public OleDbCommand SelectCommand{ get; set; }
        public OleDbCommand InsertCommand{ get; set; }
        public OleDbCommand UpdateCommand{ get; set; }
        public OleDbCommand DeleteCommand{ get; set; }
        public DataTableMappingCollection TableMappings{ get{ return adapter.TableMappings; } }
        public event FillErrorEventHandler FillError{
            add{ adapter.FillError += value; }
            remove{ adapter.FillError -= value; }
        }

        // Data Source "(local)" is this machine, Initial Catalog the database, User ID the user.
        public int Fill(DataSet dataSet, string srcTable){
            DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder();
            oleDb.ConnectionString = SelectCommand.Connection.ConnectionString;
            string host = (string)oleDb["Data Source"];
            NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
            pg.Host = host == "(local)" ? "localhost" : host;
            pg.Database = (string)oleDb["Initial Catalog"];
            pg.Username = (string)oleDb["User ID"];
            using(NpgsqlConnection connection = new NpgsqlConnection(pg.ConnectionString)){
                adapter.SelectCommand = new NpgsqlCommand(SelectCommand.CommandText, connection);
                return adapter.Fill(dataSet, srcTable);
            }
        }
    }
}
