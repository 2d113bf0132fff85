/* Stand-in for Confx.dll, the native library the POS and the kitchen monitor read their settings through
   (Norletia.MainForm's imports), format money and text with (Iris.ReportService, 001 Iris.NativeConfig), and
   keep the station's licence record in. Only the functions the code calls are here, each under its method name.

   Settings: a file of key=value lines, Confx.settings beside this library (the program's folder), or the file
   named by the environment variable CONFX_SETTINGS, read again on every load. Writes change the settings in
   memory; ActivateLicense saves them to the file and ReloadConfig reads the file again, dropping unsaved changes,
   as the program's callers expect (they save after writing, and the back button of the configuration reloads).

   Licence record: only what the program itself writes. SetConfigFlag stores the activated database (and the day
   it was stored), ActivateLicense and WriteConfigValue the database code. No key is made or accepted beyond that
   record: on a fresh station GetConfigFileName, GetLicenseKey and GetConfigVersion answer "", CheckConnection and
   CheckConfigFlag false, and GetConfigPath, the licence's expiry, 0001-01-01.

   Marshaling under Mono (Linux x64): BStr arguments are UTF-16 text whose byte length is the 4-byte int before
   it; LPStr results are UTF-8 in malloc'd memory, freed by the caller; decimal by value is System.Decimal's
   16 bytes (flags, hi, lo, mid); Norletia.NorletiaCur passes a pointer to the amount * 10000 as a 64-bit int;
   bool results are 4-byte ints. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* ---- text ---- */

/* A BStr as malloc'd UTF-8 ("" for null). */
static char *from_bstr(const uint16_t *s)
{
    uint32_t n = s ? ((const uint32_t *)s)[-1] / 2 : 0;
    char *out = malloc((size_t)n * 3 + 1), *o = out;
    for (uint32_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F)); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
    }
    *o = 0;
    return out;
}

/* Byte offset of the character at index n (or the end) of UTF-8 text, and the text's length in characters. */
static size_t char_offset(const char *s, int n)
{
    size_t i = 0;
    for (; s[i] && n > 0; n--)
        for (i++; ((unsigned char)s[i] & 0xC0) == 0x80; i++);
    return i;
}

static int char_count(const char *s)
{
    int n = 0;
    for (; *s; s++) n += ((unsigned char)*s & 0xC0) != 0x80;
    return n;
}

/* The text followed (or preceded, when left) by pad up to width characters. Takes ownership of text. */
static char *pad(char *text, int width, const char *fill, int left)
{
    int missing = width - char_count(text);
    if (missing <= 0) return text;
    size_t fl = strlen(fill), tl = strlen(text);
    char *out = malloc(tl + (size_t)missing * fl + 1), *o = out;
    if (!left) { memcpy(o, text, tl); o += tl; }
    for (int i = 0; i < missing; i++) { memcpy(o, fill, fl); o += fl; }
    if (left) { memcpy(o, text, tl); o += tl; }
    *o = 0;
    free(text);
    return out;
}

/* The first width characters of the text. Takes ownership of text. */
static char *truncate_to(char *text, int width)
{
    text[char_offset(text, width < 0 ? 0 : width)] = 0;
    return text;
}

/* ---- settings store ---- */

typedef struct { char *key, *value; } entry;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static entry *entries;
static int count, capacity, loaded;
static char *station_db, *station_date, *station_code; /* the licence record (SetConfigFlag, ActivateLicense) */

static char *settings_path(void)
{
    const char *env = getenv("CONFX_SETTINGS");
    if (env && *env) return strdup(env);
    Dl_info info;
    const char *lib = dladdr((void *)settings_path, &info) && info.dli_fname ? info.dli_fname : "./";
    const char *slash = strrchr(lib, '/');
    int dir = slash ? (int)(slash - lib) : 1;
    char *path = malloc((size_t)dir + 32);
    sprintf(path, "%.*s/Confx.settings", dir, slash ? lib : ".");
    return path;
}

static void set_text(char **field, const char *value)
{
    free(*field);
    *field = strdup(value);
}

