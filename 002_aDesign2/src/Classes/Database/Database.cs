/*
 * Stand-in: the designer's database link (the designer is not rebuilt). It holds what Document.LoadDocument
 * reads; GetColumns asks the database for the columns of a query through the provider of its kind.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace aDesign2.Classes.Database {
    public abstract class DBManager {
        public string DbPath { get; set; } = "";
        public string ConnectionString { get; set; } = "";
        public string SelectedTable { get; set; } = "";
        public string SQL { get; set; } = "";
        public List<string> FieldsInUse { get; set; } = new List<string>();

        protected abstract DbConnection CreateConnection();

        public List<string> GetColumns(string sql) {
            using (var connection = CreateConnection()) {
                connection.ConnectionString = ConnectionString;
                connection.Open();
                using (var command = connection.CreateCommand()) {
                    command.CommandText = sql;
                    using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly)) {
                        var columns = new List<string>();
                        for (var i = 0; i < reader.FieldCount; i++)
                            columns.Add(reader.GetName(i));
                        return columns;
                    }
                }
            }
        }
    }

    public class OLEDBManager : DBManager {
        public OLEDBManager() {
        }

        public OLEDBManager(string dbPath) {
            DbPath = dbPath;
        }

        protected override DbConnection CreateConnection() {
            return new OleDbConnection();
        }
    }

    public class ODBCManager : DBManager {
        protected override DbConnection CreateConnection() {
            return new OdbcConnection();
        }
    }

    public class SqlDBManager : DBManager {
        protected override DbConnection CreateConnection() {
            return new SqlConnection();
        }
    }

    /// <summary>The document's database: the manager of its kind, its table, key and the fields in use.</summary>
    public class DataManager {
        public DataManager(Document document, DBManager dbManager, string dbPath) {
            Document = document;
            DbManager = dbManager;
            DbPath = dbPath;
        }

        public Document Document { get; }
        public string DbPath { get; }
        public DBManager DbManager { get; set; }
        public string Table { get; set; } = "";
        public string KeyField { get; set; } = "";
        public string KeyVariable { get; set; } = "";
        public List<string> FieldsInUse { get; set; } = new List<string>();

        /// <summary>The designer's database view is not rebuilt: the connection is opened when columns are asked for.</summary>
        public void ConnectToDb(OLEDBManager dbManager) {
        }
    }
}
