/*
 * Stand-in for Windows' advapi32.dll, for the programs running under Mono (which loads it as libadvapi32.so).
 * Only the three calls MonitorRegistry makes: RegOpenKeyEx opens a key of Mono's registry store (a folder a key,
 * names lower-cased: ~/.mono/registry/CurrentUser, /etc/mono/registry/LocalMachine, ...), RegNotifyChangeKeyValue
 * watches that folder (and the folders below it when asked) with inotify and, on the first change, sets the event
 * it was handed through Mono's embedding API, RegCloseKey ends the watches of the key.
 */
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <limits.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/inotify.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define KEY_MAGIC 0x5245474bu

#define WATCH_MASK (IN_CREATE | IN_DELETE | IN_MOVED_FROM | IN_MOVED_TO | IN_CLOSE_WRITE | IN_DELETE_SELF)

typedef struct {
    unsigned magic;
    char path[PATH_MAX];
    int stop[2]; /* RegCloseKey closes the write end, which wakes every watch of the key */
} reg_key;

typedef struct {
    int inotify;
    int stop;
    void *event;
} reg_watch;

static const char *hive_folder(uintptr_t hive)
{
    switch ((uint32_t)hive) {
    case 0x80000000u: return "ClassesRoot";
    case 0x80000001u: return "CurrentUser";
    case 0x80000002u: return "LocalMachine";
    case 0x80000003u: return "Users";
    case 0x80000005u: return "CurrentConfig";
    }
    return NULL;
}

/* Mono keeps the current user's keys under $HOME/.mono/registry, the others under MONO_REGISTRY_PATH
   or /etc/mono/registry. */
static int key_path(uintptr_t hive, const char *sub_key, char *path)
{
    const char *folder = hive_folder(hive);
    const char *store = getenv("MONO_REGISTRY_PATH");
    char *p;
    int n;

    if (folder == NULL)
        return -1;
    if ((uint32_t)hive == 0x80000001u)
        n = snprintf(path, PATH_MAX, "%s/.mono/registry/%s", getenv("HOME") ? getenv("HOME") : "", folder);
    else
        n = snprintf(path, PATH_MAX, "%s/%s", store ? store : "/etc/mono/registry", folder);
    if (sub_key != NULL && *sub_key != '\0')
        n += snprintf(path + n, PATH_MAX - n, "/%s", sub_key);
    if (n >= PATH_MAX)
        return -1;
    for (p = path + strlen(path) - (sub_key ? strlen(sub_key) : 0); *p; p++)
        *p = *p == '\\' ? '/' : tolower((unsigned char)*p);
    return 0;
}

int RegOpenKeyEx(uintptr_t hKey, const char *subKey, unsigned options, int desired, reg_key **result)
{
    struct stat st;
    reg_key *key;

    (void)options;
    (void)desired;
    *result = NULL;
    key = calloc(1, sizeof(reg_key));
    if (key == NULL)
        return ERROR_FILE_NOT_FOUND;
    if (key_path(hKey, subKey, key->path) != 0 || stat(key->path, &st) != 0 || !S_ISDIR(st.st_mode)
        || pipe(key->stop) != 0) {
        free(key);
        return ERROR_FILE_NOT_FOUND;
    }
    key->magic = KEY_MAGIC;
    *result = key;
    return ERROR_SUCCESS;
}

static void watch_folder(int inotify, const char *path, int sub_tree)
{
    DIR *dir;
    struct dirent *entry;
    char child[PATH_MAX];

    inotify_add_watch(inotify, path, WATCH_MASK);
    if (!sub_tree || (dir = opendir(path)) == NULL)
        return;
    while ((entry = readdir(dir)) != NULL) {
        if (entry->d_type == DT_DIR && strcmp(entry->d_name, ".") != 0 && strcmp(entry->d_name, "..") != 0
            && snprintf(child, PATH_MAX, "%s/%s", path, entry->d_name) < PATH_MAX)
            watch_folder(inotify, child, sub_tree);
    }
    closedir(dir);
}

/* Sets a Mono event from this native thread: attach it to the runtime, then call
   System.Threading.NativeEventCalls.SetEvent_internal(IntPtr), which EventWaitHandle.Set uses. */
static void set_mono_event(void *event)
{
    void *(*get_root_domain)(void) = dlsym(RTLD_DEFAULT, "mono_get_root_domain");
    void *(*thread_attach)(void *) = dlsym(RTLD_DEFAULT, "mono_thread_attach");
    void (*thread_detach)(void *) = dlsym(RTLD_DEFAULT, "mono_thread_detach");
    void *(*get_corlib)(void) = dlsym(RTLD_DEFAULT, "mono_get_corlib");
    void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    void *(*runtime_invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    void *thread, *klass, *method, *exc = NULL;
    void *args[1];

    if (!get_root_domain || !thread_attach || !thread_detach || !get_corlib || !class_from_name
        || !method_from_name || !runtime_invoke) {
        fprintf(stderr, "advapi32 stand-in: not running under Mono, no event set\n");
        return;
    }
    thread = thread_attach(get_root_domain());
    klass = class_from_name(get_corlib(), "System.Threading", "NativeEventCalls");
    method = klass ? method_from_name(klass, "SetEvent_internal", 1) : NULL;
    if (method != NULL) {
        args[0] = &event;
        runtime_invoke(method, NULL, args, &exc);
    }
    thread_detach(thread);
}

static void *watch_thread(void *arg)
{
    reg_watch *watch = arg;
    struct pollfd fds[2] = { { watch->inotify, POLLIN, 0 }, { watch->stop, POLLIN, 0 } };

    while (poll(fds, 2, -1) < 0)
        ;
    if ((fds[0].revents & POLLIN) && !(fds[1].revents & (POLLIN | POLLHUP)))
        set_mono_event(watch->event);
    close(watch->inotify);
    close(watch->stop);
    free(watch);
    return NULL;
}

int RegNotifyChangeKeyValue(reg_key *hKey, int watchSubTree, int notifyFilter, void *hEvent, int asynchronous)
{
    reg_watch *watch;
    pthread_t thread;

    (void)notifyFilter;
    (void)asynchronous;
    if (hKey == NULL || hKey->magic != KEY_MAGIC)
        return ERROR_INVALID_HANDLE;
    watch = calloc(1, sizeof(reg_watch));
    if (watch == NULL)
        return ERROR_INVALID_HANDLE;
    watch->event = hEvent;
    watch->inotify = inotify_init1(IN_CLOEXEC);
    watch->stop = dup(hKey->stop[0]);
    watch_folder(watch->inotify, hKey->path, watchSubTree);
    if (pthread_create(&thread, NULL, watch_thread, watch) != 0) {
        close(watch->inotify);
        close(watch->stop);
        free(watch);
        return ERROR_INVALID_HANDLE;
    }
    pthread_detach(thread);
    return ERROR_SUCCESS;
}

int RegCloseKey(reg_key *hKey)
{
    if (hKey == NULL || hKey->magic != KEY_MAGIC)
        return ERROR_INVALID_HANDLE;
    hKey->magic = 0;
    close(hKey->stop[1]);
    close(hKey->stop[0]);
    free(hKey);
    return ERROR_SUCCESS;
}
