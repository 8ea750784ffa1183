using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Gives each test a fresh database, made by the program's start from the shipped schema, and
    /// reaches the private controls of a form.
    /// </summary>
    public static class TestDb
    {
        public static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "brivaren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            cnndb.LocalSQLiteDB = Path.Combine(dir, "sellalor.db");
            Program.CreateDatabase();
            return dir;
        }

        public static void Exec(string sql)
        {
            cnndb.SQLiteInsertUpdateDelete(sql);
        }

        public static T Field<T>(object owner, string name)
        {
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return method.Invoke(owner, args);
        }
    }
}
