/* Stand-in for Windows' kernel32/user32 as the add-in imports them (mapped by InputDialogs.dll.config):
 * the private-profile (INI) functions working on a real file, a hook table for SetWindowsHookEx and
 * friends that the host stand-in drives through StubDeliverHook/StubHookCount, and window/process
 * queries answered as Windows would for this one process. Mono passes strings as UTF-8 char*.
 * INI file names are used as given: a relative name is relative to the current directory (Windows
 * would look in the Windows directory). Section and key names match case-insensitively. */
#include <ctype.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* ---- INI files ---- */

typedef struct { char **line; int n; } Ini;

static void ini_load(Ini *ini, const char *file)
{
    FILE *f = fopen(file, "rb");
    char buf[8192];
    ini->line = NULL; ini->n = 0;
    if (!f) return;
    while (fgets(buf, sizeof buf, f)) {
        size_t len = strcspn(buf, "\r\n");
        buf[len] = 0;
        ini->line = realloc(ini->line, (ini->n + 1) * sizeof *ini->line);
        ini->line[ini->n++] = strdup(buf);
    }
    fclose(f);
}

static void ini_free(Ini *ini) { while (ini->n) free(ini->line[--ini->n]); free(ini->line); }

/* Copies s[0..len) into out with surrounding blanks removed. */
static void trim_copy(char *out, size_t cap, const char *s, size_t len)
{
    while (len && isspace((unsigned char)*s)) s++, len--;
    while (len && isspace((unsigned char)s[len - 1])) len--;
    if (len >= cap) len = cap - 1;
    memcpy(out, s, len);
    out[len] = 0;
}

/* Section header "[name]": writes the name and returns 1. */
static int is_section(const char *l, char *name, size_t cap)
{
    while (isspace((unsigned char)*l)) l++;
    if (*l != '[') return 0;
    const char *end = strchr(l, ']');
    trim_copy(name, cap, l + 1, end ? (size_t)(end - l - 1) : strlen(l + 1));
    return 1;
}

/* "key=value" line (not a comment): writes the key and returns the value start, else NULL. */
static const char *is_key(const char *l, char *key, size_t cap)
{
    const char *eq = strchr(l, '=');
    const char *p = l;
    while (isspace((unsigned char)*p)) p++;
    if (!eq || *p == ';' || *p == '#' || *p == '[') return NULL;
    trim_copy(key, cap, l, eq - l);
    return eq + 1;
}

/* Index of the header of the section, or -1. */
static int find_section(const Ini *ini, const char *section)
{
    char name[1024];
    for (int i = 0; i < ini->n; i++)
        if (is_section(ini->line[i], name, sizeof name) && !strcasecmp(name, section)) return i;
    return -1;
}

/* End (exclusive) of the section whose header is at s. */
static int section_end(const Ini *ini, int s)
{
    char name[1024];
    int i = s + 1;
    while (i < ini->n && !is_section(ini->line[i], name, sizeof name)) i++;
    return i;
}

/* Index of the key's line in the section at s, or -1; *value gets its value start. */
static int find_key(const Ini *ini, int s, const char *key, const char **value)
{
    char name[1024];
    for (int i = s + 1, e = section_end(ini, s); i < e; i++)
        if ((*value = is_key(ini->line[i], name, sizeof name)) && !strcasecmp(name, key)) return i;
    return -1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    char val[8192];
    const char *v = NULL;
    Ini ini;
    if (!buf || size <= 0) return 0;
    ini_load(&ini, file ? file : "");
    int s = section ? find_section(&ini, section) : -1;
    if (s >= 0 && key && find_key(&ini, s, key, &v) >= 0) trim_copy(val, sizeof val, v, strlen(v));
    else trim_copy(val, sizeof val, def ? def : "", def ? strlen(def) : 0);
    ini_free(&ini);
    int len = (int)strlen(val);
    if (len > size - 1) {                 /* truncate, without splitting a UTF-8 sequence */
        len = size - 1;
        while (len > 0 && ((unsigned char)val[len] & 0xC0) == 0x80) len--;
    }
    memcpy(buf, val, len);
    buf[len] = 0;
    return len;
}

/* Missing key or empty value gives def; otherwise the value's leading decimal integer (0 if none). */
int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char val[64];
    if (GetPrivateProfileString(section, key, "", val, sizeof val, file) == 0) return def;
    return (int)strtol(val, NULL, 10);
}

/* Section names, each ended by a NUL, then one more NUL; returns their length without the last. */
int GetPrivateProfileSectionNames(char *buf, int size, const char *file)
{
    char name[1024];
    int len = 0;
    Ini ini;
    if (!buf || size < 2) return 0;
    ini_load(&ini, file ? file : "");
    for (int i = 0; i < ini.n; i++)
        if (is_section(ini.line[i], name, sizeof name) && len + (int)strlen(name) + 2 <= size)
            len += (int)strlen(strcpy(buf + len, name)) + 1;
    ini_free(&ini);
    buf[len] = 0;
    return len;
}

