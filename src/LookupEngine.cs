using System;
using System.Data;
using System.Data.OleDb;

namespace BetterHistoryTab
{
    /// <summary>
    /// Runs lookups against the database through an OLE DB connection.
    /// </summary>
    internal sealed class LookupEngine
    {
        private readonly OleDbConnection oleDbConnection;

        internal LookupEngine(string connectionString)
        {
            // Swaps the Jet 4.0 provider name for ACE 16.0 so the same connection string can open
            // the database. Strings that name another provider pass through unchanged.
            this.oleDbConnection = new OleDbConnection(connectionString.Replace("Microsoft.Jet.OLEDB.4.0", "Microsoft.ACE.OLEDB.16.0"));
        }
        /// <summary>
        /// Retrieves main records with the optional provided filter arguments.
        /// </summary>
        /// <param name="sCmd">Select statement with optional WHERE clause.</param>
        /// <param name="parameters">Values for the statement's ? placeholders, in order.</param>
        /// <returns>DataTable containing the main records.</returns>
        internal DataTable GetMainRecordsWithFilter(string sCmd, params OleDbParameter[] parameters)
        {
            DataSet dataSet;
            OleDbDataAdapter adapter;

            dataSet = new DataSet();
            adapter = new OleDbDataAdapter(sCmd, oleDbConnection);
            try
            {
                // The timeout is in seconds, so a slow history query gets three minutes before the
                // command fails.
                adapter.SelectCommand.CommandTimeout = 180;
                adapter.SelectCommand.Parameters.AddRange(parameters);
                // Fill opens the closed connection and closes it again, so the engine never holds
                // it open between calls.
                adapter.Fill(dataSet);

                if (dataSet != null)
                {
                    // Fill always adds at least one table for a select, so only the first result
                    // set is returned and any later ones are dropped.
                    return dataSet.Tables[0];
                }

                return null;
            }
            finally
            {
                adapter?.Dispose();
            }
        }

        /// <summary>
        /// Escapes inputs for SQL queries.
        /// </summary>
        /// <param name="text">SQL query data.</param>
        /// <returns>Escaped SQL query data.</returns>
        private string EscapeForSQL(string text)
        {
            // Doubling each single quote lets a value sit inside a quoted SQL literal, so O'Brien
            // becomes O''Brien.
            return text.Replace("'", "''");
        }

        /// <summary>
        /// Shortens table names in SQL Select statements to 27 characters.
        /// </summary>
        /// <param name="sSelectStatement">SQL select statement to be modified.</param>
        /// <param name="tableName">Table name to be shortened.</param>
        /// <returns>Reformatted SQL select statement.</returns>
        private static string CleanSelectStatementForOLEDB(string sSelectStatement, string tableName)
        {
            // Each pattern is cut to 27 characters, prefix included, so "AS [" leaves 23
            // characters of the name while "[" leaves 26.
            string asNewTableName = "AS [" + tableName;
            string asNewWithoutBracketsTableName = "AS " + tableName;
            string newTableName = "[" + tableName;
            string newWithoutBracketsTableName = " " + tableName;
            // The replacements run in order, so a later, shorter pattern can match inside text an
            // earlier one already rewrote.
            return sSelectStatement.Replace(asNewTableName, Truncate(asNewTableName, 27)).Replace(asNewWithoutBracketsTableName, Truncate(asNewWithoutBracketsTableName, 27)).Replace(newTableName, Truncate(newTableName, 27))
                .Replace(newWithoutBracketsTableName, Truncate(newWithoutBracketsTableName, 27));
        }

        /// <summary>
        /// Truncates the given value so that it's no longer than the maxLength value.
        /// </summary>
        /// <param name="value">Value to be shortened.</param>
        /// <param name="maxLength">Target length.</param>
        /// <returns>Value cut to maxLength, or the starting string.</returns>
        private static string Truncate(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }
            return value;
        }
    }
}
