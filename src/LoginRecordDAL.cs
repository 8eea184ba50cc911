/*
 * Stores LoginRecord objects in a SQLite table named LoginRecord, keeping the account in its own
 * column and the whole model as bytes in the Record blob. Add and Update turn the model into bytes
 * with P2PHelper.GetBinaryFormatData, and every read passes its rows to ReaderBind, which rebuilds
 * a model from the blob and the ID column. All methods except CreateTemptable share one
 * SQLiteProvider built from the file path. CreateTable must run once before the other queries,
 * because nothing else here creates the table.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Solredex.CC.LoginModel;
using Solredex.CC.SQLite;
using Solredex.CC.DigitalHelper;

namespace Solredex.CC.LoginService
{
    /// <summary>
    /// 数据层类
    /// </summary>
    public class LoginRecordDAL
    {
        SQLiteProvider m_SqlProvider;

        public string CreateChatMessagesTable = @"CREATE TABLE LoginRecord(ID INTEGER PRIMARY KEY AUTOINCREMENT,UserAccount TEXT,Record BLOB)";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="path">数据库文件路径</param>
        public LoginRecordDAL(string path)
        {
            // FailIfMissing=false lets SQLite create the database file when it does not exist yet.
            m_SqlProvider = new SQLiteProvider("Data Source=" + path + ";FailIfMissing=false; ");
        }
        /// <summary>
        /// 创建登录记录表
        /// </summary>
        public void CreateTable()
        {
            // The statement has no IF NOT EXISTS, so running it against a database that already
            // has the table fails.
            m_SqlProvider.ExecuteNonQuery(CreateChatMessagesTable);
        }

        /// <summary>
        /// 创建一个用于模糊搜索的临时表
        /// </summary>
        public int CreateTemptable(string userAccount, SQLiteConnection connection)
        {
            // The caller's connection must not be open yet, since Open would throw. A temp table
            // exists only for the life of this connection.
            connection.Open();
            // Doubling each double quote keeps the account inside the quoted name. For example,
            // a"b gives the table "tempa""b", and a null account gives "temp".
            using (SQLiteCommand command = new SQLiteCommand(string.Format(@"CREATE TEMP TABLE ""temp{0}""(ID INTEGER PRIMARY KEY AUTOINCREMENT)", (userAccount ?? string.Empty).Replace("\"", "\"\"")), connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns>ID</returns>
        public int Add(LoginRecord model)
        {
            int ID;
            // The two statements run in one command, and the scalar returned is the new row's ID
            // from last_insert_rowid().
            string strSql = @" insert into LoginRecord(UserAccount,Record) values (@UserAccount,@data);select last_insert_rowid() ";

            SQLiteParameter p1 = new SQLiteParameter("@data", DbType.Binary);
            // The model is turned into bytes before its ID exists, so the ID inside the blob can
            // be stale. ReaderBind therefore reads the ID from the column instead.
            p1.Value = P2PHelper.GetBinaryFormatData(model);
            SQLiteParameter p2 = new SQLiteParameter("@UserAccount", DbType.String);
            p2.Value = model.UserAccount;

            object result = m_SqlProvider.ExecuteScalar(strSql, p1, p2);

            // A scalar that does not parse as an int gives 0 instead of an exception.
            if (!int.TryParse(result.ToString(), out ID))
                return 0;
            else
                return ID;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="model"></param>
        public void Update(LoginRecord model)
        {
            string strSql = @" update LoginRecord set UserAccount=@UserAccount,Record=(@data) where ID=@ID";

            SQLiteParameter p1 = new SQLiteParameter("@data", DbType.Binary);
            // The blob is rebuilt from the current model, so it stays in step with the UserAccount
            // column. If no row matches model.ID, nothing changes.
            p1.Value = P2PHelper.GetBinaryFormatData(model);
            SQLiteParameter p2 = new SQLiteParameter("@ID", DbType.Int32);
            p2.Value = model.ID;
            SQLiteParameter p3 = new SQLiteParameter("@UserAccount", DbType.String);
            p3.Value = model.UserAccount;

            m_SqlProvider.ExecuteNonQuery(strSql, p1, p2, p3);
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="WM_ID"></param>
        public void Delete(int WM_ID)
        {
            string strSql = @"  delete from LoginRecord where ID='" + WM_ID + @"' ";
            m_SqlProvider.ExecuteNonQuery(strSql);
        }

        /// <summary>
        /// 依据ID获取个人信息对象
        /// </summary>
        /// <param name="WM_ID"></param>
        /// <returns></returns>
        public LoginRecord GetModel(int WM_ID)
        {
            string strSql = @"select ID,Record  FROM  LoginRecord where ID=" + WM_ID + " ";

            LoginRecord model = null;
            using (IDataReader dataReader = m_SqlProvider.ExecuteReader(strSql))
            {
                // Only the first row is bound, and an unknown ID returns null.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

         /// <summary>
        /// 依据账号获取个人信息对象
        /// </summary>
        public LoginRecord GetModel(string UserAccount)
        {
            string strSql = @"select ID,Record  FROM  LoginRecord where UserAccount=@UserAccount ";

            SQLiteParameter p1 = new SQLiteParameter("@UserAccount", DbType.String);
            p1.Value = UserAccount;

            LoginRecord model = null;
            using (IDataReader dataReader = m_SqlProvider.ExecuteReader(strSql, p1))
            {
                // UserAccount is not unique in the schema, so when several rows share an account
                // only the first row read is returned.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 依据传入的条件获取个人信息集合
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public ObservableCollection<LoginRecord> GetListArray(string strWhere)
        {
            string strSql = @" select ID,Record  FROM  LoginRecord ";
            // strWhere is appended as raw SQL text and must not be null. An empty or
            // whitespace-only condition returns every row.
            if (strWhere.Trim() != "")
            {
                strSql = strSql + " where " + strWhere;
            }
            // AUTOINCREMENT IDs only grow, so descending order lists the newest records first, for
            // example 7, 5, 2.
            strSql += @" order by ID desc";
            ObservableCollection<LoginRecord> modelList = new ObservableCollection<LoginRecord>();
            using (IDataReader dataReader = m_SqlProvider.ExecuteReader(strSql))
            {
                while (dataReader.Read())
                {
                    modelList.Add(ReaderBind(dataReader));
                }
            }
            return modelList;
        }

        /// <summary>
        /// 绑定模型信息
        /// </summary>
        /// <param name="dataReader">datareader结果集</param>
        public LoginRecord ReaderBind(IDataReader dataReader)
        {
            LoginRecord model = new LoginRecord();
            object obj;
            obj = dataReader["ID"];
            if (obj != null && obj != DBNull.Value)
            {
                model.ID = int.Parse(obj.ToString());
            }

            // This cast requires Record to hold a blob, because a NULL Record would fail here.
            byte[] Record = (byte[])dataReader["Record"];
            var tempmodel = (LoginRecord)P2PHelper.RetrieveObject(Record);
            // Besides ID, only these six properties are copied from the stored object onto the
            // returned model.
            model.UserAccount = tempmodel.UserAccount;
            model.PassWord = tempmodel.PassWord;
            model.UserName = tempmodel.UserName;
            model.LoginStatus = tempmodel.LoginStatus;
            model.AvatarImageUrl = tempmodel.AvatarImageUrl;
            model.Isrp = tempmodel.Isrp;
            return model;
        }
    }
}