static entry *find(const char *key)
{
    for (int i = 0; i < count; i++)
        if (strcmp(entries[i].key, key) == 0) return &entries[i];
    return NULL;
}

static void put(const char *key, const char *value)
{
    entry *e = find(key);
    if (e) { set_text(&e->value, value); return; }
    if (count == capacity) entries = realloc(entries, sizeof(entry) * (size_t)(capacity = capacity ? capacity * 2 : 64));
    entries[count].key = strdup(key);
    entries[count++].value = strdup(value);
}

static void clear(void)
{
    for (int i = 0; i < count; i++) { free(entries[i].key); free(entries[i].value); }
    count = 0;
    set_text(&station_db, "");
    set_text(&station_date, "");
    set_text(&station_code, "");
}

/* Lines are key=value with \\, \n, \r and (in keys) \= escaped; a key starting with ! gets a leading \.
   Lines starting with ! hold the licence record. */
static void write_escaped(FILE *f, const char *s, int is_key)
{
    if (is_key && *s == '!') fputc('\\', f);
    for (; *s; s++) {
        if (*s == '\n') fputs("\\n", f);
        else if (*s == '\r') fputs("\\r", f);
        else if (*s == '\\') fputs("\\\\", f);
        else if (*s == '=' && is_key) fputs("\\=", f);
        else fputc(*s, f);
    }
}

/* Unescapes s in place, up to the first unescaped '=' when split; returns the text after that '=' (NULL if none)
   or, when not split, s. */
static char *unescape(char *s, int split)
{
    char *o = s, *rest = split ? NULL : s;
    for (; *s; s++) {
        if (split && *s == '=') { rest = s + 1; break; }
        if (*s == '\\' && s[1]) {
            s++;
            *o++ = *s == 'n' ? '\n' : *s == 'r' ? '\r' : *s;
        } else {
            *o++ = *s;
        }
    }
    *o = 0;
    return rest;
}

static void load(void)
{
    clear();
    loaded = 1;
    char *path = settings_path();
    FILE *f = fopen(path, "r");
    free(path);
    if (!f) return;
    char *line = NULL;
    size_t size = 0;
    ssize_t n;
    while ((n = getline(&line, &size, f)) > 0) {
        while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) line[--n] = 0;
        int record = line[0] == '!';
        char *key = line + record, *value = unescape(key, 1);
        if (!value) continue;
        unescape(value, 0);
        if (!record) put(key, value);
        else if (strcmp(key, "database") == 0) set_text(&station_db, value);
        else if (strcmp(key, "date") == 0) set_text(&station_date, value);
        else if (strcmp(key, "code") == 0) set_text(&station_code, value);
    }
    free(line);
    fclose(f);
}

static void ensure_loaded(void)
{
    if (!loaded) load();
}

