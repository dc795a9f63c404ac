/*
 * Opens a new MySqlConnector connection for each call, builds a CALL command for a stored
 * procedure and returns the result in a DataResponse: as mapped objects, as a status code with an
 * affected-row count, or as a DataTable. Every public method goes through CrearComando.
 * CrearComando first reads the procedure's declared parameters from information_schema over the
 * same open connection, so the connection must already be open. EjecutarReader maps each row onto
 * a new instance along the Esquema paths through AsignarValor, which walks nested properties and
 * passes each value to Convertir to coerce its type. Parametros and Esquema are containers that
 * callers fill and pass back in as arguments; the methods read only their arguments.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Obvaria.Core.DataProvider.Data
{
    /// <summary>
    /// Runs stored procedures on MariaDB. The provider name the callers pass is kept for
    /// compatibility and ignored. Every parameter of the procedure is sent in its declared order;
    /// one the caller did not add goes as NULL, and one the procedure lacks is an error.
    /// </summary>
    public class SqlData : DataBase
    {
        /// <summary>
        /// Parameter values keyed by name, with or without a leading '@'; callers fill it and pass
        /// it as the parametros argument.
        /// </summary>
        public Dictionary<string, object> Parametros { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Property path (dots for nested objects) to result column.
        /// </summary>
        public Dictionary<string, string> Esquema { get; set; } = new Dictionary<string, string>();

        public SqlData(string stringConnection) : base(stringConnection)
        {
        }

        public SqlData(string stringConnection, string type) : base(stringConnection, type)
        {
        }

        /// <summary>
        /// Creates one instance per row from the runtime type of proto when it is given, or else
        /// from T; that type needs a public parameterless constructor for Activator. Example:
        /// columns IUSUARIO and VPASSWORD with esquema {UserId: IUSUARIO} set only UserId. A mapped
        /// column that is missing from the result or is NULL leaves its property at the default.
        /// Only the first result set is read.
        /// </summary>
        public DataResponse<List<T>> EjecutarReader<T>(T proto, string procedure, Dictionary<string, object> parametros, Dictionary<string, string> esquema, int commandTimeout = 30)
        {
            var response = new DataResponse<List<T>> { Valor = new List<T>() };
            using (var connection = new MySqlConnection(stringConnection))
            {
                connection.Open();
                using (var command = CrearComando(connection, procedure, parametros, commandTimeout))
                using (var reader = command.ExecuteReader())
                {
                    // Column lookup ignores case, and TryAdd keeps the first ordinal when two
                    // columns share a name, so a later duplicate column is never mapped.
                    var columnas = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        columnas.TryAdd(reader.GetName(i), i);
                    }
                    // A null esquema maps each column to a property of the same name; AsignarValor
                    // skips names that have no matching property.
                    var mapa = esquema ?? columnas.Keys.ToDictionary(x => x, x => x);
                    Type tipo = proto != null ? proto.GetType() : typeof(T);
                    while (reader.Read())
                    {
                        var item = (T)Activator.CreateInstance(tipo);
                        foreach (var entrada in mapa)
                        {
                            if (columnas.TryGetValue(entrada.Value, out int ordinal) && !reader.IsDBNull(ordinal))
                            {
                                AsignarValor(item, entrada.Key, reader.GetValue(ordinal));
                            }
                        }
                        response.Valor.Add(item);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Runs the procedure through a reader so that a SELECT inside it can report a status. The
        /// first column of the first row, when present and not NULL, becomes CodigoRetorno,
        /// converted with the invariant culture. Valor is RecordsAffected, which is read only after
        /// every result set has been consumed.
        /// </summary>
        public DataResponse<int> EjecutarNonQuery(string procedure, Dictionary<string, object> parametros, int commandTimeout = 30)
        {
            var response = new DataResponse<int>();
            using (var connection = new MySqlConnection(stringConnection))
            {
                connection.Open();
                using (var command = CrearComando(connection, procedure, parametros, commandTimeout))
                using (var reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0 && reader.Read() && !reader.IsDBNull(0))
                    {
                        response.CodigoRetorno = Convert.ToInt32(reader.GetValue(0), CultureInfo.InvariantCulture);
                    }
                    // Drains the remaining result sets so that RecordsAffected also counts the
                    // statements behind the first result.
                    while (reader.NextResult())
                    {
                    }
                    response.Valor = reader.RecordsAffected;
                }
            }
            return response;
        }

        /// <summary>
        /// DataTable.Load takes its columns from the reader, so no mapping is needed here.
        /// CrearComando's information_schema lookup still runs synchronously on the opened
        /// connection.
        /// </summary>
        public async Task<DataResponse<DataTable>> EjecutarDataTableAsync(string procedure, Dictionary<string, object> parametros, int commandTimeout = 30)
        {
            var response = new DataResponse<DataTable> { Valor = new DataTable() };
            using (var connection = new MySqlConnection(stringConnection))
            {
                await connection.OpenAsync().ConfigureAwait(false);
                using (var command = CrearComando(connection, procedure, parametros, commandTimeout))
                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    response.Valor.Load(reader);
                }
            }
            return response;
        }

        private static MySqlCommand CrearComando(MySqlConnection connection, string procedure, Dictionary<string, object> parametros, int commandTimeout)
        {
            string[] partes = procedure.Split('.');
            string esquemaBd = partes.Length > 1 ? partes[0] : connection.Database;
            string nombre = partes[partes.Length - 1];

            var declarados = new List<string>();
            // Skips ordinal position 0, which information_schema uses for a function's return
            // value, and returns the parameters in call order.
            using (var consulta = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = @schema AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", connection))
            {
                consulta.Parameters.AddWithValue("@schema", esquemaBd);
                consulta.Parameters.AddWithValue("@name", nombre);
                using (var reader = consulta.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        declarados.Add(reader.GetString(0));
                    }
                }
            }

            // Case-insensitive, so '@iusuario' and 'IUSUARIO' name the same parameter; a later key
            // that differs only by case or '@' overwrites the earlier value.
            var valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var parametro in parametros ?? new Dictionary<string, object>())
            {
                // The '@' is stripped because the names from information_schema are compared
                // without it.
                string clave = parametro.Key.TrimStart('@');
                // An unknown name throws before any CALL is sent. When the procedure does not
                // exist, declarados is empty and every key throws.
                if (!declarados.Contains(clave, StringComparer.OrdinalIgnoreCase))
                {
                    throw new ArgumentException(string.Format("Parameter '{0}' not found in procedure '{1}'.", clave, procedure));
                }
                valores[clave] = parametro.Value;
            }

            // The placeholders are positional rather than the declared names, so the same text
            // works whatever the procedure calls its parameters.
            var command = new MySqlCommand
            {
                Connection = connection,
                CommandTimeout = commandTimeout,
                CommandText = string.Format("CALL `{0}`.`{1}`({2})", esquemaBd, nombre, string.Join(", ", declarados.Select((x, i) => "@p" + i)))
            };
            for (int i = 0; i < declarados.Count; i++)
            {
                // A declared parameter that the caller left out or gave a null value is sent as
                // DBNull.
                valores.TryGetValue(declarados[i], out object valor);
                command.Parameters.AddWithValue("@p" + i, valor ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Walks a dotted path such as 'Cliente.Nombre' with a case-insensitive lookup of public
        /// properties. It creates any null intermediate object with its parameterless constructor
        /// and returns quietly at the first segment that does not exist. The value is written only
        /// at the last segment, and only when that property has a setter. An intermediate property
        /// needs a setter only when it starts out null.
        /// </summary>
        private static void AsignarValor(object item, string ruta, object valor)
        {
            string[] partes = ruta.Split('.');
            object actual = item;
            for (int i = 0; i < partes.Length; i++)
            {
                PropertyInfo propiedad = actual.GetType().GetProperty(partes[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (propiedad == null)
                {
                    return;
                }
                if (i < partes.Length - 1)
                {
                    object hijo = propiedad.GetValue(actual);
                    if (hijo == null)
                    {
                        hijo = Activator.CreateInstance(propiedad.PropertyType);
                        propiedad.SetValue(actual, hijo);
                    }
                    actual = hijo;
                }
                else if (propiedad.CanWrite)
                {
                    propiedad.SetValue(actual, Convertir(valor, propiedad.PropertyType));
                }
            }
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; first, so int? is handled like int. A value already of the
        /// target type passes through unchanged, and strings use the invariant culture. A string
        /// becomes true for a bool only when it is '1' or 'true' in any case; numeric values reach
        /// ChangeType, where any nonzero value gives true. Enums take the numeric value, e.g. 2
        /// becomes member value 2 even when no member defines it. A DateTime headed for a TimeSpan
        /// gives its time of day. ChangeType throws for values it cannot convert, which fails the
        /// whole read.
        /// </summary>
        private static object Convertir(object valor, Type destino)
        {
            Type tipo = Nullable.GetUnderlyingType(destino) ?? destino;
            if (tipo.IsInstanceOfType(valor))
            {
                return valor;
            }
            if (tipo == typeof(string))
            {
                return Convert.ToString(valor, CultureInfo.InvariantCulture);
            }
            if (tipo == typeof(bool) && valor is string texto)
            {
                return texto == "1" || texto.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (tipo.IsEnum)
            {
                return Enum.ToObject(tipo, Convert.ToInt64(valor, CultureInfo.InvariantCulture));
            }
            if (tipo == typeof(Guid))
            {
                return Guid.Parse(valor.ToString());
            }
            if (tipo == typeof(TimeSpan) && valor is DateTime fecha)
            {
                return fecha.TimeOfDay;
            }
            return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
        }
    }
}
