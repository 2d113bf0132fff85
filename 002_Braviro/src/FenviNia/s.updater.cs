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
            CommonHelpers.UseLogForConnectionErrors = true;
            System.Data.Common.DbConnection connection = CommonHelpers.ConnectToDefault();
            if (connection != null)
            {
                string stamp = Norletia.AppStorage.LoadFile(connection, fileName);
                if (stamp != lastDownload || !System.IO.File.Exists(@"Info\" + fileName + ".info"))
                {
                    Norletia.AppStorage.ExportFile(connection, fileName);
                    Norletia.MainForm.WriteConfigPair("lastDownloadInfo" + infoName, stamp);
                    Norletia.MainForm.ActivateLicense(CommonHelpers.DatabaseCode);
                }
                connection.Close();
            }
            records.LoadFile(fileName);
        }

        internal void SaveDownloadInfo()
        {
            records.Save();
            System.Data.Common.DbConnection connection = CommonHelpers.ConnectToDefault();
            if (connection != null)
            {
                Norletia.MainForm.WriteConfigPair("lastDownloadInfo" + infoName, Norletia.AppStorage.UploadFile(connection, fileName));
                Norletia.MainForm.ActivateLicense(CommonHelpers.DatabaseCode);
                connection.Close();
            }
            else
            {
                CommonHelpers.ShowOrQueueMessage("", true);
            }
            if (infoName != "ZoneRest")
            {
                CommonHelpers.ShowOrQueueMessage("", false);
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
