/* Stand-in for prnReports.dll, the report printer of the host accounting system: ImprimirRPT prints a report format
   for the records a filter selects, to a printer or the screen. This stand-in has no report formats to draw: it
   records each job it is given (format, printer, device, copies, the filter, whether it is a generated report) as a
   line of prnReports.txt in the folder of the printer journals, FISCAL_JOURNAL_DIR (default ./FiscalJournal). The
   connection string is not written. It returns 0 when the job was recorded and -1 when it could not be. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <sys/stat.h>

static const char *text(const char *value) { return value ? value : ""; }

int ImprimirRPT(const char *connection, const char *isGenRep, const char *formatName, const char *printer,
                const char *copies, const char *fieldNames, const char *fieldValues, const char *operators,
                const char *device)
{
    const char *folder = getenv("FISCAL_JOURNAL_DIR");
    char path[4096], stamp[32];
    time_t now = time(NULL);
    FILE *journal;

    if (!folder || !*folder) folder = "FiscalJournal";
    mkdir(folder, 0777);
    snprintf(path, sizeof path, "%s/prnReports.txt", folder);
    journal = fopen(path, "a");
    if (!journal) return -1;
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(journal, "%s  REPORT %s TO %s %s COPIES %s FILTER %s %s %s GENREP %s\n", stamp, text(formatName),
            text(device), text(printer), text(copies), text(fieldNames), text(operators), text(fieldValues),
            text(isGenRep));
    fclose(journal);
    return 0;
}
