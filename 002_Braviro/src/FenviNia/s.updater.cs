/*
 * Keeps a local info file in step with a copy stored in the database. The constructor compares the
 * database's stamp for the file with the stamp last saved in configuration, exports the file when
 * they differ or when Info\Braviro<name>.info is missing, and then always loads the records from
 * the local file. SaveDownloadInfo saves the records, uploads them and stores the returned stamp.
 * Because it stores that stamp, the next construction sees a matching stamp and skips the export.
 */
using System.IO;

namespace FenviNia
{
    class InfoSynchronizer
    {
        internal const string LastDownloadInfoKey = "lastDownloadInfo";
        private string infoName;
        private string fileName;

        private RecordFileBase records;

        internal InfoSynchronizer(RecordFileBase _me, string name)
        {
            infoName = name;
            fileName = "Braviro" + infoName;
            records = _me;
            string lastDownload = Norletia.MainForm.ReadConfigValue("lastDownloadInfo" + infoName);
            AppHelpers.UseLogForConnectionErrors = true;
            System.Data.Common.DbConnection connection = AppHelpers.GetSqlConnection();
            // Without a connection no sync happens and whatever local file exists is loaded.
            if (connection != null)
            {
                string stamp = Norletia.AppStorage.LoadFile(connection, fileName);
                if (stamp != lastDownload || !System.IO.File.Exists(@"Info\" + fileName + ".info"))
                {
                    Norletia.AppStorage.ExportFile(connection, fileName);
                    Norletia.MainForm.WriteConfigPair("lastDownloadInfo" + infoName, stamp);
                    Norletia.MainForm.ActivateLicense(AppHelpers.PrimaryCode);
                }
                connection.Close();
            }
            records.LoadFile(fileName);
        }

        internal void SaveDownloadInfo()
        {
            records.Save();
            System.Data.Common.DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection != null)
            {
                // The value returned by the upload becomes the new stamp in configuration.
                Norletia.MainForm.WriteConfigPair("lastDownloadInfo" + infoName, Norletia.AppStorage.UploadFile(connection, fileName));
                Norletia.MainForm.ActivateLicense(AppHelpers.PrimaryCode);
                connection.Close();
            }
            else
            {
                AppHelpers.ShowOrDeferMessage("", true);
            }
            // Every name except "ZoneRest" also gets the second message call.
            if (infoName != "ZoneRest")
            {
                AppHelpers.ShowOrDeferMessage("", false);
            }
        }
    }

    class ServiceHandle
    {
        public ServiceHandle()
        {
        }
    }
}