/* value NULL deletes the key, key NULL the section; section NULL too only flushes Windows' cache of
 * the file, which is not kept here. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    Ini ini;
    const char *v;
    int skip_from = -1, skip_to = -1, replace = -1, insert_at = -1, append = 0;
    if (!file) return 0;
    if (!section) return 1;
    ini_load(&ini, file);
    int s = find_section(&ini, section);
    if (!key) {
        if (s >= 0) skip_from = s, skip_to = section_end(&ini, s);
    } else if (!value) {
        int k = s >= 0 ? find_key(&ini, s, key, &v) : -1;
        if (k >= 0) skip_from = k, skip_to = k + 1;
    } else if (s < 0) {
        append = 1;
    } else if ((replace = find_key(&ini, s, key, &v)) < 0) {
        insert_at = section_end(&ini, s);  /* after the section's last non-blank line */
        while (insert_at > s + 1 && ini.line[insert_at - 1][strspn(ini.line[insert_at - 1], " \t")] == 0)
            insert_at--;
    }
    if (skip_from < 0 && replace < 0 && insert_at < 0 && !append) { ini_free(&ini); return 1; }
    FILE *f = fopen(file, "w");
    if (!f) { ini_free(&ini); return 0; }
    for (int i = 0; i <= ini.n; i++) {
        if (i == insert_at) fprintf(f, "%s=%s\n", key, value);
        if (i == ini.n) break;
        if (i >= skip_from && i < skip_to) continue;
        if (i == replace) { char k[1024]; is_key(ini.line[i], k, sizeof k); fprintf(f, "%s=%s\n", k, value); }
        else fprintf(f, "%s\n", ini.line[i]);
    }
    if (append) fprintf(f, "%s[%s]\n%s=%s\n", ini.n ? "\n" : "", section, key, value);
    ini_free(&ini);
    return fclose(f) == 0;
}

/* ---- Hooks ---- */

typedef int (*HOOKPROC)(int nCode, int wParam, void *lParam);
typedef struct { int handle, id; HOOKPROC proc; } Hook;

#define MAX_HOOKS 64
static Hook hooks[MAX_HOOKS];
static int next_handle = 0x1000;           /* handles only grow, so a larger handle is newer */
static pthread_mutex_t hook_lock = PTHREAD_MUTEX_INITIALIZER;

/* Newest hook of id whose handle is below `below`, or NULL (copied out under the lock). */
static HOOKPROC newest(int id, int below)
{
    HOOKPROC p = NULL;
    int best = 0;
    pthread_mutex_lock(&hook_lock);
    for (int i = 0; i < MAX_HOOKS; i++)
        if (hooks[i].handle && hooks[i].id == id && hooks[i].handle < below && hooks[i].handle > best)
            best = hooks[i].handle, p = hooks[i].proc;
    pthread_mutex_unlock(&hook_lock);
    return p;
}

int SetWindowsHookEx(int idHook, HOOKPROC fn, void *hInstance, int threadId)
{
    int h = 0;
    (void)hInstance; (void)threadId;
    if (!fn) return 0;
    pthread_mutex_lock(&hook_lock);
    for (int i = 0; i < MAX_HOOKS && !h; i++)
        if (!hooks[i].handle) hooks[i] = (Hook){ h = next_handle++, idHook, fn };
    pthread_mutex_unlock(&hook_lock);
    return h;
}

int UnhookWindowsHookEx(int hhk)
{
    int found = 0;
    pthread_mutex_lock(&hook_lock);
    for (int i = 0; i < MAX_HOOKS; i++)
        if (hhk && hooks[i].handle == hhk) hooks[i].handle = 0, found = 1;
    pthread_mutex_unlock(&hook_lock);
    return found;
}

int CallNextHookEx(int hhk, int nCode, int wParam, void *lParam)
{
    int id = -1;
    pthread_mutex_lock(&hook_lock);
    for (int i = 0; i < MAX_HOOKS; i++)
        if (hhk && hooks[i].handle == hhk) id = hooks[i].id;
    pthread_mutex_unlock(&hook_lock);
    HOOKPROC p = id == -1 ? NULL : newest(id, hhk);
    return p ? p(nCode, wParam, lParam) : 0;
}

/* Host stand-in entry: Windows calls the most recently installed hook first, with nCode 0. */
int StubDeliverHook(int idHook, int wParam, void *lParam)
{
    HOOKPROC p = newest(idHook, 0x7fffffff);
    return p ? p(0, wParam, lParam) : 0;
}

int StubHookCount(int idHook)
{
    int n = 0;
    pthread_mutex_lock(&hook_lock);
    for (int i = 0; i < MAX_HOOKS; i++)
        if (hooks[i].handle && hooks[i].id == idHook) n++;
    pthread_mutex_unlock(&hook_lock);
    return n;
}

/* ---- Windows and the process ---- */

#define MAIN_WINDOW ((void *)0x10010)      /* stands for this process's main window */

void *GetModuleHandle(const char *name) { (void)name; return (void *)0x400000; }
int GetDoubleClickTime(void) { return 500; }
void *GetForegroundWindow(void) { return MAIN_WINDOW; }
int EnableWindow(void *hwnd, int enable) { (void)hwnd; (void)enable; return 0; }
void *GetCurrentProcess(void) { return (void *)-1; }

int GetWindowThreadProcessId(void *hwnd, int *processId)
{
    int known = hwnd == MAIN_WINDOW;
    if (processId) *processId = known ? (int)getpid() : 0;
    return known ? (int)getpid() : 0;      /* main thread id equals the pid on Linux */
}

int TerminateProcess(void *process, int exitCode)
{
    if (process != (void *)-1) return 0;
    fflush(NULL);
    _exit(exitCode);
}