static void save(void)
{
    char *path = settings_path(), *tmp = malloc(strlen(path) + 5);
    sprintf(tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (f) {
        fprintf(f, "!database="); write_escaped(f, station_db, 0);
        fprintf(f, "\n!date="); write_escaped(f, station_date, 0);
        fprintf(f, "\n!code="); write_escaped(f, station_code, 0);
        fputc('\n', f);
        for (int i = 0; i < count; i++) {
            write_escaped(f, entries[i].key, 1);
            fputc('=', f);
            write_escaped(f, entries[i].value, 0);
            fputc('\n', f);
        }
        if (fclose(f) == 0) rename(tmp, path);
    }
    free(tmp);
    free(path);
}

/* ---- MainForm: settings ---- */

char *ReadConfigValue(const uint16_t *key)
{
    char *k = from_bstr(key);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    entry *e = find(k);
    char *result = strdup(e ? e->value : "");
    pthread_mutex_unlock(&lock);
    free(k);
    return result;
}

void WriteConfigPair(const uint16_t *key, const uint16_t *value)
{
    char *k = from_bstr(key), *v = from_bstr(value);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    put(k, v);
    pthread_mutex_unlock(&lock);
    free(k);
    free(v);
}

void DeleteConfigValue(const uint16_t *key)
{
    char *k = from_bstr(key);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    entry *e = find(k);
    if (e) {
        free(e->key);
        free(e->value);
        *e = entries[--count];
    }
    pthread_mutex_unlock(&lock);
    free(k);
}

void ReloadConfig(void)
{
    pthread_mutex_lock(&lock);
    load();
    pthread_mutex_unlock(&lock);
}

/* Called as a thread ends (NorletiaCur.ReleaseThreadPointer); the stand-in keeps no state per thread. */
void ResetConfig(void)
{
}

/* Called after a fiscal printer's port opens (ClandesFiscalPrinter); the stand-in has nothing to set up. */
void InitializeNative(void)
{
}

/* ---- MainForm: the licence record ---- */

/* Records the database code and saves the settings and the record to the file. */
void ActivateLicense(const uint16_t *license)
{
    char *code = from_bstr(license);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    set_text(&station_code, code);
    save();
    pthread_mutex_unlock(&lock);
    free(code);
}

/* Records the database code the till works on (saved by the next ActivateLicense). */
void WriteConfigValue(const uint16_t *value)
{
    char *code = from_bstr(value);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    set_text(&station_code, code);
    pthread_mutex_unlock(&lock);
    free(code);
}

/* Records the activated database, with the day it was recorded (saved by the next ActivateLicense). */
void SetConfigFlag(const uint16_t *flag)
{
    char *db = from_bstr(flag);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    if (strcmp(db, station_db) != 0) {
        char day[16] = "";
        time_t now = time(NULL);
        if (*db) strftime(day, sizeof day, "%Y-%m-%d", localtime(&now));
        set_text(&station_date, day);
        set_text(&station_db, db);
    }
    pthread_mutex_unlock(&lock);
    free(db);
}

static char *record_field(char **field, const char *none)
{
    pthread_mutex_lock(&lock);
    ensure_loaded();
    char *result = strdup(**field ? *field : none);
    pthread_mutex_unlock(&lock);
    return result;
}

/* The activated database the till compares with its own (MainForm.ValidateLicense). */
char *GetConfigFileName(void)
{
    return record_field(&station_db, "");
}

/* The station's licence text for a licence request: the activated database recorded, if any. */
char *GetLicenseKey(const uint16_t *name, const uint16_t *code)
{
    (void)name;
    (void)code;
    return record_field(&station_db, "");
}

/* The installation's code for a licence request: the database code recorded, if any. */
char *GetConfigVersion(void)
{
    return record_field(&station_code, "");
}

/* The licence's expiry as yyyy-MM-dd: the day the activation was recorded; with none, long past. */
char *GetConfigPath(void)
{
    return record_field(&station_date, "0001-01-01");
}

/* Whether the station holds an activation record. */
int CheckConnection(void)
{
    pthread_mutex_lock(&lock);
    ensure_loaded();
    int result = *station_db != 0;
    pthread_mutex_unlock(&lock);
    return result;
}

/* Whether the given text is the station's activation record. */
int CheckConfigFlag(const uint16_t *flag)
{
    char *f = from_bstr(flag);
    pthread_mutex_lock(&lock);
    ensure_loaded();
    int result = *station_db != 0 && strcmp(f, station_db) == 0;
    pthread_mutex_unlock(&lock);
    free(f);
    return result;
}

/* ---- ReportService / NativeConfig: money ---- */

/* System.Decimal as passed by value. */
typedef struct { uint32_t flags, hi, lo, mid; } decimal_t;

static char *u128_text(unsigned __int128 v)
{
    char buf[48], *p = buf + sizeof buf - 1;
    *p = 0;
    do { *--p = (char)('0' + (int)(v % 10)); v /= 10; } while (v);
    return strdup(p);
}

/* The absolute value in units of 1/factor, rounded half away from zero, digits only. */
static char *scaled_digits(decimal_t value, unsigned factor)
{
    unsigned __int128 m = ((unsigned __int128)value.hi << 64) | ((uint64_t)value.mid << 32) | value.lo;
    unsigned scale = (value.flags >> 16) & 0xFF;
    unsigned __int128 divisor = 1;
    for (unsigned i = 0; i < scale; i++) divisor *= 10;
    m *= factor;
    unsigned __int128 q = m / divisor, r = m % divisor;
    if (r * 2 >= divisor && r != 0) q++;
    return u128_text(q);
}

/* Fiscal printer amounts: the absolute value in hundredths, rounded half away from zero, digits only
   ("12.5" gives "1250"); the callers pad it to the field width and add the sign. */
char *FormatAmount(decimal_t value)
{
    return scaled_digits(value, 100);
}

/* The same in thousandths ("1.5" gives "1500"): quantities of the fiscal printers that take three decimals. */
char *FormatAmountShort(decimal_t value)
{
    return scaled_digits(value, 1000);
}

/* An amount (NorletiaCur: value * 10000) with two decimals, '.' and no grouping, rounded half away from zero. */
static char *money(const int64_t *scaled)
{
    int64_t v = scaled ? *scaled : 0;
    uint64_t a = v < 0 ? (uint64_t)0 - (uint64_t)v : (uint64_t)v;
    uint64_t cents = a / 100 + (a % 100 >= 50);
    char buf[32];
    sprintf(buf, "%s%llu.%02llu", v < 0 && cents ? "-" : "", (unsigned long long)(cents / 100), (unsigned long long)(cents % 100));
    return strdup(buf);
}

char *FormatMoney(const int64_t *value) { return money(value); }
char *CursorToTextAlt(const int64_t *value) { return money(value); }
char *FormatCurrency(const int64_t *value) { return money(value); }

/* A quantity (NorletiaCur) with its four decimals less trailing zeros, keeping one ("2" gives "2.0", "2.5" "2.5");
   the receipt drops a ".0" itself. */
char *FormatMoneyPlain(const int64_t *value)
{
    int64_t v = value ? *value : 0;
    uint64_t a = v < 0 ? (uint64_t)0 - (uint64_t)v : (uint64_t)v;
    char buf[32];
    int n = sprintf(buf, "%s%llu.%04llu", v < 0 ? "-" : "", (unsigned long long)(a / 10000), (unsigned long long)(a % 10000));
    while (buf[n - 1] == '0' && buf[n - 2] != '.') buf[--n] = 0;
    return strdup(buf);
}

/* ---- ReportService / NativeConfig: text ---- */

/* The text padded on the right with the first character of padChar (a space if empty) to newsize; a "0" fill goes
   before the text, as leading zeros of a number. */
char *PadText(const uint16_t *value, int newsize, const uint16_t *padChar)
{
    char *fill = from_bstr(padChar);
    fill[char_offset(fill, 1)] = 0;
    char *result = pad(from_bstr(value), newsize, *fill ? fill : " ", strcmp(fill, "0") == 0);
    free(fill);
    return result;
}

/* The text padded on the left with spaces to newsize (amounts aligned right in a printer column). */
char *PadLeftText(const uint16_t *value, int newsize)
{
    return pad(from_bstr(value), newsize, " ", 1);
}

/* A number or document number with leading zeros to newsize characters (ResizeText's work). */
char *PadRightText(const uint16_t *value, int newsize)
{
    return pad(from_bstr(value), newsize, "0", 1);
}

/* The number with leading zeros to newsize digits ("7", 2 gives "07"). */
char *FormatNumber(int value, int newsize)
{
    char buf[48];
    snprintf(buf, sizeof buf, "%0*d", newsize < 0 ? 0 : newsize > 40 ? 40 : newsize, value);
    return strdup(buf);
}

/* The first newsize characters of the text. */
char *FitText(const uint16_t *value, int newsize)
{
    return truncate_to(from_bstr(value), newsize);
}

char *CenterText(const uint16_t *value, int newsize)
{
    return truncate_to(from_bstr(value), newsize);
}

/* A document number with leading zeros to newsize characters (the length of the database's correlatives). */
char *ResizeText(const uint16_t *value, int newsize)
{
    return pad(from_bstr(value), newsize, "0", 1);
}
