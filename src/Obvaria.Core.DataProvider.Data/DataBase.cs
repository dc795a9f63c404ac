/*
 * Holds a connection string, taken either from the "DefaultConnection" configuration entry or from
 * the caller, and writes the name in ActiveApp.Name into that string's App segment. Every
 * constructor sets the string first and then calls AsignarApp. So ActiveApp.Name must be set
 * before a DataBase is created for the name to appear. Dispose only marks the instance as
 * disposed.
 */
using System;
using System.Configuration;

namespace Obvaria.Core.DataProvider.Data
{
    public class DataBase : IDisposable
    {
        private bool disposedValue;

        public int ConnectionTimeout { get; set; }
        protected string stringConnection = "";

        public DataBase()
        {
            // With no configured connection strings, the string stays "" and no App segment is
            // added.
            if (ConfigurationManager.ConnectionStrings.Count > 0)
            {
                stringConnection = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;
                AsignarApp();
            }
        }

        public DataBase(int timeout)
        {
            ConnectionTimeout = timeout;
            if (ConfigurationManager.ConnectionStrings.Count > 0)
            {
                stringConnection = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;
                AsignarApp();
            }
        }


        public DataBase(string stringConnection, string type = "Microsoft.Data.SqlClient")
        {
            // A null or empty argument leaves the string as "" and skips the App rewrite.
            if (!string.IsNullOrEmpty(stringConnection))
            {
                this.stringConnection = stringConnection;
                AsignarApp();               
            }
        }

        public DataBase(string stringConnection, int timeout, string type = "Microsoft.Data.SqlClient")
        {
            ConnectionTimeout = timeout;
            if (!string.IsNullOrEmpty(stringConnection))
            {
                this.stringConnection = stringConnection;
                AsignarApp();               
            }
        }


        public string ObtenerStringConnection()
        {
            return stringConnection;
        }

        private void AsignarApp()
        {
            // With no application name set, the connection string is left unchanged.
            if (string.IsNullOrEmpty(ActiveApp.Name))
            {
                return;
            }

            //Asignación de nombre de aplicación
            if ((";" + stringConnection.ToUpper().Replace(" ", "")).Contains(";APP="))
            {
                // The containment test adds a leading ";" and strips spaces so that a first
                // segment like "app = x" is found. Each segment's key is then trimmed and
                // uppercased before comparing.
                string[] conexiones = stringConnection.Split(';');

                foreach (string con in conexiones)
                {
                    if (con.Split('=')[0].Trim().ToUpper() == "APP")
                    {
                        // The first segment whose key is "App" in any case is rewritten; e.g.
                        // "Server=s;App=Old" with Name "Web" becomes "Server=s;App=Web".
                        stringConnection = stringConnection.Replace(con, "App=" + ActiveApp.Name);
                        return;
                    }
                }
            }
            else
            {
                // e.g. "Server=s" with Name "Web" becomes "Server=s;App=Web".
                stringConnection = stringConnection + ";App=" + ActiveApp.Name;
            }              
        }

        #region IDisposable Support

        /// <summary>
        /// Only records that disposal happened, because no resource is held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
    /// <summary>
    /// Shared across the process and read by every DataBase constructor at construction time.
    /// </summary>
    public static class ActiveApp
    {
        public static string Name { get; set; } = string.Empty;
    }
}
