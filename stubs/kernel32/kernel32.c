/* Stand-in for Windows' kernel32 GlobalMemoryStatus, the one kernel32 entry SystemBase calls (CheckSystem),
 * mapped for SystemBase.dll by SystemBase.dll.config. Fills the 32-bit MEMORYSTATUS layout CheckSystem
 * declares (MEMORY_INFO) from /proc/meminfo: physical = MemTotal/MemAvailable; page file = the commit
 * limit as on Windows, RAM plus swap (MemTotal+SwapTotal, MemAvailable+SwapFree). A size of 4 GB or more
 * reads 0xFFFFFFFF, the overflow value GlobalMemoryStatus gives; a 64-bit address space always does. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>

typedef struct {
	uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

static uint32_t bytes(unsigned long long kb)
{
	return kb >= 0x400000ULL ? 0xFFFFFFFFu : (uint32_t)(kb * 1024);
}

void GlobalMemoryStatus(MEMORYSTATUS *m)
{
	unsigned long long total = 0, avail = 0, swap = 0, swapFree = 0, value;
	char line[256], key[64];
	FILE *f = fopen("/proc/meminfo", "r");
	while (f && fgets(line, sizeof line, f))
		if (sscanf(line, "%63[^:]: %llu", key, &value) == 2) {
			if (!strcmp(key, "MemTotal")) total = value;
			else if (!strcmp(key, "MemAvailable")) avail = value;
			else if (!strcmp(key, "SwapTotal")) swap = value;
			else if (!strcmp(key, "SwapFree")) swapFree = value;
		}
	if (f)
		fclose(f);
	m->dwLength = sizeof *m;
	m->dwMemoryLoad = total ? (uint32_t)(100 * (total - avail) / total) : 0;
	m->dwTotalPhys = bytes(total);
	m->dwAvailPhys = bytes(avail);
	m->dwTotalPageFile = bytes(total + swap);
	m->dwAvailPageFile = bytes(avail + swapFree);
	m->dwTotalVirtual = m->dwAvailVirtual = 0xFFFFFFFFu;
}
