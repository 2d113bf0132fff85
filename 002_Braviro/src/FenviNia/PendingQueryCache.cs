/*
 * Holds a static in-memory queue of SQL statements, grouped into sets that start with a marker
 * entry and end with an "END" entry, and replays them against the database. Callers Enqueue
 * statements, then NameCurrentSet gives the latest marker its key, and FlushPending runs the sets
 * in order. FlushPending fetches a correlative for keys starting with "Prx", fills the
 * placeholders in each statement, and removes each statement once it has run. When there is no
 * connection or a statement fails in save mode, the queue is written to a text file by SaveCache,
 * and LoadCache restores it on a later run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

namespace FenviNia
{
    internal static class PendingQueryCache
    {
        /// <summary>
        /// Shared by every method here; the list order is the execution order, and FlushPending
        /// treats index 0 as the current set's marker.
        /// </summary>
        private static List<InsertStatementBuilder> pendingQueries = new List<InsertStatementBuilder>();

        private static string cacheFilePath = AppDomain.CurrentDomain.BaseDirectory + "Info\\Braviro.sql.cache";

        internal const string QuerySetMarker = "START_NEW_QUERY_SET_FOR: ";

        /// <summary>
        /// Counts the "END" entries, which is the number of finished sets waiting in the queue.
        /// </summary>
        internal static int CountEnds()
        {
            var num = 0;
            foreach (var statement in pendingQueries)
            {
                if (statement.Sql == "END")
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// Does nothing if the file is missing; otherwise it empties the queue first, so a file
        /// with the wrong header leaves the queue empty.
        /// </summary>
        internal static void LoadCache()
        {
            if (File.Exists(cacheFilePath))
            {
                pendingQueries.Clear();
                var streamReader = File.OpenText(cacheFilePath);
                // The first line must match the header that SaveCache writes, or no statements are
                // read.
                if (streamReader.ReadLine() == "TALIASQL")
                {
                    while (!streamReader.EndOfStream)
                    {
                        var flag = false;
                        var text = streamReader.ReadLine();
                        // Occurrences of "PrxNCG" are rewritten to "PrxNotaCr" as each line is
                        // loaded.
                        text = text.Replace("PrxNCG", "PrxNotaCr");
                        // A leading "***TRY***" tag restores IsInsert = false; untagged lines load
                        // as inserts.
                        if (text.IndexOf("***TRY***") == 0)
                        {
                            flag = true;
                            text = text.Replace("***TRY***", "");
                        }

                        var item = new InsertStatementBuilder
                        {
                            IsInsert = !flag,
                            Sql = text
                        };
                        pendingQueries.Add(item);
                    }
                }

                streamReader.Close();
            }
        }

        /// <summary>
        /// Overwrites the file with the header and one line per statement, tagging non-inserts with
        /// "***TRY***". A statement must therefore fit on one line to load back intact.
        /// </summary>
        internal static void SaveCache()
        {
            var streamWriter = File.CreateText(cacheFilePath);
            streamWriter.WriteLine("TALIASQL");
            foreach (var known in pendingQueries)
            {
                var text = known.Sql;
                if (!known.IsInsert)
                {
                    text = "***TRY***" + text;
                }

                streamWriter.WriteLine(text);
            }

            streamWriter.Close();
        }

        /// <summary>
        /// Returns "" when there is no connection or when fetching the correlative throws, and
        /// callers treat "" as failure. On success the value comes from SqlQueries.NextCorrelative
        /// inside a committed transaction.
        /// </summary>
        internal static string LoadCorrelative(string k)
        {
            DbTransaction dbTransaction = null;
            AppHelpers.UseLogForConnectionErrors = true;
            var dbConnection = AppHelpers.GetSqlConnection();
            string result;
            if (dbConnection == null)
            {
                result = "";
            }
            else
            {
                try
                {
                    dbTransaction = dbConnection.BeginTransaction();
                    var text = SqlQueries.NextCorrelative(dbConnection, dbTransaction, k);
                    dbTransaction.Commit();
                    dbTransaction.Dispose();
                    dbConnection.Close();
                    result = text;
                }
                catch (Exception)
                {
                    if (dbTransaction != null)
                    {
                        dbTransaction.Rollback();
                        dbTransaction.Dispose();
                    }

                    dbConnection.Close();
                    result = "";
                }
            }

            return result;
        }

        /// <summary>
        /// Names only the most recent set. In retail mode the marker becomes "DONTGENERATE", which
        /// makes FlushPending discard the whole queue. Does nothing if no marker exists.
        /// </summary>
        internal static void NameCurrentSet(string k)
        {
            for (var i = pendingQueries.Count - 1; i >= 0; i--)
            {
                if (pendingQueries[i].Sql.IndexOf("START_NEW_QUERY_SET_FOR: ") >= 0)
                {
                    pendingQueries[i].Sql = AppHelpers.RetailModeEnabled ? "DONTGENERATE" : "START_NEW_QUERY_SET_FOR: " + k;
                    return;
                }
            }
        }

        /// <summary>
        /// Removes entries from the end back to and including the latest marker. For example, [M1,
        /// a, END, M2, b] becomes [M1, a, END]. With no marker present, every entry is removed.
        /// </summary>
        internal static void RemoveLastSet()
        {
            for (var i = pendingQueries.Count - 1; i >= 0; i--)
            {
                var flag = pendingQueries[i].Sql.IndexOf("START_NEW_QUERY_SET_FOR: ") >= 0;
                pendingQueries.RemoveAt(i);
                if (flag)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// k receives query and error logs. flag selects what happens on a failed statement: true
        /// saves the queue for later, and false shows a message and stops while leaving the queue
        /// as it is.
        /// </summary>
        internal static void FlushPending(Documents.LogWriter k, bool flag)
        {
            AppHelpers.UseLogForConnectionErrors = true;
            var dbConnection = AppHelpers.GetSqlConnection();
            DbTransaction dbTransaction = null;
            // A missing connection skips all processing and goes straight to saving the cache.
            var saveForLater = dbConnection == null;
            if (dbConnection != null)
            {
                dbTransaction = null;
                // text is the current set's correlative, and "" means no set is open. text3 and
                // text4 cache the VAR_CXC and VAR_NEXTCXC lookups for that set.
                var text = "";
                var text2 = "";
                var text3 = "";
                var text4 = "";
                k.Flush();
                // list records every correlative handled in this flush; a repeated one sets flag2,
                // so that set's statements are dropped without being executed.
                var list = new List<string>();
                var flag2 = false;
                var stopped = false;
                // Each pass handles one entry after the marker at index 0, then restarts the scan
                // because the list was changed.
                var restart = true;
                while (restart)
                {
                    restart = false;
                    foreach (var statement in pendingQueries)
                    {
                        // Clears the queue; the break ends the scan, and with restart still false
                        // the outer loop stops.
                        if (statement.Sql == "DONTGENERATE")
                        {
                            pendingQueries.Clear();
                            break;
                        }

                        if (statement.Sql.IndexOf("START_NEW_QUERY_SET_FOR: ") == 0)
                        {
                            // Only a marker reached while no set is open is resolved; on later
                            // passes text is set and the marker at index 0 is skipped.
                            if (text == "")
                            {
                                var text5 = statement.Sql.Replace("START_NEW_QUERY_SET_FOR: ", "");
                                text3 = "";
                                text4 = "";
                                if (text5.IndexOf("Prx") == 0)
                                {
                                    text = LoadCorrelative(text5);
                                    if (text == "")
                                    {
                                        AppHelpers.LogToTimeline("Error al cargar correlativos");
                                        saveForLater = true;
                                        break;
                                    }

                                    // The marker is rewritten with the fetched value, so a cache
                                    // saved later reuses this correlative instead of fetching a
                                    // new one.
                                    statement.Sql = "START_NEW_QUERY_SET_FOR: " + text;
                                }
                                else
                                {
                                    text = text5;
                                }

                                if (list.IndexOf(text) >= 0)
                                {
                                    flag2 = true;
                                }
                                else
                                {
                                    flag2 = false;
                                    list.Add(text);
                                }
                            }
                        }
                        else
                        {
                            // "END" sits at index 1 behind the marker at index 0; removing both
                            // closes the set so the next pass resolves the following marker.
                            if (statement.Sql == "END")
                            {
                                pendingQueries.RemoveAt(1);
                                pendingQueries.RemoveAt(0);
                                text = "";
                                restart = true;
                                break;
                            }

                            if (!flag2)
                            {
                                var flag3 = true;
                                var text5 = statement.Sql;
                                // VAR_CORREL_ABONO must be replaced before VAR_CORREL, or the
                                // shorter replacement would turn it into the correlative followed
                                // by "_ABONO".
                                if (text5.IndexOf("VAR_CORREL_ABONO") >= 0)
                                {
                                    var value = LoadCorrelative("PrxRecibo");
                                    if (value == "")
                                    {
                                        AppHelpers.LogToTimeline("Error al cargar correlativos");
                                        saveForLater = true;
                                        break;
                                    }
                                    text5 = text5.Replace("VAR_CORREL_ABONO", value);
                                }

                                if (text5.IndexOf("VAR_CXC") >= 0 && text3 == "")
                                {
                                    // Looks up the document's NroUnico with TipoCxc '10' once per
                                    // set. If no row comes back while the connection is still
                                    // open, "01" is used; a closed connection saves the queue
                                    // instead.
                                    var dataRow = AppHelpers.GetFirstRowInTransaction(dbConnection, dbTransaction, "SELECT s.NroUnico FROM SAACXC s WITH (NOLOCK) WHERE s.Document = '" + text.Replace("'", "''") + "' AND s.TipoCxc = '10'");
                                    if (dataRow == null)
                                    {
                                        if (dbConnection.State != ConnectionState.Open)
                                        {
                                            saveForLater = true;
                                            break;
                                        }

                                        AppHelpers.ShowOrDeferMessage("", true);
                                        text3 = "01";
                                    }
                                    else
                                    {
                                        text3 = dataRow["NroUnico"].ToString();
                                    }
                                }

                                if (text5.IndexOf("VAR_NEXTCXC") >= 0 && text4 == "")
                                {
                                    // Same lookup by NumeroN with TipoCxc '41'; if no row is found
                                    // on an open connection, "02" is used.
                                    var dataRow2 = AppHelpers.GetFirstRowInTransaction(dbConnection, dbTransaction, "SELECT s.NroUnico FROM SAACXC s WITH (NOLOCK) WHERE s.NumeroN = '" + text.Replace("'", "''") + "' AND s.TipoCxc = '41'");
                                    if (dataRow2 == null)
                                    {
                                        if (dbConnection.State != ConnectionState.Open)
                                        {
                                            saveForLater = true;
                                            break;
                                        }

                                        text4 = "02";
                                    }
                                    else
                                    {
                                        text4 = dataRow2["NroUnico"].ToString();
                                    }
                                }

                                text5 = text5.Replace("VAR_CORREL", text).Replace("VAR_CXC", text3 ?? "").Replace("VAR_NEXTCXC", text4 ?? "");
                                // Each entry is executed on its own with dbTransaction still null,
                                // and IsInsert is passed through to ExecuteCommand.
                                flag3 = AppHelpers.ExecuteCommand(dbConnection, dbTransaction, text5, statement.IsInsert);
                                k.WriteQueryLog(text2, text, text5);
                                if (!flag3)
                                {
                                    k.WriteErrorLog(text2, text, AppHelpers.LastError);
                                    k.Flush();
                                    if (flag)
                                    {
                                        saveForLater = true;
                                        break;
                                    }

                                    AppHelpers.ShowOrDeferMessage("", true);
                                    stopped = true;
                                    break;
                                }
                            }

                            // A successfully run or skipped statement is always at index 1, right
                            // after the current marker, so it is removed there.
                            pendingQueries.RemoveAt(1);
                            restart = true;
                            break;
                        }
                    }
                }

                // The cache file is deleted only when the whole queue was processed, or discarded,
                // with no deferral or stop.
                if (!saveForLater && !stopped)
                {
                    AppHelpers.DeleteFileIfExists(cacheFilePath);
                }
            }

            if (saveForLater)
            {
                AppHelpers.LogToTimeline("No hay conección. Se intentarán actualizar los registros más tarde.");
                SaveCache();
            }

            k.Flush();
            if (dbConnection != null)
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Appends to the end of the queue, which is the last place FlushPending reaches.
        /// </summary>
        internal static void Enqueue(string value, bool bx)
        {
            pendingQueries.Add(new InsertStatementBuilder(value, bx));
        }

        internal static void Enqueue(InsertStatementBuilder statement)
        {
            pendingQueries.Add(statement);
        }

        /// <summary>
        /// Removes k entries from the front; List.RemoveAt throws if fewer than k remain.
        /// </summary>
        internal static void DropFirst(int k)
        {
            for (var i = 1; i <= k; i++)
            {
                pendingQueries.RemoveAt(0);
            }
        }
    }
}
