/* Stands in for the native iOS cloud plug-in (linked as "__Internal" in the iOS player).
   Keeps the cloud save and its time in files in the data folder ($GAME_DATA_DIR, default
   ~/.game-data, named by the engine) and answers as the real plug-in does: by a message to the
   GameObject named "ExternalPluginManager", sent through the function the engine registers
   (UnitySendMessage).
   _ReportAchievement appends "id progress" lines to achievements.txt there. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*SendMessageFn)(const char *obj, const char *method, const char *msg);
typedef char *(*DataDirFn)(void);
static SendMessageFn sendMessage;
static DataDirFn dataDir;

/* The engine's side: its UnitySendMessage and the data folder (an existing folder, malloc'ed). */
void RegisterUnityEngine(SendMessageFn send, DataDirFn dir) { sendMessage = send; dataDir = dir; }

static void UnitySendMessage(const char *method, const char *msg) {
    sendMessage("ExternalPluginManager", method, msg);
}

static const char *path(const char *name) {
    static char buf[4096];
    char *dir = dataDir();
    snprintf(buf, sizeof buf, "%s/%s", dir, name);
    free(dir);
    return buf;
}

static int writeFile(const char *name, const char *text, const char *mode) {
    FILE *f = fopen(path(name), mode);
    if (!f) return 0;
    int ok = fputs(text ? text : "", f) >= 0;
    return fclose(f) == 0 && ok;
}

/* The file's whole text, or "" when there is none; free() it. */
static char *readFile(const char *name) {
    FILE *f = fopen(path(name), "rb");
    char *text;
    long n = 0;
    if (f && fseek(f, 0, SEEK_END) == 0) n = ftell(f);
    text = malloc(n > 0 ? n + 1 : 1);
    text[0] = 0;
    if (f) {
        rewind(f);
        text[fread(text, 1, n > 0 ? n : 0, f)] = 0;
        fclose(f);
    }
    return text;
}

void SaveCloudService(const char *data, const char *time) {
    int ok = writeFile("cloud-data.txt", data, "wb") && writeFile("cloud-time.txt", time, "wb");
    UnitySendMessage("OnCloudSaveComplete", ok ? "YES" : "NO");
}

void LoadCloudService(void) {
    char *data = readFile("cloud-data.txt");
    UnitySendMessage("OnCloudLoadComplete", data);
    free(data);
}

void LoadCloudSaveTime(void) {
    char *time = readFile("cloud-time.txt");
    UnitySendMessage("OnCloudSaveTimeLoadComplete", time);
    free(time);
}

void _ReportAchievement(const char *achievementID, float progress) {
    char line[1024];
    snprintf(line, sizeof line, "%s %g\n", achievementID, progress);
    writeFile("achievements.txt", line, "ab");
}
