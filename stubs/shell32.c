/*
 * Stand-in for Windows' shell32.dll, for the programs running under Mono (which loads it as libShell32.so).
 * ExtractIcon answers that the file holds no icon: no file here carries Windows icon resources, and the
 * callers then use their blank icon.
 */
#include <stddef.h>

void *ExtractIcon(void *instance, const void *fileName, unsigned index)
{
    (void)instance;
    (void)fileName;
    (void)index;
    return NULL;
}
