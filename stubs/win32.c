/* Stand-in for the Windows and Direct3D functions that the launcher calls (KERNEL32, USER32,
 * SHELL32, d3d12 and d3d11 in Module1's DllImports): one Linux library that Mono loads in their
 * place through the <dllmap> entries of uBenchmark.exe.config. Each does its work on Linux:
 * processes are started, waited for and ended for real, the shell prints the file it is asked to
 * open, the documents folder is the user's. There is no GPU and no display adapter here: Direct3D
 * answers as a DirectX 12 adapter and the display reports a few usual modes. */
#define _GNU_SOURCE
#include <errno.h>
#include <signal.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <time.h>

extern char **environ;

#define WAIT_TIMEOUT 258u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu

typedef struct {
	void *hProcess;
	void *hThread;
	uint32_t dwProcessId;
	uint32_t dwThreadId;
} PROCESS_INFORMATION;

typedef struct {
	uint16_t dmDeviceName[32];
	uint16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
	uint32_t dmFields;
	int32_t dmPositionX, dmPositionY;
	uint32_t dmDisplayOrientation, dmDisplayFixedOutput;
	int16_t dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
	uint16_t dmFormName[32];
	uint16_t dmLogPixels;
	uint32_t dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
	uint32_t dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODEW;

/* a process handle: the child's pid, and whether it has been seen to end */
typedef struct {
	pid_t pid;
	int ended;
} process_handle;

static void sleep_ms(uint32_t ms) {
	struct timespec t = { ms / 1000, (long)(ms % 1000) * 1000000L };
	while (nanosleep(&t, &t) != 0 && errno == EINTR) {
	}
}

void Sleep(uint32_t ms) {
	sleep_ms(ms);
}

/* Splits a command line as Windows programs do: blanks part the arguments, double quotes group.
 * The arguments are written into out, from argv[first] on. */
static char **split_command_line(const char *line, char *out, int first) {
	char **argv = calloc(strlen(line) + 2 + first, sizeof(char *));
	int argc = first, quoted = 0;
	const char *p = line;
	while (*p) {
		while (*p == ' ' || *p == '\t')
			p++;
		if (!*p)
			break;
		argv[argc++] = out;
		for (; *p && (quoted || (*p != ' ' && *p != '\t')); p++) {
			if (*p == '"')
				quoted = !quoted;
			else
				*out++ = *p;
		}
		*out++ = 0;
	}
	return argv;
}

/* Starts the program; a .NET program (a PE file, "MZ") runs through mono, as Mono itself does. */
int32_t CreateProcessA(const char *application, char *command_line, void *process_attributes, void *thread_attributes, int32_t inherit_handles, uint32_t flags, void *environment, const char *directory, void *startup_info, PROCESS_INFORMATION *info) {
	const char *line = command_line ? command_line : application;
	char *arguments = malloc(strlen(line) + 1);
	char **argv = split_command_line(line, arguments, 1);
	const char *program = application ? application : argv[1];
	char magic[2] = { 0 };
	FILE *f = program ? fopen(program, "rb") : NULL;
	size_t got = f ? fread(magic, 1, 2, f) : 0;
	if (f)
		fclose(f);
	argv[0] = "mono";
	argv[1] = (char *)program;
	char **args = got == 2 && magic[0] == 'M' && magic[1] == 'Z' ? argv : argv + 1;
	pid_t pid;
	int error = f ? posix_spawnp(&pid, args[0], NULL, NULL, args, environ) : ENOENT;
	free(argv);
	free(arguments);
	if (error != 0) {
		errno = error;
		return 0;
	}
	process_handle *h = calloc(1, sizeof(process_handle));
	h->pid = pid;
	info->hProcess = h;
	info->hThread = NULL;
	info->dwProcessId = (uint32_t)pid;
	info->dwThreadId = 0;
	return 1;
}

uint32_t WaitForSingleObject(void *handle, uint32_t ms) {
	process_handle *h = handle;
	if (!h)
		return WAIT_FAILED;
	struct timespec start, now;
	clock_gettime(CLOCK_MONOTONIC, &start);
	for (;;) {
		if (!h->ended) {
			int status;
			pid_t r = waitpid(h->pid, &status, WNOHANG);
			/* ECHILD: the runtime has reaped it already */
			if (r == h->pid || (r < 0 && errno == ECHILD))
				h->ended = 1;
			else if (r < 0)
				return WAIT_FAILED;
		}
		if (h->ended)
			return 0;
		clock_gettime(CLOCK_MONOTONIC, &now);
		long elapsed = (now.tv_sec - start.tv_sec) * 1000 + (now.tv_nsec - start.tv_nsec) / 1000000;
		if (ms != INFINITE && elapsed >= (long)ms)
			return WAIT_TIMEOUT;
		sleep_ms(1);
	}
}

int32_t TerminateProcess(void *handle, uint32_t exit_code) {
	process_handle *h = handle;
	return h && kill(h->pid, SIGKILL) == 0;
}

int32_t CloseHandle(void *handle) {
	if (!handle)
		return 0;
	free(handle);
	return 1;
}

void *ShellExecuteA(void *window, const char *operation, const char *file, const char *parameters, const char *directory, int32_t show) {
	printf("%s\n", file);
	fflush(stdout);
	return (void *)33; /* above 32: success */
}

/* CSIDL_PERSONAL (5): the user's documents, $XDG_DOCUMENTS_DIR or ~/Documents. */
int32_t SHGetSpecialFolderPathW(void *window, uint16_t *path, int32_t csidl, int32_t create) {
	const char *documents = getenv("XDG_DOCUMENTS_DIR");
	char buffer[260];
	if (csidl != 5)
		return 0;
	if (!documents) {
		snprintf(buffer, sizeof buffer, "%s/Documents", getenv("HOME") ? getenv("HOME") : "");
		documents = buffer;
	}
	if (create)
		mkdir(documents, 0755);
	size_t i = 0;
	for (; documents[i] && i < 259; i++)
		path[i] = (unsigned char)documents[i];
	path[i] = 0;
	return 1;
}

/* The display adapter's modes, as a driver lists them: each size at 60 and 75 Hz. */
static const uint32_t display_modes[][3] = {
	{ 800, 600, 60 }, { 800, 600, 75 }, { 1024, 768, 60 }, { 1024, 768, 75 }, { 1280, 720, 60 }, { 1280, 1024, 60 },
	{ 1280, 1024, 75 }, { 1366, 768, 60 }, { 1600, 900, 60 }, { 1920, 1080, 60 }, { 1920, 1080, 75 }, { 2560, 1440, 60 },
};

int32_t EnumDisplaySettingsW(const uint16_t *device, uint32_t mode, DEVMODEW *dm) {
	const uint32_t count = sizeof display_modes / sizeof display_modes[0];
	if (mode == 0xFFFFFFFFu) /* ENUM_CURRENT_SETTINGS */
		mode = 9;
	if (mode >= count)
		return 0;
	dm->dmFields = 0x40000 | 0x80000 | 0x100000 | 0x400000; /* bits per pixel, width, height, frequency */
	dm->dmBitsPerPel = 32;
	dm->dmPelsWidth = display_modes[mode][0];
	dm->dmPelsHeight = display_modes[mode][1];
	dm->dmDisplayFrequency = display_modes[mode][2];
	return 1;
}

/* A COM object with IUnknown only: what the Direct3D entry points hand out as device and context. */
typedef struct com_object {
	void **vtbl;
	uint32_t references;
} com_object;

static int32_t com_query_interface(com_object *self, const void *iid, void **out) {
	*out = NULL;
	return (int32_t)0x80004002; /* E_NOINTERFACE */
}

static uint32_t com_add_ref(com_object *self) {
	return ++self->references;
}

static uint32_t com_release(com_object *self) {
	uint32_t left = --self->references;
	if (left == 0)
		free(self);
	return left;
}

static void *com_vtbl[] = { (void *)com_query_interface, (void *)com_add_ref, (void *)com_release };

static void *com_new(void) {
	com_object *o = malloc(sizeof(com_object));
	o->vtbl = com_vtbl;
	o->references = 1;
	return o;
}

/* Feature levels up to 12_1 are supported; with no device asked for, S_FALSE says it would work. */
int32_t D3D12CreateDevice(void *adapter, int32_t minimum_feature_level, const void *iid, void **device) {
	if (minimum_feature_level > 0xc100)
		return (int32_t)0x887A0004; /* DXGI_ERROR_UNSUPPORTED */
	if (!device)
		return 1;
	*device = com_new();
	return 0;
}

int32_t D3D11CreateDevice(void *adapter, int32_t driver_type, void *software, uint32_t flags, const int32_t *feature_levels, uint32_t levels, uint32_t sdk_version, void **device, int32_t *feature_level, void **context) {
	if (feature_level)
		*feature_level = levels ? feature_levels[0] : 0xb100;
	if (device)
		*device = com_new();
	if (context)
		*context = com_new();
	return device || context ? 0 : 1;
}
