/* Stand-in for Windows' kernel32 GlobalMemoryStatusEx, the one kernel32 entry SystemBase calls (CheckSystem),
 * mapped for SystemBase.dll by SystemBase.dll.config. Fills the MEMORYSTATUSEX layout CheckSystem declares
 * (MEMORY_INFO, 64-bit sizes) from /proc/meminfo: physical = MemTotal/MemAvailable; page file = the commit
 * limit as on Windows, RAM plus swap (MemTotal+SwapTotal, MemAvailable+SwapFree); virtual = the 128 TB user
 * address space of a 64-bit process, less this process's VmSize from /proc/self/status. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>

typedef struct {
	uint32_t dwLength, dwMemoryLoad;
	uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile, ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

/* The value in kB of each named line of a /proc file. */
static void readKB(const char *path, const char **names, unsigned long long *values, int count)
{
	unsigned long long value;
	char line[256], key[64];
	FILE *f = fopen(path, "r");
	while (f && fgets(line, sizeof line, f))
		if (sscanf(line, "%63[^:]: %llu", key, &value) == 2)
			for (int i = 0; i < count; i++)
				if (!strcmp(key, names[i]))
					values[i] = value;
	if (f)
		fclose(f);
}

int GlobalMemoryStatusEx(MEMORYSTATUSEX *m)
{
	const char *memNames[] = { "MemTotal", "MemAvailable", "SwapTotal", "SwapFree" }, *vmNames[] = { "VmSize" };
	unsigned long long mem[4] = { 0 }, vm[1] = { 0 };
	readKB("/proc/meminfo", memNames, mem, 4);
	readKB("/proc/self/status", vmNames, vm, 1);
	m->dwMemoryLoad = mem[0] ? (uint32_t)(100 * (mem[0] - mem[1]) / mem[0]) : 0;
	m->ullTotalPhys = mem[0] * 1024;
	m->ullAvailPhys = mem[1] * 1024;
	m->ullTotalPageFile = (mem[0] + mem[2]) * 1024;
	m->ullAvailPageFile = (mem[1] + mem[3]) * 1024;
	m->ullTotalVirtual = 1ULL << 47;
	m->ullAvailVirtual = m->ullTotalVirtual - vm[0] * 1024;
	m->ullAvailExtendedVirtual = 0;
	return 1;
}
