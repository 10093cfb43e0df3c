/*
 * Plain value type holding a database server address, login credentials and database name.
 */
using BkLogger;
using System.Data.SqlClient;

namespace RalraRix
{
    public struct DBConf
    {
        public string IP;
        public string UserID;
        public string Pwd;
        public string DBName;
    }
}
