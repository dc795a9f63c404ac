/*
 * Reads every user's id and stored password through USP_SITE_OBTENERUSUARIO. Each user whose
 * password is not blank and not already shaped like a bcrypt hash gets a bcrypt hash written
 * through USP_SITE_MODIFICARPASSWORD, and progress is printed after each batch. Each update uses
 * its own SqlData, so an exception stops the run with the earlier users already converted, and a
 * rerun picks up only the rest.
 */
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Migrations
{
    /// <summary>
    /// Rehashes with bcrypt every stored password that is not a bcrypt hash yet, batchSize users
    /// at a time. Hashes and empty passwords are left as they are, so a second run changes nothing.
    /// </summary>
    public class PasswordMigrationTool
    {
        private readonly string _connectionString;
        /// <summary>
        /// Groups only the progress lines, because updates still go one user at a time; it must be
        /// positive for the outer loop to advance.
        /// </summary>
        private readonly int _batchSize;

        public PasswordMigrationTool(string connectionString, int batchSize)
        {
            _connectionString = connectionString;
            _batchSize = batchSize;
        }

        public async Task ExecuteMigrationAsync()
        {
            List<User> users;
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                _ldato.Esquema = new Dictionary<string, string> { { "UserId", "IUSUARIO" }, { "Password", "VPASSWORD" } };
                users = _ldato.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor;
            }

            // A value that starts with '$2' and is exactly 60 characters long is taken as bcrypt
            // and skipped; a 12-character plain value fails the length test and is migrated.
            var pending = users.Where(x => !string.IsNullOrWhiteSpace(x.Password) && !(x.Password.StartsWith("$2") && x.Password.Length == 60)).ToList();
            for (int i = 0; i < pending.Count; i += _batchSize)
            {
                foreach (var user in pending.Skip(i).Take(_batchSize))
                {
                    using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
                    {
                        _ldato.Parametros.Add("@UserId", user.UserId);
                        // Work factor 12. The stored value itself is what gets hashed, so it must
                        // still be the plain password.
                        _ldato.Parametros.Add("@Password", BCrypt.Net.BCrypt.HashPassword(user.Password, 12));
                        _ldato.EjecutarNonQuery("USP_SITE_MODIFICARPASSWORD", _ldato.Parametros);
                    }
                }
                // Math.Min caps the count for the last batch: 250 pending users with a batch of
                // 100 print 100, 200, then 250 of 250.
                Console.WriteLine("Contraseñas migradas: {0} de {1}", Math.Min(i + _batchSize, pending.Count), pending.Count);
            }
            // Awaits an already completed task, so the whole method runs synchronously.
            await Task.CompletedTask.ConfigureAwait(false);
        }
    }
}
