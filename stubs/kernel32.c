/* Stand-in for Windows' kernel32.dll: GetTickCount, the milliseconds since the system started. */
#include <time.h>

unsigned int GetTickCount(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (unsigned int)(ts.tv_sec * 1000ULL + ts.tv_nsec / 1000000ULL);
}
