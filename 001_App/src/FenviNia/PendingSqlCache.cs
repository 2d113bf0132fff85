/*
 * Queues SQL statements in memory, runs them against the configured database in sets, and writes
 * whatever could not run to a text file for a later attempt. A set is a header entry starting with
 * QuerySetPrefix that names a correlative type or number, followed by its statements and an END
 * entry. ExecutePending resolves each header to a correlative and fills the VAR_ placeholders from
 * it and from related NroUnico values. It then runs and removes each statement, and finally
 * removes END and the header. MarkQuerySet and RemoveLastQuerySet edit the newest set, and
 * LoadCache and SaveCache move the queue to and from the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using App.Invoicing;

namespace FenviNia
{

    static class PendingSqlCache
    {
        // Tag para iniciar el guardado de un conjunto de QSet
        internal const string QuerySetPrefix = "START_NEW_QUERY_SET_FOR: ";

        /// <summary>
        /// Shared static queue. Entries are processed from the front, so the order of Enqueue calls
        /// is the order of execution.
        /// </summary>
        static List<QueryBuilder> pendingQueries = new List<QueryBuilder>();
        /// <summary>
        /// File under the application folder. Its first line must read TALIASQL, or LoadCache
        /// ignores its content.
        /// </summary>
        static string cacheFile = AppDomain.CurrentDomain.BaseDirectory + "Info\\Braviro.sql.cache";

        /// <summary>
        /// Each END closes one query set, so this counts the complete sets still waiting.
        /// </summary>
        internal static int CountEndMarkers()
        {
            int count = 0;
            foreach (QueryBuilder element in pendingQueries)
            {
                if (element.sqlText == "END") count++;
            }

            return count;
        }

        /// <summary>
        /// Replaces the queue only when the file exists. Lines prefixed with ***TRY*** load with
        /// isError false and all others with isError true, matching how SaveCache writes them. With
        /// a wrong first line, the queue ends up empty.
        /// </summary>
        internal static void LoadCache()
        {
            if ( File.Exists(cacheFile))
            {
                pendingQueries.Clear();

                StreamReader sr = File.OpenText(cacheFile);
                
                string nextLine;
                if ((nextLine = sr.ReadLine()) == "TALIASQL")
                {
                    while (!sr.EndOfStream)
                    {
                        bool first = false;
                        string query = sr.ReadLine();

                        // Every loaded line, headers included, has PrxNCG rewritten to PrxNotaCr
                        // before it is queued.
                        query = query.Replace("PrxNCG", "PrxNotaCr");

                        // Only a marker at the very start counts, but Replace then strips every
                        // occurrence of it from the line.
                        if(query.IndexOf("***TRY***") == 0)
                        {
                            first = true;
                            query = query.Replace("***TRY***", "");
                        }
                        QueryBuilder element = new QueryBuilder();
                        element.isError = !first;
                        element.sqlText = query;
                        pendingQueries.Add(element);
                    }
                    
                    
                }

                sr.Close();
            }
        }

        /// <summary>
        /// Overwrites the file with the current queue, one entry per line, prefixing entries whose
        /// isError is false. An entry containing a line break would come back as separate entries
        /// on reload.
        /// </summary>
        internal static void SaveCache()
        {
            StreamWriter sw = File.CreateText(cacheFile);

            sw.WriteLine("TALIASQL");
            string logLine;
            foreach (QueryBuilder element in pendingQueries)
            {
                logLine = element.sqlText;
                if(!element.isError)
                    logLine = "***TRY***" + logLine;
                sw.WriteLine(logLine);
            }

            sw.Close();

        }

        /// <summary>
        /// Gets the next correlative of the given type on its own connection, inside a transaction
        /// that is committed before returning. Returns empty text when no connection opens or any
        /// exception occurs, and every caller here treats empty text as failure.
        /// </summary>
        internal static string FetchCorrelative(string correlType)
        {
            DbTransaction sqlTransactionT = null;
            AppHelpers.SuppressConnectionErrorDialog = true;
            DbConnection connection = AppHelpers.OpenConfiguredConnection();
            if ( connection == null)
                return "";
            try
            {

                sqlTransactionT = connection.BeginTransaction();
                string correl = SqlQueries.NextCorrelative(connection, sqlTransactionT, correlType);
                sqlTransactionT.Commit();
                sqlTransactionT.Dispose();
                connection.Close();

                return correl;
            }
            catch (Exception)
            {
                if (sqlTransactionT != null)
                {
                    sqlTransactionT.Rollback();
                    sqlTransactionT.Dispose();
                }
                connection.Close();
                return "";
            }
        }


        /// <summary>
        /// Rewrites only the newest header, searching from the end, and does nothing when there is
        /// no header. With DontGenerateRowsRequested set, the header becomes DONTGENERATE, which
        /// makes ExecutePending drop the whole queue when it reaches it.
        /// </summary>
        internal static void MarkQuerySet(string correlComp)
        {

            for (int i = pendingQueries.Count - 1; i >= 0; i--)
            {
                
                if (pendingQueries[i].sqlText.IndexOf(QuerySetPrefix) >= 0)
                {
                    pendingQueries[i].sqlText = AppHelpers.DontGenerateRowsRequested ? "DONTGENERATE" : QuerySetPrefix + correlComp;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes entries from the end up to and including the newest header. For [H1, q1, END,
        /// H2, q2, q3] it removes q3, q2 and H2; with no header in the queue, it removes
        /// everything.
        /// </summary>
        internal static void RemoveLastQuerySet()
        {

            for (int i = pendingQueries.Count - 1; i >= 0; i--)
            {
                bool found = pendingQueries[i].sqlText.IndexOf(QuerySetPrefix) >= 0;
                pendingQueries.RemoveAt(i);

                if (found)
                    break;
            }
        }

        /// <summary>
        /// Works at the front of the queue: the header stays at index 0 while each statement,
        /// always at index 1, is run and removed. After each removal i is reset to -1, so the loop
        /// restarts at 0. A failure breaks out with the failing statement still queued, and waitN
        /// decides whether that failure sends the queue to the cache file or only shows a message.
        /// </summary>
        internal static void ExecutePending(GenerationLog op, bool waitN )
        {
            
            AppHelpers.SuppressConnectionErrorDialog = true;
            DbConnection sqlConnectionT = AppHelpers.OpenConfiguredConnection();
            DbTransaction sqlTransactionT;
            bool saveForLater = false;

            if (sqlConnectionT != null )
            {

                sqlTransactionT = null;
                string prxCorrel = "";
                string nroCXC = "";
                string nextCXC = "";
                string facCorrel = "";
                bool completed = true;


                op.Flush();
                // Correlatives already seen in this run. A set whose correlative repeats has its
                // statements removed without running them.
                List<string> saveDI = new List<string>();
                bool skipDupl = false;
                for (int i = 0; i < pendingQueries.Count; i++)
                {
                    String query;


                    // DONTGENERATE discards every pending entry, later sets included. It still
                    // counts as completed, so the cache file is deleted.
                    if (pendingQueries[i].sqlText == "DONTGENERATE")
                    {
                        pendingQueries.Clear();
                        break;
                    }
                    else if (pendingQueries[i].sqlText.IndexOf(QuerySetPrefix) == 0)
                    {
                        // After each statement the loop restarts at index 0 and meets this same
                        // header again. A non-empty prxCorrel means the header is already
                        // resolved, so no second correlative is fetched.
                        if (prxCorrel != "" )
                            continue;
                        //Obtiene el tag + el Referero

                        String instType = pendingQueries[i].sqlText.Replace(QuerySetPrefix, "");
                        // La prox CXC que se genera para un tipo determinado, siempre toma el correlativo global en 1
                        nroCXC = "";
                        // Cleared for each set so that the NroUnico lookups below run again for
                        // the new correlative.
                        nextCXC = "";

                        // A header text beginning with Prx asks for a fresh correlative; any other
                        // header text is taken as the correlative itself.
                        if (instType.IndexOf("Prx") == 0)
                        {
                            //Para los documentos (Nota de entr, Factura, Recibo_Abono)
                            if ((prxCorrel = FetchCorrelative(instType)) != "")
                            {
                                instType = prxCorrel;
                                // Writing the fetched number back into the header means a retry
                                // from the cache file reuses that number instead of requesting
                                // another one, as long as the number does not itself begin with
                                // Prx.
                                pendingQueries[i].sqlText = QuerySetPrefix + instType;
                            }
                            else
                            {
                                // The header stays unresolved and the queue is saved, so the whole
                                // set can be tried again later.
                                AppHelpers.AppendTimelineEntry("Error al cargar correlativos");
                                completed = false;
                                saveForLater = true;
                                break;
                            }
                        }
                        else
                            prxCorrel = instType;

                        

                        if (saveDI.IndexOf(prxCorrel) >= 0)
                        {
                            skipDupl = true;

                        }
                        else
                        {
                            skipDupl = false;
                            saveDI.Add(prxCorrel);
                        }

                    }
                    else if (pendingQueries[i].sqlText == "END")
                    {

                        // When END is reached, every statement of the set has already been
                        // removed, so END sits at index 1 and its header at 0. Removing index 1
                        // first keeps index 0 pointing at the header.
                        pendingQueries.RemoveAt(1);
                        pendingQueries.RemoveAt(0);
                        prxCorrel = "";

                        i = -1;
                    }
                    else
                    {
                        // Statements of a duplicate set skip execution and go straight to the
                        // removal below.
                        if (!skipDupl)
                        {

                            bool add = true;
                            query = pendingQueries[i].sqlText;
                            if (query.IndexOf("VAR_CORREL_ABONO") >= 0)
                            {
                                // Each statement containing VAR_CORREL_ABONO gets its own
                                // PrxRecibo correlative, fetched over a separate connection.
                                string prxDisplayNumber = FetchCorrelative("PrxRecibo");
                                if (prxDisplayNumber == "")
                                {
                                    AppHelpers.AppendTimelineEntry("Error al cargar correlativos");
                                    completed = false;
                                    saveForLater = true;
                                    break;
                                }
                                query = query.Replace("VAR_CORREL_ABONO", prxDisplayNumber);
                            }

                            // Looked up once per set; once nroCXC is filled, later statements in
                            // the same set reuse it.
                            if (query.IndexOf("VAR_CXC") >= 0 && nroCXC == "")
                            {
                                DataRow drCxcnumN = AppHelpers.GetFirstRow(sqlConnectionT, sqlTransactionT, @"SELECT s.NroUnico FROM SAACXC s WITH (NOLOCK) WHERE s.Document = " + AppHelpers.SqlQuote(prxCorrel) + " AND s.TipoCxc = '10'");
                                // A missing row with the connection still open is reported and
                                // replaced by 01. With the connection closed, the set is deferred
                                // to the cache instead.
                                if (drCxcnumN == null)
                                {

                                    /* Control de errores que pudieran surgir, muchas veces no da tiempo 
                                    // a cargarse los numbers por algún problema de internet
                                    // y, como al generar la factura, no encontraría un NroUnico
                                    // se confunden los estados de Pedidos
                                    */ 
                                    if (sqlConnectionT.State != ConnectionState.Open)
                                    {
                                        completed = false;
                                        saveForLater = true;
                                        break;
                                    }
                                    AppHelpers.ShowOrDeferMessage("", true);
                                    nroCXC = "01";
                                }
                                else
                                    nroCXC = drCxcnumN["NroUnico"].ToString();
                            }

                            // Same pattern for VAR_NEXTCXC, matched on NumeroN with TipoCxc 41,
                            // falling back to 02 without showing a message.
                            if (query.IndexOf("VAR_NEXTCXC") >= 0 && nextCXC == "")
                            {
                                DataRow drCxcnumN = AppHelpers.GetFirstRow(sqlConnectionT, sqlTransactionT, @"SELECT s.NroUnico FROM SAACXC s WITH (NOLOCK) WHERE s.NumeroN = " + AppHelpers.SqlQuote(prxCorrel) + " AND s.TipoCxc = '41'");

                                if (drCxcnumN == null)
                                {

                                    /* Control de errores que pudieran surgir, muchas veces no da tiempo 
                                    // a cargarse los numbers por algún problema de internet
                                    // y, como al generar la factura, no encontraría un NroUnico
                                    // se confunden los estados de Pedidos
                                    */
                                    if (sqlConnectionT.State != ConnectionState.Open)
                                    {
                                        completed = false;
                                        saveForLater = true;
                                        break;
                                    }
                                    
                                    nextCXC = "02";
                                }
                                else
                                    nextCXC = drCxcnumN["NroUnico"].ToString();

                            }



                            // VAR_CORREL_ABONO must already be replaced above, because VAR_CORREL
                            // is a prefix of it. Otherwise, with prxCorrel 123, VAR_CORREL_ABONO
                            // would become 123_ABONO.
                            query = query.Replace("VAR_CORREL", prxCorrel)
                                        .Replace("VAR_CXC", nroCXC ?? "")
                                        .Replace("VAR_NEXTCXC", nextCXC ?? "");


                            // The entry's isError flag is passed through to the executor.
                            // facCorrel stays empty throughout this method, so the log receives
                            // empty text for it.
                            add = AppHelpers.ExecuteCommandWithRetry(sqlConnectionT, sqlTransactionT, query, pendingQueries[i].isError);
                            op.LogStatement(facCorrel, prxCorrel, query);
                            if (!add)
                            {
                                op.LogFailure(facCorrel, prxCorrel, AppHelpers.LastSqlError);
                                op.Flush();
                                completed = false;

                                // Without waitN the queue stays in memory only, and because
                                // completed is false the cache file is left as it was.
                                if (waitN)
                                    saveForLater = true;
                                else
                                    AppHelpers.ShowOrDeferMessage("", true);
                                break;
                            }
                        }
                        

                        // The statement just handled is at index 1. Removing it and restarting
                        // keeps the header at index 0 for the next statement.
                        pendingQueries.RemoveAt(1);
                        i = -1;

                    }


                }

                // Only a run that ended with no failure deletes the cache file.
                if (completed)
                    AppHelpers.DeleteFileIfExists(cacheFile);
            }
            else
                saveForLater = true;

            // Also reached when no connection could be opened; in that case the whole queue is
            // written out as it stands.
            if (saveForLater)
            {
                AppHelpers.AppendTimelineEntry("No hay conección. Se intentarán actualizar los registros más tarde.");
                SaveCache();
            }

            op.Flush();

            if (sqlConnectionT != null)
                sqlConnectionT.Close();
        }

        /// <summary>
        /// Appends to the end of the queue. A false flag is saved with the ***TRY*** marker and is
        /// handed to ExecuteCommandWithRetry when the statement runs.
        /// </summary>
        internal static void Enqueue(string query, bool isError)
        {
            pendingQueries.Add(new QueryBuilder(query, isError));
        }

        internal static void Enqueue(QueryBuilder element)
        {
            pendingQueries.Add(element);
        }

        /// <summary>
        /// Removes the first count entries. List.RemoveAt throws ArgumentOutOfRangeException once
        /// count exceeds the entries left, after removing the ones it could.
        /// </summary>
        internal static void DequeueCount(int count)
        {
            for (int i = 1; i <= count; i++)
                pendingQueries.RemoveAt(0);
        }

    }
}
