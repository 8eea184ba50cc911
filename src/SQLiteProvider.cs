/*
 * Runs SQL against SQLite and opens a fresh connection from the stored connection string on every
 * call through CreateCommand. ExecuteNonQuery and ExecuteScalar dispose the command and its
 * connection before returning. ExecuteReader hands the open connection to the reader, so the
 * caller must dispose the reader to close it.
 */
using System.Data;
using System.Data.SQLite;

namespace Solredex.CC.SQLite
{
    /// <summary>
    /// SQLite数据访问类，每次调用使用各自的连接
    /// </summary>
    public class SQLiteProvider
    {
        string m_ConnectionString;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        public SQLiteProvider(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        /// <summary>
        /// 执行SQL语句，返回受影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = CreateCommand(sql, parameters))
            using (command.Connection)
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列的值
        /// </summary>
        public object ExecuteScalar(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = CreateCommand(sql, parameters))
            using (command.Connection)
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行查询，释放读取器时关闭其连接
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql, params SQLiteParameter[] parameters)
        {
            // CloseConnection closes the connection when the reader is closed, since no other
            // reference to that connection is kept.
            return CreateCommand(sql, parameters).ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 在新打开的连接上创建命令
        /// </summary>
        SQLiteCommand CreateCommand(string sql, SQLiteParameter[] parameters)
        {
            SQLiteConnection connection = new SQLiteConnection(m_ConnectionString);
            // The connection is opened here so that every caller gets a command ready to execute.
            connection.Open();
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            // An empty params array adds nothing, so SQL without placeholders also works;
            // parameter names must match the placeholders in sql.
            command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
